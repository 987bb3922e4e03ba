/*
 * Drives the host's boot and logon flow and the player profile. Each test boots from a prefs file
 * made by NewPrefs, or boots twice from one path, then checks the profile through Data and the
 * built UI through Host.Screen. The last two tests skip booting: they point PlayerPrefs.FilePath
 * at a new file and use a PlayerData on its own. The culture, Data and the prefs file are shared
 * static state, so parallel test runs are turned off for the whole assembly.
 */
using System.Globalization;
using UnityEngine;
using Xunit;
using static Session;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Launch, logon screen and play data (J1, J2, J20), through the boot scene the host builds.
/// </summary>
public class BootTests
{
    [Fact]
    public void FirstLaunchGetsTheStartingProfileInTheSystemLanguage()
    {
        CultureInfo ui = CultureInfo.CurrentUICulture;
        // The profile is expected to take its Language from the UI culture set here, so fr-FR
        // gives Enum_Language.fr.
        CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
        try
        {
            Host.Boot(1, NewPrefs());
        }
        finally
        {
            // Restored in finally so later tests never run under fr-FR, even if Boot throws.
            CultureInfo.CurrentUICulture = ui;
        }
        Assert.Equal(10000, Data.Coins);
        Assert.Equal(9, Data.Undo);
        Assert.Equal(1, Data.MaxLevel);
        Assert.Equal(Enum_Language.fr, Data.Language);
        // The starting gift count is only checked to lie in 1..3, so any value the boot picks
        // passes.
        Assert.InRange(Data.Libao, 1, 3);
        Assert.Equal(50, Data.MusicVolume);
        string screen = Host.Screen();
        Assert.Contains("UILogon", screen);
        // The stored volume 50 appears on screen as the fraction 0.50.
        Assert.Contains("music: back_01 volume 0.50", screen);
    }

    /// <summary>
    /// Nine and seven hours fall on either side of the eight-hour limit the test name gives.
    /// </summary>
    [Theory]
    [InlineData(9, true)]
    [InlineData(7, false)]
    public void ReturningLaunchRenewsTheGiftOnlyAfterEightHours(int hours, bool renewed)
    {
        string prefs = NewPrefs();
        Host.Boot(1, prefs);
        Data.Libao = 0;
        Data.AdsNum = 5;
        Data.Coins = 1234;
        Data.MusicVolume = 20;
        // The last logon is stored as DateTime.ToString text in the current culture, set back by
        // the given number of hours.
        Data.LostLogonTime = DateTime.Now.AddHours(-hours).ToString();

        // The second boot with the same prefs path must read back what the first one saved; Coins
        // 1234 survives unchanged.
        Host.Boot(1, prefs);
        Assert.Equal(1234, Data.Coins);
        // Volume 20 out of 100 becomes 0.2 on the Audio singleton, compared to three decimal
        // places.
        Assert.Equal(0.2f, Singleton<Audio>.Instance.MusicVolume, 3);
        if (renewed)
        {
            Assert.InRange(Data.Libao, 1, 3);
            Assert.Equal(0, Data.AdsNum);
        }
        else
        {
            Assert.Equal(0, Data.Libao);
            Assert.Equal(5, Data.AdsNum);
        }
    }

    [Fact]
    public void EnterLoadsTheMapAndLiaoResetsTheProfile()
    {
        Host.Boot(1, NewPrefs());
        Data.Coins = 5;
        // Five coins go back to the starting 10000, so liao resets the profile.
        Click("liao");
        Assert.Equal(10000, Data.Coins);

        Click("btn_Enter");
        // Scene loads run at the end of a frame, so some game time must pass before the map is on
        // screen.
        Host.Wait(0.1f);
        string screen = Host.Screen();
        Assert.Contains("UIMainCity", screen);
        Assert.Contains("UIMainCity_UI", screen);
        Assert.DoesNotContain("UILogon", screen);
    }

    [Fact]
    public async Task PlayDataRoundTripsThroughTheResourcesFolder()
    {
        Host.Boot(1, NewPrefs());
        PlayerData before = Data;
        Tools.SavePlayData(before);
        Assert.True(File.Exists(Application.dataPath + "/Resources/Config/Player/PlayData.json"));
        Tools.LoadPlayData();
        // Loading builds a new PlayerData object, yet the saved values come back equal.
        Assert.NotSame(before, Data);
        Assert.Equal(before.Coins, Data.Coins);

        // A missing table is reported at once instead of being loaded again without end.
        Task<Exception> load = Task.Run(() => Record.Exception(() => Tools.GetData("missing")));
        // If GetData keeps retrying, the 5000 ms delay finishes first and this assertion fails, so
        // the run does not hang.
        Assert.Same(load, await Task.WhenAny(load, Task.Delay(5000)));
        // Record.Exception captured the thrown exception, so awaiting the task gives it back for
        // the type check.
        Assert.IsType<FileNotFoundException>(await load);
    }

    [Fact]
    public void LevelScoresAndStarsArePaddedAndOverwritten()
    {
        PlayerPrefs.FilePath = NewPrefs();
        PlayerData data = new PlayerData();
        Assert.Equal(0, data.GetLevelScore(1));
        Assert.Equal(0, data.GetLevelStar(1));
        // Setting level 3 first pads levels 1 and 2 with zeros, giving "0,0,700".
        data.SetLevelScore(3, 700);
        Assert.Equal("0,0,700", PlayerPrefs.GetString("LevelScore"));
        data.SetLevelScore(2, 500);
        Assert.Equal(500, data.GetLevelScore(2));
        Assert.Equal(700, data.GetLevelScore(3));
        Assert.Equal(0, data.GetLevelScore(5));
        // Reading level 5 grew the stored list: after the set on level 2 it was "0,500,700", and
        // the read added two zero entries.
        Assert.Equal("0,500,700,0,0", PlayerPrefs.GetString("LevelScore"));

        data.SetLevelStar(2, 3);
        data.SetLevelStar(4, 2);
        Assert.Equal(3, data.GetLevelStar(2));
        // The star total is the sum of the entries set so far: 3 for level 2 and 2 for level 4
        // make 5.
        Assert.Equal(5, data.GetLevelSartAll());
    }

    [Fact]
    public void IdListsKeepEachIdOnce()
    {
        PlayerPrefs.FilePath = NewPrefs();
        PlayerData data = new PlayerData();
        Assert.Equal(0, data.GetLevelGoldBoxAll());
        data.SetLevelGoldBox(12);
        data.SetLevelGoldBox(2);
        data.SetLevelGoldBox(12);
        // Id 12 is added twice but counted once, so the list holds 12 and 2.
        Assert.Equal(2, data.GetLevelGoldBoxAll());
        Assert.True(data.GetLevelGoldBox(2));
        Assert.False(data.GetLevelGoldBox(1));
        // A gold box id is not an award id; the two lists are kept apart.
        Assert.False(data.GetLevelAward(12));
    }
}
