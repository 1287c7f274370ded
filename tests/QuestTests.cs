/*
 * Exercises quests after the tutorial. The first quest is offered and accepted, and two
 * convenience stores fill its gauge and raise the completion panel. Completing it pays 3000 gold
 * and adds quest 2 once. Progress and completion must survive restarts. BuildStore repeats the
 * build-list, install and tap sequence, and loops call it until the store count reaches a target.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Quests: offered, followed, completed and rewarded, and kept across a restart.</summary>
public class QuestTests : GameTest
{
    static QuestMgr Quests => Manager<QuestMgr>.GetInstance();
    static UserInfo User => Manager<UserInfo>.GetInstance();
    static int Stores => User.GetBuildingCountFromIndex(9);
    /// <summary>
    /// Returns null when the code is absent, and SingleOrDefault fails the test if the code is
    /// listed twice.
    /// </summary>
    static QuestItem Row(int code) => Quests.NowQuestList.Select(r => r.GetComponent<QuestItem>()).SingleOrDefault(r => r.nQuestCode == code);

    /// <summary>Accepts every quest on offer.</summary>
    void Accept()
    {
        while (Quests.QuestStartUI.activeSelf) Run("call QuestStartUI ClickAccept");
    }

    /// <summary>Builds a convenience store (code 9) from the build list on the first free outline.</summary>
    void BuildStore()
    {
        Run("call WorldMgr OnClickBBtn 2");
        // The store's position among the listed items gives n for the BuildItemData:n command.
        int n = Array.FindIndex(UnityEngine.Object.FindObjectsOfType<BuildItemData>(), b => b.buildCode == 9);
        Run($"call BuildItemData:{n} ClickBtn", "call ShopMgr ClickInstallBtn", "wait 0.1");
        Vector3 p = GameObject.FindGameObjectsWithTag("EVENT_PANEL").First().transform.position;
        Run($"tap {p.x} {p.y}", "wait 0.5");
    }

    [Fact]
    public void BuildingTwoStoresCompletesTheFirstQuestAndPaysItsGold()
    {
        AfterTutorial();
        Assert.Contains("Title: " + Manager<StringMgr>.GetInstance().GetString(711), Screen());
        Assert.True(Quests.QuestStartUI.activeSelf);
        Accept();
        Assert.Null(Row(2));

        RectTransform panel = Find<WorldMgr>().QuestPanel.GetComponent<RectTransform>();
        // The quest panel is collapsed at height -1280 and expands to 446; a second click
        // collapses it again.
        Assert.Equal(-1280f, panel.rect.height);
        Run("call WorldMgr ClickQuestBtn");
        Assert.Equal(446, panel.rect.height);
        Run("call WorldMgr ClickQuestBtn");
        Assert.Equal(-1280, panel.rect.height);

        while (Stores < 2) BuildStore();
        // With two stores built, the completion panel is up and quest 1 has left the list.
        Assert.True(Quests.QuestEndUI.activeSelf);
        Assert.Null(Row(1));
        int gold = User.Gold;

        Run("call QuestEndUI ClickComplete", "wait 0.1");
        Assert.Equal(gold + 3000, User.Gold);
        Assert.NotNull(Row(2));
        // Quest 2 appears only once among the list's children.
        Assert.Equal(1, Quests.QList.transform.Cast<Transform>().Count(t => t.GetComponent<QuestItem>().nQuestCode == 2));
        NoExceptions();
    }

    [Fact]
    public void AQuestsProgressIsKeptAcrossRestartsAndACompletedOneIsPaidOnce()
    {
        AfterTutorial();
        Accept();
        while (Stores < 1) BuildStore();
        Restart();
        Run("wait 3", "call MainScene ClickStart", "wait 2");
        Assert.False(Quests.QuestStartUI.activeSelf);
        // After the restart the offer is not shown again, and the gauge shows the stored store
        // count.
        Assert.Contains($"GuageText: {Stores} / 2", Screen());

        while (Stores < 2) BuildStore();
        Run("call QuestEndUI ClickComplete", "wait 0.1");
        Accept();
        // Allows up to 300 half-second waits, that is 150 seconds, for quest 2 to make progress.
        for (int i = 0; i < 300 && Row(2).nNowNum == 0; i++) Run("wait 0.5");
        int progress = Row(2).nNowNum, gold = User.Gold;
        Assert.InRange(progress, 1, 99);

        Restart();
        Run("wait 3", "call MainScene ClickStart", "wait 2");
        NoExceptions();
        Assert.Equal(progress, Row(2).nNowNum);
        Assert.False(Quests.QuestEndUI.activeSelf);
        Assert.Null(Row(1));
        Assert.True(Quests.IsQuestComplete(1));
        // Gold below the earlier amount plus 3000 shows that quest 1's reward was not paid again.
        Assert.True(User.Gold < gold + 3000);
    }
}
