/*
 * Drives the map scene through Host, one scenario per test. Each test boots a new profile with
 * Session.ToMap and may change PlayerData before the map is entered. It then clicks named canvas
 * objects, lets Host.Wait advance the game and checks PlayerData and the text from Host.Screen.
 * Purchases go through BuyPaid, which sets the static StandInStore.Paid flag only for the time of
 * one click.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Session;

/// <summary>
/// Map and menus (J3-J11): the map, its popups, settings, achievements, ads, shop and gift bundle,
/// played through the host.
/// </summary>
public class MapTests
{
    /// <summary>Clicks a buy button while (only) this test makes the store stand-in answer paid.</summary>
    static void BuyPaid(string button)
    {
        // Paid is static, so it would stay set for later tests; the finally block resets it to
        // false even when Click fails its assertion.
        UnityEngine.Purchasing.StandInStore.Paid = true;
        try
        {
            Click(button);
            // The wait is inside the try, so the host advances while Paid is still true.
            Host.Wait(0.1f);
        }
        finally
        {
            UnityEngine.Purchasing.StandInStore.Paid = false;
        }
    }

    [Fact]
    public void LevelClickPaysItsAwardFirstThenOpensTheStartPopup()
    {
        // MaxLevel is set before the map is entered, so level 5 is already unlocked when the map
        // is built.
        ToMap(1, () => Data.MaxLevel = 5);
        int coins = Data.Coins;
        // The mark count is taken now so the test can check that claiming removes exactly one
        // mark.
        int marks = Find("AwardList").transform.childCount;

        // The first click on level 5 pays its 500-coin award instead of opening the start popup.
        Click("Level_5");
        Host.Wait(0.1f);
        Assert.True(Data.GetLevelAward(5));
        Assert.Equal(coins + 500, Data.Coins);
        Assert.Equal(marks - 1, Find("AwardList").transform.childCount);
        Assert.Contains("x500", Host.Screen());

        Click("btn_OK");
        Host.Wait(0.1f);
        Assert.Equal((coins + 500).ToString(), Text("Coins"));
        // The award is already taken, so this second click pays nothing and opens the start popup
        // for level 5.
        Click("Level_5");
        Host.Wait(0.1f);
        Assert.Equal(coins + 500, Data.Coins);
        Assert.Contains("UIMainCity_Selet", Host.Screen());
        Assert.Contains("Level 5", Host.Screen());
    }

    [Fact]
    public void StartPopupShowsTheLevelAndItsCardsAndStartsTheLevel()
    {
        ToMap();
        // A new profile has only level 1 open.
        Assert.False(Find("Level_2").GetComponent<Button>().interactable);
        Click("Level_1");
        Host.Wait(0.1f);
        int cards = 0;
        // The expected count is the Card_1 prefab's children, minus ids 350, 351, 800 and 801; a
        // child named "Card_350" is skipped. A name without '_' would make Split(...)[1] throw.
        foreach (Transform card in Resources.Load<GameObject>("LevelPrefab/Card_1").transform)
        {
            int id = int.Parse(card.name.Split('_')[1]);
            if (id != 350 && id != 351 && id != 800 && id != 801)
                cards++;
        }
        Assert.Equal("Level 1", Text("Text_110041"));
        // "num" is looked up inside the popup's clone rather than across the whole canvas.
        Assert.Equal(cards.ToString(), Text("num", "UIMainCity_Selet(Clone)"));

        Click("btn_Closed");
        Host.Wait(0.1f);
        Assert.DoesNotContain("UIMainCity_Selet", Host.Screen());

        Click("Level_1");
        Click("btn_Start");
        Host.Wait(0.2f);
        // Starting the level makes build index 3 the active scene and shows UILevel.
        Assert.Equal(3, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("UILevel", Host.Screen());
    }

    [Fact]
    public void SettingsChangeVolumesAtOnceAndReloadTheMapInTheNewLanguage()
    {
        ToMap();
        Click("btn_Setting");
        Host.Wait(0.1f);
        Assert.True(Host.Slide("MusicVolume", 0.2f));
        Host.Wait(0.1f);
        // The slider takes effect before OK; the 3 is the number of decimal places compared.
        Assert.Equal(0.2f, Singleton<Audio>.Instance.MusicVolume, 3);
        Click("btn_Closed");
        // Closing without OK puts the volume back to 0.5.
        Assert.Equal(0.5f, Singleton<Audio>.Instance.MusicVolume, 3);

        Click("btn_Setting");
        Host.Wait(0.1f);
        Assert.True(Host.Slide("MusicVolume", 0.3f));
        Click("btn_fr");
        Click("btn_OK");
        Host.Wait(0.2f);
        // OK saves the slider as a whole percentage: 0.3 becomes 30.
        Assert.Equal(30, Data.MusicVolume);
        Assert.Equal(Enum_Language.fr, Data.Language);
        string screen = Host.Screen();
        Assert.Contains("UIMainCity", screen);
        Assert.DoesNotContain("UISetting", screen);
        // After OK the map is rebuilt in French, so the English title is gone.
        Assert.Contains("Paramètres", screen);
        Assert.DoesNotContain("Settings", screen);
    }

    [Fact]
    public void AchievementTierPaysItsCoinsAndMovesOn()
    {
        // Levels 1 to 4 at 3 stars each give the 12 stars shown in StarNum.
        ToMap(1, () =>
        {
            Data.MaxLevel = 5;
            for (int level = 1; level <= 4; level++)
                Data.SetLevelStar(level, 3);
        });
        Assert.True(Find("hong").GetComponent<Image>().enabled);
        int coins = Data.Coins;
        Click("btn_Achieve");
        Host.Wait(0.1f);
        Assert.Equal("12", Text("StarNum"));
        // The first tier needs 10 stars, and 12 is enough, so it can be claimed.
        Assert.Equal("10", Text("StarNumTarget"));
        Assert.False(Find("Goldbtn").GetComponent<Button>().interactable);

        Click("Sartbtn");
        Host.Wait(0.1f);
        // Claiming pays 500 coins and moves AchieveStar to 1. The next target, 30, is above 12, so
        // the button and the "hong" marker turn off.
        Assert.Equal(coins + 500, Data.Coins);
        Assert.Equal(1, Data.AchieveStar);
        Assert.Contains("UIMainCity_Award", Host.Screen());
        Assert.Equal("30", Text("StarNumTarget"));
        Assert.False(Find("Sartbtn").GetComponent<Button>().interactable);
        Assert.False(Find("hong").GetComponent<Image>().enabled);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void RewardedAdPays500CoinsUpToNineTimes(int mode)
    {
        // An AdsNum of 8 is shown as 9 - 8 = 1 view left; the assertions are the same for both
        // modes.
        ToMap(mode, () => Data.AdsNum = 8);
        Assert.Equal("(1/9)", Text("AdsNum"));
        int coins = Data.Coins;
        Click("btn_ADS");
        Host.Wait(0.1f);
        Assert.Equal(coins + 500, Data.Coins);
        Assert.Equal(9, Data.AdsNum);
        Assert.Equal("(0/9)", Text("AdsNum"));
        Click("btn_OK");

        // At 9 views nothing more is paid and AdsNum stays at 9.
        Click("btn_ADS");
        Host.Wait(0.1f);
        Assert.Equal(coins + 500, Data.Coins);
        Assert.Equal(9, Data.AdsNum);
    }

    [Fact]
    public void ShopPaysAPaidPackOnly()
    {
        ToMap(0);
        int coins = Data.Coins;
        Click("btn_Shop");
        Host.Wait(0.1f);
        // Without the Paid flag this click changes no coins and leaves the mask off.
        Click("btn_Gold01");
        Host.Wait(0.1f);
        Assert.Equal(coins, Data.Coins);
        Assert.False(Find("Mask").gameObject.activeSelf);

        // Only a paid purchase adds the pack's 12500 coins and shows them on the award popup.
        BuyPaid("btn_Gold02");
        Assert.Equal(coins + 12500, Data.Coins);
        Assert.False(Find("Mask").gameObject.activeSelf);
        Assert.Contains("x12500", Host.Screen());

        // The award popup is stacked on the shop: closing it brings the shop back with its mask.
        Click("btn_OK");
        string screen = Host.Screen();
        Assert.DoesNotContain("[UIMainCity_Award]", screen);
        Assert.Contains("[UIShop]", screen);
        Assert.True(Find("UIMark").gameObject.activeSelf);
        Click("btn_Closed");
        Assert.DoesNotContain("[UIShop]", Host.Screen());
        Assert.False(Find("UIMark").gameObject.activeSelf);
    }

    [Fact]
    public void GiftBundleShowsItsContentsAndAPaidOneGrantsItAndEnds()
    {
        // With LibaoTime six hours back, btn_ShopTime cannot be clicked and no bundle popup opens.
        ToMap(1, () => { Data.MaxLevel = 10; Data.Libao = 2; Data.LibaoTime = DateTime.Now.AddHours(-6).ToString(); });
        Assert.False(Host.Click("btn_ShopTime"));
        Assert.DoesNotContain("UIShopTime", Host.Screen());

        // A new profile without LibaoTime gets a bundle button that can be clicked.
        ToMap(1, () => { Data.MaxLevel = 10; Data.Libao = 2; });
        Assert.True(Find("btn_ShopTime").GetComponent<Image>().enabled);
        Click("btn_ShopTime");
        Host.Wait(0.1f);
        Assert.Equal("35000", Text("Textgolds"));
        // Before the purchase the popup shows btn2 and hides btn1.
        Assert.True(Find("btn2").gameObject.activeSelf);
        Assert.False(Find("btn1").gameObject.activeSelf);
        int coins = Data.Coins, undo = Data.Undo, wild = Data.Item_Wild;

        // A paid purchase adds 35000 coins, 2 undo and 2 wild, and sets Libao to 0. That is why
        // the button is hidden after the popup closes.
        BuyPaid("btn2");
        Assert.Equal(coins + 35000, Data.Coins);
        Assert.Equal(undo + 2, Data.Undo);
        Assert.Equal(wild + 2, Data.Item_Wild);
        Assert.Equal(0, Data.Libao);
        Click("btn_OK");
        Host.Wait(0.1f);
        Assert.DoesNotContain("UIShopTime", Host.Screen());
        Assert.False(Find("btn_ShopTime").GetComponent<Image>().enabled);
    }

    [Fact]
    public void MapAfterAWinShowsStarsUnlocksAndOpensTheNextLevel()
    {
        ToMap();
        // what LevelControl.GameWin leaves behind after a first win of level 3 with 2 stars
        Game game = Singleton<Game>.Instance;
        Data.MaxLevel = 4;
        Data.SetLevelScore(3, 900);
        Data.SetLevelStar(3, 2);
        game.SeletLevel = 3;
        game.NewLevel = true;
        game.NewScore = true;
        // Reloading the map with these flags set mimics coming back from a won level.
        game.LoadScene(2);
        Host.Wait(0.1f);

        Transform level3 = Find("Level_3").transform;
        // Two stars fill start02 with item_7 and leave start03 without a sprite.
        Assert.Equal("item_7", level3.Find("start02").GetComponent<Image>().sprite.name);
        Assert.Null(level3.Find("start03").GetComponent<Image>().sprite);
        Assert.True(Find("Level_4").GetComponent<Button>().interactable);
        Assert.False(Find("Level_5").GetComponent<Button>().interactable);
        // Loading the map moves SeletLevel to the new level 4 but does not open its popup yet.
        Assert.Equal(4, game.SeletLevel);
        Assert.DoesNotContain("UIMainCity_Selet", Host.Screen());

        // After the delay the marker moves to Level_4 and the popup opens; NewScore is cleared by
        // then.
        Host.Wait(2.5f);
        Assert.Equal(Find("Level_4").transform.position, Find("SeletLevel").transform.position);
        Assert.Contains("UIMainCity_Selet", Host.Screen());
        Assert.Equal("Level 4", Text("Text_110041"));
        Assert.False(game.NewScore);
    }
}
