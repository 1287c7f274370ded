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
            Run(commands.Split('|'));
            Assert.Equal(step, Tutorial.nTutorialStep);
            if (TalkUI.GetInstance().TalkPanel.activeSelf)
                Assert.Contains("TalkText: " + Text(Tutorial.GetTalkNum(step)), Screen());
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
        float clock = TimeMgr.GetInstance().DeltaTime;
        Run("wait 1");
        Assert.True(TimeMgr.GetInstance().DeltaTime > clock);
        var world = Manager<WorldMgr>.GetInstance();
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
        Assert.Equal(43, Tutorial.nTutorialStep);
        Assert.Equal("My Tower", Manager<UserInfo>.GetInstance().BuilingName);
        Assert.False(TalkUI.GetInstance().TalkPanel.activeSelf || Tutorial.TutoBG.activeSelf);
    }

    [Fact]
    public void AnEmptyNameIsRefusedAndAGivenOneIsKeptWhenTheTutorialResumes()
    {
        Run("wait 3", "call MainScene ClickStart", "wait 2", "call TutorialMgr SetNext", "call TutorialMgr SetNext");
        Assert.True(Tutorial.NickEnter.activeSelf);

        Run("call UserInfo SetBuildingName");
        Assert.Contains("Textmsg: " + Text(90), Screen());
        Assert.Equal(3, Tutorial.nTutorialStep);

        Run("call MsgBox ClickYesBtn", "call InputField set_text My Tower", "call UserInfo SetBuildingName", "call TutorialMgr SetNext");
        Assert.Equal(5, Tutorial.nTutorialStep);
        Assert.False(Tutorial.NickEnter.activeSelf);

        // Steps 4 to 11 resume at 4, with the name that step 4 saved.
        Restart();
        Run("wait 3", "call MainScene ClickStart", "wait 2");
        Assert.Equal(4, Tutorial.nTutorialStep);
        Assert.Contains("TalkText: " + Text(604), Screen());
        Assert.Equal("My Tower", Manager<UserInfo>.GetInstance().BuilingName);
    }
}
