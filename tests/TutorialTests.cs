/*
 * Plays the tutorial from a table of command lines, each paired with the step it must reach. At
 * the end it checks talk text, rank, the achievement and the cleared tutorial UI, then that time
 * runs, every build list opens and the finished state survives a restart. PlayTo replays only the
 * lines whose target step is above the current step and at most the goal, so a test can stop at a
 * chosen step and try off-script actions. Other tests check that only the asked building advances
 * a step and that an empty name is refused.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The tutorial, played with typed commands from a new game: step 1 to step 43.</summary>
public class TutorialTests : GameTest
{
    static TutorialMgr Tutorial => Manager<TutorialMgr>.GetInstance();
    static string Text(int id) => Manager<StringMgr>.GetInstance().GetString(id);

    // Each line's commands (split at '|') and the step they lead to.
    static readonly (string, int)[] Play = {
        ("wait 3|call MainScene ClickStart|wait 2", 1), ("call TutorialMgr SetNext", 2), ("call TutorialMgr SetNext", 3),
        ("call InputField set_text My Tower|call UserInfo SetBuildingName", 4),
        ("call TutorialMgr SetNext", 5), ("call TutorialMgr SetNext", 6), ("call TutorialMgr SetNext", 7),
        ("call TutorialMgr SetNext", 8), ("call TutorialMgr SetNext", 9),
        ("call WorldMgr OnClickBBtn 2", 10), ("call WorldMgr OnClickShopTap 2", 11), ("call BuildItemData ClickBtn", 12),
        ("call ShopMgr ClickInstallBtn", 13), ("tap 5 2", 14), ("call RankUpMenu OnClose", 15), ("call TutorialMgr SetNext", 16),
        ("call WorldMgr OnClickBBtn 0", 17), ("call BuildItemData ClickBtn|call ShopMgr ClickInstallBtn", 18),
        ("tap 8 4", 19), ("tap 8 0|call SelectAlarm ClickInfo", 20), ("call InfoMenu ClickExpansion", 21), ("tap 8 6", 23),
        ("call TutorialMgr SetNext", 24), ("call WorldMgr OnClickShopBtn", 25), ("call WorldMgr OnClickShopTap 1", 26),
        ("call BuildItemData ClickBtn", 27), ("call ShopMgr ClickInstallBtn", 28), ("tap 5 4", 29),
        ("call TutorialMgr SetNext", 30), ("call TutorialMgr SetNext", 31), ("call WorldMgr OnClickShopBtn", 32),
        ("call WorldMgr OnClickShopTap 0", 33), ("call BuildItemData ClickBtn", 34), ("call ShopMgr ClickInstallBtn", 35),
        ("tap 2 2", 36), ("call TutorialMgr SetNext", 37), ("call WorldMgr ClickCleanBtn", 38), ("call InfoMenu ClickCleaning", 39),
        ("wait 2", 40), ("call TutorialMgr SetNext", 41), ("call TutorialMgr SetNext", 42), ("call WorldMgr ClickQuestBtn", 43) };

    [Fact]
    public void TheTutorialPlaysFromStep1To43AndEndsForGood()
    {
        int rank = 0;
        foreach (var (commands, step) in Play)
        {
            // Each line's commands run in order in one Run call before the step is checked.
            Run(commands.Split('|'));
            Assert.Equal(step, Tutorial.nTutorialStep);
            // Talk text is checked only while the talk panel is open, against the talk string for
            // that step.
            if (TalkUI.GetInstance().TalkPanel.activeSelf)
                Assert.Contains("TalkText: " + Text(Tutorial.GetTalkNum(step)), Screen());
            // The rank is read right after the first building is placed at step 14 and must be 1.
            if (step == 14) rank = Manager<UserInfo>.GetInstance().Rank;
        }
        Assert.Equal(1, rank);
        Assert.Contains("GPGS: achievement 1 unlocked", Log);
        Assert.False(TalkUI.GetInstance().TalkPanel.activeSelf);
        Assert.DoesNotContain(Tutorial.Tutoarrow.Concat(Tutorial.ShopPanel), o => o.activeSelf);
        Assert.False(Tutorial.BackPanel.activeSelf || Tutorial.BackPanel2.activeSelf);
        NoExceptions();

        // Once the quest offers are taken, time runs and every type's build list opens.
        while (Find<QuestStartUI>() != null) Run("call QuestStartUI ClickAccept");
        // With the quest offers accepted, DeltaTime must grow over a second of play.
        float clock = TimeMgr.GetInstance().DeltaTime;
        Run("wait 1");
        Assert.True(TimeMgr.GetInstance().DeltaTime > clock);
        var world = Manager<WorldMgr>.GetInstance();
        // Each of the four build types opens its list with items, then closes it with a second
        // click.
        for (int type = 0; type < 4; type++)
        {
            Run("call WorldMgr OnClickBBtn " + type);
            Assert.True(world.BuildList.activeSelf);
            Assert.NotEmpty(Object.FindObjectsOfType<BuildItemData>());
            Run("call WorldMgr OnClickBBtn " + type);
            Assert.False(world.BuildList.activeSelf);
        }

        Restart();
        Run("wait 3", "call MainScene ClickStart", "wait 2");
        // After a restart the step stays 43 and the name is kept, and neither the talk panel nor
        // the tutorial background returns.
        Assert.Equal(43, Tutorial.nTutorialStep);
        Assert.Equal("My Tower", Manager<UserInfo>.GetInstance().BuilingName);
        Assert.False(TalkUI.GetInstance().TalkPanel.activeSelf || Tutorial.TutoBG.activeSelf);
    }

    // Plays the table's lines from the current step up to the given one.
    void PlayTo(int step)
    {
        // Lines are filtered against the live step, so lines already played are skipped; the
        // assert fails if a line led to another step.
        foreach (var (commands, next) in Play.Where(p => p.Item2 > Tutorial.nTutorialStep && p.Item2 <= step))
            Run(commands.Split('|'));
        Assert.Equal(step, Tutorial.nTutorialStep);
    }

    /// <summary>
    /// Build codes in the order that BuildItemData:n commands index them.
    /// </summary>
    static int[] Listed() => Object.FindObjectsOfType<BuildItemData>().Select(b => b.buildCode).ToArray();

    [Fact]
    public void ATabMovesTheTutorialOneStepAndOnlyTheAskedBuildingMovesItOn()
    {
        // At step 9 the shop button, in place of the Shops build button, moves one step and lists the store alone.
        Run(Play[0].Item1.Split('|'));
        PlayTo(9);
        Run("call WorldMgr OnClickShopBtn");
        Assert.Equal(10, Tutorial.nTutorialStep);
        Assert.Equal(new[] { 9 }, Listed());

        // Installing another building at step 12 builds nothing and keeps the step.
        PlayTo(12);
        Run("call WorldMgr OnClickShopTap 0");
        // Code 2 from tab 0 is not the asked building, so no outline appears and the step holds;
        // code 9 from tab 2 then advances to 13.
        Run($"call BuildItemData:{System.Array.IndexOf(Listed(), 2)} ClickBtn", "call ShopMgr ClickInstallBtn");
        Assert.Equal(12, Tutorial.nTutorialStep);
        Assert.Empty(GameObject.FindGameObjectsWithTag("EVENT_PANEL"));
        Run("call WorldMgr OnClickShopTap 2");
        Run($"call BuildItemData:{System.Array.IndexOf(Listed(), 9)} ClickBtn", "call ShopMgr ClickInstallBtn");
        Assert.Equal(13, Tutorial.nTutorialStep);
        NoExceptions();
    }

    [Fact]
    public void AnEmptyNameIsRefusedAndAGivenOneIsKeptWhenTheTutorialResumes()
    {
        Run("wait 3", "call MainScene ClickStart", "wait 2", "call TutorialMgr SetNext", "call TutorialMgr SetNext");
        // Two SetNext calls after start reach step 3, where the name entry is shown.
        Assert.True(Tutorial.NickEnter.activeSelf);

        Run("call UserInfo SetBuildingName");
        // Saving with no text gives message 90 and keeps the step at 3.
        Assert.Contains("Textmsg: " + Text(90), Screen());
        Assert.Equal(3, Tutorial.nTutorialStep);

        Run("call MsgBox ClickYesBtn", "call InputField set_text My Tower", "call UserInfo SetBuildingName", "call TutorialMgr SetNext");
        Assert.Equal(5, Tutorial.nTutorialStep);
        // A saved name makes step 4, and SetNext moves to 5 and hides the entry.
        Assert.False(Tutorial.NickEnter.activeSelf);

        // Steps 4 to 11 resume at 4, with the name that step 4 saved.
        Restart();
        Run("wait 3", "call MainScene ClickStart", "wait 2");
        Assert.Equal(4, Tutorial.nTutorialStep);
        // Resuming shows talk string 604 along with the saved name.
        Assert.Contains("TalkText: " + Text(604), Screen());
        Assert.Equal("My Tower", Manager<UserInfo>.GetInstance().BuilingName);
    }
}
