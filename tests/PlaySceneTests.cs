/*
 * Starts the play scene from the menu button. A first start builds a 330-cell world, writes
 * texture save files and opens the tutorial with 30,000 gold. A later start reads back the saved
 * world and gold, credits the time since the SaveLastTime preference, spawns visitors and pays a
 * daily bonus once per new day.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The play scene: a new game, and a saved game continued.</summary>
public class PlaySceneTests : GameTest
{
    /// <summary>
    /// Building code in one cell; cells 2, 90 and 91 are the ones compared across starts.
    /// </summary>
    static int CodeAt(int cell) => Manager<CubeManager>.GetInstance().GetCubeData(cell).GetComponent<CubeData>().nCode;

    void ClickStart() => Run("wait 3", "call MainScene ClickStart", "wait 2");

    [Fact]
    public void NewGameBuildsTheWorldSavesItAndStartsTheTutorial()
    {
        ClickStart();

        Assert.Equal(330, Manager<CubeManager>.GetInstance().GetCubeListCount());
        Assert.Equal(new[] { 1, 2, 2 }, new[] { CodeAt(2), CodeAt(90), CodeAt(91) });
        // Save files 0, 1, 2 and 5 must exist after the first start.
        foreach (int file in new[] { 0, 1, 2, 5 })
            Assert.True(File.Exists(Path.Combine(SaveFolder, "Texture" + file + ".txt")));
        string screen = Screen();
        Assert.Contains("TalkText: " + Manager<StringMgr>.GetInstance().GetString(Manager<TutorialMgr>.GetInstance().GetTalkNum(1)), screen);
        Assert.Contains("GoldText: 30,000", screen);
        Assert.Contains("CashText: 0", screen);
    }

    [Fact]
    public void ContinuedGameLoadsTheSameWorldCreditsOfflineTimeAndCreatesVisitors()
    {
        ClickStart();
        Manager<UserInfo>.GetInstance().Gold = 12345;
        Manager<DataMgr>.GetInstance().SaveUserState();
        Restart();
        // Moving the last-save time back an hour means the next start must credit about 3600
        // seconds; the range allows for the run's own time.
        PlayerPrefs.SetString("SaveLastTime", DateTime.Now.AddHours(-1).ToString());

        ClickStart();

        Assert.Contains("log in ok 2", Log);
        Assert.Equal(new[] { 1, 2, 2 }, new[] { CodeAt(2), CodeAt(90), CodeAt(91) });
        Assert.Contains("GoldText: 12,345", Screen());
        Assert.InRange(Manager<TimeMgr>.GetInstance().PassedTime, 3590, 3700);
        Assert.NotEmpty(Manager<NPCMgr>.GetInstance().NPCList);

        // A save made while the device used another locale is read back all the same.
        var culture = CultureInfo.CurrentCulture;
        // The German culture changes how the save time is formatted; the next start must still
        // parse it and credit under a minute.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { Manager<DataMgr>.GetInstance().SaveUserState(); }
        finally { CultureInfo.CurrentCulture = culture; }
        Restart();
        ClickStart();
        Assert.InRange(Manager<TimeMgr>.GetInstance().PassedTime, 0, 60);
        NoExceptions();
    }

    [Fact]
    public void ASaveFromAnEarlierDayPaysTheDailyBonusOnce()
    {
        ClickStart();
        Restart();
        // A save time from yesterday shows bonus message 248, and 30,000 starting gold becomes
        // 40,000.
        PlayerPrefs.SetString("SaveLastTime", DateTime.Now.AddDays(-1).ToString());

        ClickStart();
        Assert.Contains(Manager<StringMgr>.GetInstance().GetString(248), Screen());
        Assert.Equal(40000, Manager<UserInfo>.GetInstance().Gold);

        Restart();
        ClickStart();
        // A second start on the same day leaves gold at 40,000, so the bonus is not paid twice.
        Assert.Equal(40000, Manager<UserInfo>.GetInstance().Gold);
    }
}
