/*
 * Plays levels through the host and checks play rules by clicking cards and reading labels and
 * Data. Play starts each level past its tips and tutorial, so every test sees the regular layout.
 * PlayCards and Played work on listids: a table card is Card_n, and once played it is gone and a
 * Lost_n card is present. Setup callbacks can change static tables (Data_Cards, Data_level) before
 * the level starts. Host.Wait advances game time so removals, popups and the end screen can
 * happen.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Session;

/// <summary>
/// Level play (J12, J13, J16, J18) and the special cards' rules, played through the host on the
/// shipped layouts: level 1 is the chain 6..K from an open 5; levels 2, 3, 7, 12, 18 and 36 open
/// with the rule they show (see their Card_n layouts).
/// </summary>
public class LevelTests
{
    /// <summary>Boots a new profile that has seen the tips, lets setup change it, starts level n.</summary>
    static void Play(int n, Action setup = null)
    {
        StartLevel(n, () =>
        {
            // MaxLevel is set to exactly n here; ExtrasTests only raises it.
            Data.MaxLevel = n;
            for (int tip = 1; tip <= 7; tip++)
                Data.SetNewPlayTip(tip);
            Data.SetNewPlayTip(9000 + n);
            // The level's award is also marked, and the caller's setup runs last so it can
            // override any of this.
            Data.SetLevelAward(n);
            setup?.Invoke();
        });
    }

    static string Label(string card)
    {
        // A card's label is the Text on its child named Point.
        return Find(card).Find("Point").GetComponent<Text>().text;
    }

    /// <summary>Clicks the cards in order, then lets a frame pass so removed cards are gone.</summary>
    static void PlayCards(params int[] listids)
    {
        foreach (int i in listids)
            Click("Card_" + i);
        // 0.05 s of game time lets the frame end so cards removed by the clicks are no longer
        // found.
        Host.Wait(0.05f);
    }

    static bool Played(int listid)
    {
        // A played card is both gone from the table and present as a Lost_ card with the same
        // listid.
        return Find("Card_" + listid) == null && Find("Lost_" + listid) != null;
    }

    [Fact]
    public void ClearingTheTableWinsWithTheHandBonusAndUnlocksTheNextLevel()
    {
        Play(1);
        PlayCards(0, 1, 2, 3, 4, 5, 6, 7);
        Host.Wait(5f);
        foreach (Transform card in Find("Level"))
            Assert.DoesNotMatch("^Card_", card.name);
        // 100 + 110 + ... + 170 for the chain, 200 for each of the 43 + 4 hand cards left
        Assert.Contains("UILevel_End", Host.Screen());
        // The chain gives 100 + 110 + ... + 170 = 1080, and 47 hand cards at 200 give 9400, so
        // 10480 in total.
        Assert.Equal("10480", Find("star01").parent.Find("Score").GetComponent<Text>().text);
        Assert.NotNull(Find("star03").GetComponent<Image>().sprite);
        Assert.Equal(10480, Data.GetLevelScore(1));
        Assert.Equal(3, Data.GetLevelStar(1));
        // Winning level 1 raises MaxLevel from 1 to 2.
        Assert.Equal(2, Data.MaxLevel);

        Click("btn_Next");
        Host.Wait(0.2f);
        Assert.Contains("UIMainCity", Host.Screen());
        Assert.Null(Find("UILevel"));
    }

    [Fact]
    public void ACardThatDoesNotMatchTheOpenCardIsRefused()
    {
        Play(1);
        // Card_1 does not match the open 5 and is refused with the score still 0; Card_0 matches
        // and scores 100.
        PlayCards(1);
        Assert.NotNull(Find("Card_1"));
        Assert.Equal("0", Text("Score"));
        PlayCards(0);
        Assert.True(Played(0));
        Assert.Equal("100", Text("Score"));
    }

    [Fact]
    public void TheHandDrawsItsTopCardOntoTheOpenPile()
    {
        Play(1);
        Assert.Equal("43", Text("HandNum"));
        // Hand_-2990 is not the top card, so clicking it draws nothing; only Hand_-2999 is drawn.
        Click("Hand_-2990");
        Click("Hand_-2999");
        Host.Wait(0.05f);
        Transform open = Find("Lost_-2999");
        Assert.NotNull(open);
        // The drawn card is the last child of Level, so it sits on top in sibling order.
        Assert.Equal(open.parent.childCount - 1, Find("Level").Cast<Transform>().ToList().IndexOf(open));
        Assert.NotNull(Find("Hand_-2990"));
        Assert.Equal("42", Text("HandNum"));
        // Each draw adds one light.
        Assert.Equal("1/7", Text("LightPower"));
    }

    [Fact]
    public void UndoUsesTheFreeUndoThenAStoredOneThenSellsOne()
    {
        Play(1, () => Data.Undo = 1);
        PlayCards(0);
        Click("btn_Undo");
        Host.Wait(0.1f);
        Assert.NotNull(Find("Card_0"));
        Assert.Equal("0", Text("Score"));
        // The first undo is the free one, so UndoFree drops to 0 and the stored Undo stays at 1.
        Assert.Equal("0", Text("UndoFree"));

        PlayCards(0);
        Click("btn_Undo");
        Host.Wait(0.1f);
        Assert.NotNull(Find("Card_0"));
        // The second undo uses the stored one, 1 to 0.
        Assert.Equal(0, Data.Undo);

        PlayCards(0);
        Click("btn_Undo");
        Host.Wait(0.1f);
        // With neither left, the third undo changes nothing and opens the buy popup instead.
        Assert.True(Played(0));
        Assert.Contains("UILevel_Undo_Buy", Host.Screen());
        Click("btn_Buy");
        Host.Wait(0.1f);
        // Buying an undo costs 500 (10000 to 9500) and carries it out at once.
        Assert.Equal(9500, Data.Coins);
        Assert.NotNull(Find("Card_0"));
        Assert.DoesNotContain("UILevel_Undo_Buy", Host.Screen());
    }

    [Fact]
    public void OutOfMovesSellsFiveCardsOrGivesUpToTheLosePopupAndItsRetry()
    {
        // every table card of level 1 locked: nothing ever matches
        Play(1, () => {
            for (int rank = 6; rank <= 13; rank++)
                Singleton<Game>.Instance.StaticData.Data_Cards[200 + rank].lockCard = 1;
        });
        // Ids -2999 to -2957 are the 43 hand cards, so this draws the whole hand.
        for (int id = -2999; id <= -2957; id++)
            Click("Hand_" + id);
        Host.Wait(0.1f);
        Assert.Contains("UILevel_Buy", Host.Screen());

        Click("btn_Buy");
        Host.Wait(0.5f);
        // Buying more cards costs 1000, 10000 to 9000.
        Assert.Equal(9000, Data.Coins);
        Assert.Equal("4", Text("HandNum"));
        Assert.DoesNotContain("UILevel_Buy", Host.Screen());

        // These four ids are the four cards the hand count just showed.
        for (int id = -2955; id <= -2952; id++)
            Click("Hand_" + id);
        Host.Wait(0.1f);
        Click("btn_Closed");
        Host.Wait(0.1f);
        Assert.Contains("UILevel_Lose", Host.Screen());
        Click("btn_LoseReturn");
        Host.Wait(0.2f);
        // Retry restarts the level: the hand is back to 43 and Card_7 is on the table again.
        Assert.Equal("43", Text("HandNum"));
        Assert.NotNull(Find("Card_7"));
    }

    [Fact]
    public void RanksMatchOneApartWithTheAceKingWrapAndAnyRankOnTheWild()
    {
        Play(3); // open K; A, K, 9 on top
        // The ace plays on the open king and the king on the ace, in both directions of the wrap.
        PlayCards(0, 1);
        Assert.True(Played(0) && Played(1));
        PlayCards(2);
        // The 9 is refused on the king until the Wild item turns the open card into WILD.
        Assert.NotNull(Find("Card_2"));
        Click("btn_Item");
        Click("btn_Item_Wild");
        Host.Wait(1.5f);
        Assert.Equal("WILD", Label("Lost_-2"));
        PlayCards(2);
        Assert.True(Played(2));
    }

    [Fact]
    public void OnlyTopCardsPlayAndARotatedCardCanCoverItsNeighbour()
    {
        Play(2); // open 6; the 5 is covered by the 7 turned 45 degrees, not by the 4 as far away
        PlayCards(0);
        Assert.NotNull(Find("Card_0"));
        // Card_0 becomes playable once cards 1 and 3 are gone, while Card_2 stays, so Card_2 never
        // covered it.
        PlayCards(1, 3, 0);
        Assert.True(Played(0));
        Assert.NotNull(Find("Card_2"));
    }

    [Fact]
    public void TheSunLocksTheTopCardsNearItUntilItIsPlayed()
    {
        Play(36); // open 10; J sun, the 9 beside it, a 10 far away
        // Card_1's Lock child is shown while the sun holds it, and a click on it is refused.
        Assert.True(Find("Card_1").Find("Lock").gameObject.activeSelf);
        PlayCards(1);
        Assert.NotNull(Find("Card_1"));
        // After cards 0 and 2 are played first, Card_1 plays.
        PlayCards(0, 2, 1);
        Assert.True(Played(1));
    }

    [Fact]
    public void AClickLockCardUnlocksTheGifts()
    {
        Play(7); // open 4; the gift is a 5
        Assert.Equal("GIFT", Label("Card_0"));
        PlayCards(0);
        Assert.NotNull(Find("Card_0"));
        // Playing the lock card, Card_6, removes it from the table and shows Card_0's real rank, a
        // 5.
        PlayCards(6);
        Assert.Null(Find("Card_6"));
        Assert.StartsWith("5", Label("Card_0"));
        Assert.Equal("Gifts unlocked!", Text("Tip"));
        PlayCards(0);
        Assert.True(Played(0));
    }

    [Fact]
    public void ALockCardPlayThatLeavesNothingWithTheHandEmptyOpensTheBuyPopup()
    {
        Play(7); // open 4; the gift is a 5, the rest 6..J
        for (int id = -2999; Find("Hand_" + id) != null; id++)
            Click("Hand_" + id);
        Click("btn_Item");
        Click("btn_Item_2");
        Host.Wait(1.5f);
        // A move is still possible after the item, so no buy popup yet; it opens only once Card_6
        // leaves nothing to play.
        Assert.DoesNotContain("UILevel_Buy", Host.Screen());
        PlayCards(6);
        Assert.Contains("UILevel_Buy", Host.Screen());
    }

    [Fact]
    public void KeepersUnlockAfterTheLastEnergyCard()
    {
        Play(12); // open K; the keeper is a Q, the energy cards are 3s
        PlayCards(0);
        // The keeper is refused while it is locked.
        Assert.NotNull(Find("Card_0"));
        PlayCards(1, 2, 3);
        // two undos give back the energy card and the card before it
        for (int i = 0; i < 2; i++)
        {
            Click("btn_Undo");
            Host.Wait(0.1f);
        }
        Assert.NotNull(Find("Card_3"));
        Assert.NotNull(Find("Card_2"));
        // Replaying 2, 3 and 4 still leaves the keeper locked; Card_5 must be played as well.
        PlayCards(2, 3, 4);
        Assert.Equal("KEEP", Label("Card_0"));
        PlayCards(5);
        Assert.StartsWith("Q", Label("Card_0"));
        Assert.Equal("Keepers unlocked!", Text("Tip"));
        PlayCards(6, 7, 8, 0);
        Assert.True(Played(0));
    }

    [Fact]
    public void ABossTakesOneHitAMatchAndThenPlaysAsAnOrdinaryCard()
    {
        Play(18); // open 7; a boss 9 with 3 hp and four 8s
        // The boss label ends in its remaining hits, x3 at the start.
        Assert.EndsWith(" x3", Label("Card_0"));
        PlayCards(1, 0);
        Assert.EndsWith(" x2", Label("Card_0"));
        // After a matching 8 hits the boss, no Lost_1 card is found.
        Assert.Null(Find("Lost_1"));
        PlayCards(2, 0, 3, 0);
        // After three hits the hit count is gone from the label, and the boss then plays like an
        // ordinary card.
        Assert.DoesNotContain("x", Label("Card_0"));
        PlayCards(4, 0);
        Assert.True(Played(0));
    }

    [Fact]
    public void ADrawDropsThePowerBackToTheLastFilledBox()
    {
        Play(1);
        PlayCards(0, 1, 2, 3, 4, 5, 6);
        Assert.Equal("3", Text("goldbox2"));
        // After seven cards the power bar Power1 is filled to 0.4 and goldbox2 reads 3.
        Assert.Equal(0.4f, Find("Power1").GetComponent<Image>().fillAmount, 3);
        Assert.Equal("47", Text("HandNum"));
        Click("Hand_-2999");
        Host.Wait(0.05f);
        // One draw sets goldbox2 to 5, empties Power1 to 0 and leaves Box1 shown.
        Assert.Equal("5", Text("goldbox2"));
        Assert.Equal(0f, Find("Power1").GetComponent<Image>().fillAmount, 3);
        Assert.True(Find("Box1").gameObject.activeSelf);
    }

    [Fact]
    public void StarsComeOnlyAboveTheirThresholds()
    {
        Play(1, () => {
            leveldata row = Singleton<Game>.Instance.StaticData.Data_level[1];
            // Level 1 thresholds are overridden: 100, 210 and 100000.
            row.Star01 = 100;
            row.Star02 = 210;
            row.Star03 = 100000;
        });
        PlayCards(0);
        // One card scores 100, which is not above 100, so Star1 stays off.
        Assert.False(Find("Star1").gameObject.activeSelf);
        PlayCards(1);
        Assert.True(Find("Star1").gameObject.activeSelf);
        // Two cards score 100 + 110 = 210: above 100 but not above 210, so only Star1 is on.
        Assert.False(Find("Star2").gameObject.activeSelf);
        PlayCards(2, 3, 4, 5, 6, 7);
        Host.Wait(5f);
        // The final score is above 210 but below 100000, so the level keeps 2 stars.
        Assert.Equal(2, Data.GetLevelStar(1));
        Assert.NotNull(Find("star02").GetComponent<Image>().sprite);
        Assert.Null(Find("star03").GetComponent<Image>().sprite);
    }
}
