/*
 * Plays level extras through the host: items and their buy popup, light power, the gold box award
 * and the tutorials. Each test starts a level with Play, which boots a profile, lets setup change
 * Data and starts the level. It then clicks named objects and reads labels through Session's Find,
 * Text and Click helpers. Host.Wait lets game time pass so animations and timed popups finish
 * before the next check. SeenTips decides whether a level's tutorial runs: without the 9000+n tip,
 * level 1 uses the tutorial layout and level 3 shows the item and undo tips.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Session;

/// <summary>
/// Level extras (J14, J15, J17, J19): items and their buy popup, light power, the gold box and the
/// tutorials, played through the host on the shipped layouts (Card_9001 is one path of 15 cards,
/// listid 14 first, from an open A; 9002 opens at six lights with a forced 5 on the hand).
/// </summary>
public class ExtrasTests
{
    /// <summary>Boots a new profile (or the given one), lets setup change it, starts level n.</summary>
    static string Play(int n, Action setup = null, string prefs = null)
    {
        // StartLevel's return value is passed back so a test can start again on the same prefs
        // file.
        return StartLevel(n, () =>
        {
            // MaxLevel is only raised to n, never lowered, and the caller's setup runs after that.
            Data.MaxLevel = Math.Max(Data.MaxLevel, n);
            setup?.Invoke();
        }, prefs);
    }

    /// <summary>Marks the one-off tips as seen, and the tutorial of level n if n is not 0.</summary>
    static void SeenTips(int n)
    {
        // Tips 1..7 are the one-off tips; 9000 + n is the id that marks level n's tutorial as
        // seen.
        for (int tip = 1; tip <= 7; tip++)
            Data.SetNewPlayTip(tip);
        if (n != 0)
            Data.SetNewPlayTip(9000 + n);
    }

    /// <summary>
    /// Only children named Card_ count, so Hand_ and Lost_ cards under Level are left out.
    /// </summary>
    static int TableCards()
    {
        int n = 0;
        foreach (Transform card in Find("Level"))
            if (card.name.StartsWith("Card_"))
                n++;
        return n;
    }

    static string Tip(int id)
    {
        // Tip text is read from the language table in English, so the checks follow the table
        // instead of fixed strings.
        return Singleton<Game>.Instance.StaticData.Data_Language[id].en;
    }

    [Fact]
    public void AnOwnedItemPutsItsCardOnTheOpenPileAfterTheAnimation()
    {
        Play(1, () => SeenTips(1));
        Click("btn_Item");
        Assert.Contains("UILevel_Item", Host.Screen());
        // The new profile owns one Item_2, shown as "1" in the slot's count label.
        Assert.Equal("1", Text("count", "btn_Item_2"));
        Click("btn_Item_2");
        Assert.Equal(0, Data.Item_2);
        Assert.DoesNotContain("UILevel_Item", Host.Screen());
        // The item card is not on the open pile until its animation ends; after 1.5 s it shows
        // "2*".
        Assert.Null(Find("Lost_-2"));
        Host.Wait(1.5f);
        Assert.Equal("2*", Text("Point", "Lost_-2"));
    }

    [Fact]
    public void WithNoneOwnedTheBuyPopupPricesTheSlotAndBuyingUsesItAtOnce()
    {
        Play(1, () => { SeenTips(1); Data.Item_Wild = 0; });
        Click("btn_Item");
        Click("btn_Item_6");
        Assert.Contains("UILevel_Item_Buy", Host.Screen());
        // Slot 6 costs 750, so coins go from 10000 to 9250.
        Assert.Equal("750", Text("cost"));
        Click("btn_Buy");
        Assert.Equal(10000 - 750, Data.Coins);
        // The bought item is used at once, so the owned count stays 0.
        Assert.Equal(0, Data.Item_6);
        Host.Wait(1.5f);
        Assert.Equal("6*", Text("Point", "Lost_-2"));

        Click("btn_Item");
        Click("btn_Item_Wild");
        // The Wild slot is priced at 2000 in the same popup.
        Assert.Equal("2000", Text("cost"));
    }

    [Fact]
    public void LightPowerPlaysOneTableCardOnlyAtSeven()
    {
        Play(2, () => SeenTips(0));
        // Level 2 starts at six lights out of seven, and pressing the power at six leaves all 8
        // table cards.
        Assert.Equal("6/7", Text("LightPower"));
        Click("btn_LightPower");
        Assert.Equal(8, TableCards());

        // Drawing from the hand adds the seventh light. The power then plays one table card (8 to
        // 7), empties the lights to 0/7 and scores 100.
        Click("Hand_-2999");
        Assert.Equal("7/7", Text("LightPower"));
        Click("btn_LightPower");
        Assert.Equal(7, TableCards());
        Assert.Equal("0/7", Text("LightPower"));
        Assert.Equal("100", Text("Score"));
    }

    [Fact]
    public void TheGoldBoxGrantsOneItemAndTheLevelEndsAfterIt()
    {
        // No tips are marked, so level 1 uses the tutorial path, which is cleared by clicking
        // cards 14 down to 1.
        Play(1);
        for (int i = 14; i > 0; i--)
            Click("Card_" + i);
        // A snapshot of coins, every item and undo, taken before the last card so the award's gain
        // can be found.
        Func<int[]> owned = () => new[] { Data.Coins, Data.Item_2, Data.Item_3, Data.Item_4, Data.Item_5,
            Data.Item_6, Data.Item_7, Data.Item_8, Data.Item_9, Data.Item_Wild, Data.Undo };
        int[] before = owned();
        Click("Card_0");
        Assert.Contains("UILevel_Box_Award", Host.Screen());
        Assert.Contains("Box_9007", Host.Screen());
        int[] gain = owned().Zip(before, (a, b) => a - b).ToArray();
        // Exactly one entry changes and the gain is positive, so the box grants a single kind of
        // reward.
        Assert.Single(gain, g => g != 0);
        Assert.True(gain.Sum() > 0);

        Click("Box_9003");
        for (int i = 0; i < 8; i++)
            Assert.StartsWith("x", Text("num", "Box_" + (9000 + i)));
        Assert.Equal("x" + gain.Sum(), Text("num", "Box_9003"));
        Assert.DoesNotContain("UILevel_End", Host.Screen());
        // After 3.1 s the award popup closes; the end screen only appears 4 s later, about 7.1 s
        // after the click.
        Host.Wait(3.1f);
        Assert.DoesNotContain("UILevel_Box_Award", Host.Screen());
        Host.Wait(4f);
        Assert.Contains("UILevel_End", Host.Screen());
        Assert.True(Data.GetLevelGoldBox(1));
    }

    [Fact]
    public void ANewPlayersFirstLevelRunsItsTutorialOnce()
    {
        // The prefs path is kept so the second Play below boots the same profile.
        string prefs = Play(1);
        Assert.Contains(Tip(100000), Host.Screen());
        Assert.Equal(15, TableCards());
        Click("Hand_-2999");
        // While the tutorial waits for Card_14, a hand click is ignored and the top hand card
        // stays.
        Assert.NotNull(Find("Hand_-2999"));

        Click("Card_14");
        Assert.DoesNotContain("UILevel_Tile", Host.Screen());
        Assert.True(Data.GetNewPlayTip(9001));
        Click("Hand_-2999");
        // Once Card_14 is played the tutorial is marked done, and the hand click now draws onto
        // the open pile.
        Assert.NotNull(Find("Lost_-2999"));

        Play(1, null, prefs);
        Assert.DoesNotContain(Tip(100000), Host.Screen());
        // On a replay the tip is gone and the regular 8-card layout is used instead of the 15-card
        // tutorial path.
        Assert.Equal(8, TableCards());
    }

    [Fact]
    public void TheThirdLevelTutorialGivesTheFirstItemFreeThenTeachesUndo()
    {
        Play(3, () => SeenTips(0));
        Assert.Contains(Tip(100001), Host.Screen());
        Click("Card_0");
        // Card_0 is refused while the first tip is showing.
        Assert.NotNull(Find("Card_0"));

        Click("btn_Item");
        Click("btn_Item_6");
        Assert.Contains(Tip(100002), Host.Screen());
        Click("btn_Buy");
        // The first item during this tutorial costs nothing, so coins stay at 10000.
        Assert.Equal(10000, Data.Coins);
        Assert.Contains(Tip(100003), Host.Screen());
        Host.Wait(1.5f);
        Click("Card_0");
        Assert.Contains(Tip(100004), Host.Screen());
        Click("Card_1");
        // After Card_1 the level 3 tutorial is recorded as seen and its tile overlay is gone.
        Assert.True(Data.GetNewPlayTip(9003));
        Assert.DoesNotContain("UILevel_Tile", Host.Screen());
    }
}
