/*
 * Tests a facility's info panel and the status panels. The tests level a facility up, are refused
 * for low rank or low gold, sell it, clean every facility, and compare the panels' totals. Build
 * places a facility directly in one of the three free cells, saves it, and waits until
 * construction ends. OpenInfo taps it and opens the info panel. Continue restarts on the same
 * saves, so the assertions after it check what was persisted.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A facility's pop-up and info panel (level up, sell, clean), the happiness and player panels.</summary>
public class FacilityPanelTests : GameTest
{
    // Free cells on floor 8 (cell = 22 x + y + 2).
    const int CellA = 10, CellB = 54, CellC = 76;

    static UserInfo User => Manager<UserInfo>.GetInstance();
    static CubeData Cell(int i) => Manager<CubeManager>.GetInstance().CubeList[i].GetComponent<CubeData>();
    static string Text(int id) => Manager<StringMgr>.GetInstance().GetString(id);
    /// <summary>
    /// Rows are numbered from 1, so row level − 1 holds the data for that level.
    /// </summary>
    static LevelUpTable Row(int code, int level) =>
        Manager<WorldMgr>.GetInstance().FatLevel.GetComponent<FacilityLevelData>().GetLevelUpdata(code).Level[level - 1];

    /// <summary>After the tutorial, at rank 1 or more, with no dialog open.</summary>
    void Ready()
    {
        AfterTutorial();
        // At rank 0, 100 experience raises the rank, and the rank-up menu it opens is then closed.
        if (User.Rank == 0) Run("call UserInfo GetExp 100", "call RankUpMenu OnClose");
        CloseDialogs();
    }

    /// <summary>What a tap on a build outline does once paid: the facility placed and saved; then its construction ends.</summary>
    void Build(int code, int cell, int clean = -1)
    {
        Manager<CubeManager>.GetInstance().CreateBuilding(code, cell, 1, 0, clean);
        Manager<DataMgr>.GetInstance().SaveConst(cell);
        // This waits at most 20 s for bConst to clear. Dialogs are closed every second because an
        // open one pauses the clock.
        for (int i = 0; i < 20 && User.GetCubeCtrlFromIndex(cell).bConst; i++) { Run("wait 1"); CloseDialogs(); }
        CloseDialogs();
    }

    /// <summary>A tap on the facility, then the pop-up's info button.</summary>
    string OpenInfo(int cell)
    {
        Vector3 p = Cell(cell).BuildingObj.transform.position;
        // Invariant formatting keeps a '.' in the coordinates of the tap command.
        string popup = Run(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y), "show");
        Run("call SelectAlarm ClickInfo");
        return popup;
    }

    void Continue()
    {
        Restart();
        Run("wait 3", "call MainScene ClickStart", "wait 2");
        CloseDialogs();
    }

    [Fact]
    public void LevelUpPaysTheUpgradePriceAndLevel2IsKeptAfterRestartAndCloudSave()
    {
        Ready();
        Build(9, CellA);

        Assert.Contains("LevelText: LV 1", OpenInfo(CellA));
        int gold = User.Gold; // time stands still while the panel is open
        Run("call InfoMenu ClickLevelUp");

        Assert.Equal(gold - Row(9, 1).upgradegold, User.Gold);
        Assert.Contains("NowLV: LV 2", Screen());
        Continue();
        Assert.Equal(2, User.GetCubeCtrlFromIndex(CellA).Level);
        Assert.Equal(Row(9, 2).costnum, User.GetCubeCtrlFromIndex(CellA).CostNum);
        // After the restart, gold still equals the value saved at the level-up.
        Assert.Equal(gold - Row(9, 1).upgradegold, User.Gold);

        Run("call WorldMgr OpenOption", "call OptionMenu ClickCloudSave", "call OptionMenu Close");
        Continue();
        Assert.Equal(2, User.GetCubeCtrlFromIndex(CellA).Level);
    }

    [Fact]
    public void LevelUpIsRefusedBelowTheRankAndWithTooLittleGold()
    {
        Ready();
        Build(9, CellA);
        OpenInfo(CellA);
        Run("call InfoMenu ClickLevelUp");
        var info = Find<InfoMenu>();
        Assert.True(User.Rank < 5);
        Assert.True(info.LevelUpNoBtn.activeSelf && !info.LevelUpBtn.activeSelf);
        Assert.Contains("RankReqNo: RANK 5", Screen());
        Run("call InfoMenu ClickNOLevelUp", "wait 0.1");
        Assert.Contains("Textmsg: " + Text(16), Screen());
        Run("call MsgBox ClickYesBtn", "call InfoMenu ClickClose", "wait 0.5");

        Build(4, CellB);
        OpenInfo(CellB);
        // This leaves one gold below the upgrade price; with a price of 500, 499 remain.
        User.UseGold(User.Gold - Row(4, 1).upgradegold + 1);
        Run("call InfoMenu ClickLevelUp", "wait 0.1");
        Assert.Contains("Textmsg: " + Text(125), Screen());
        Assert.Equal(Row(4, 1).upgradegold - 1, User.Gold);
        Assert.Equal(1, User.GetCubeCtrlFromIndex(CellB).Level);
    }

    [Fact]
    public void SellPaysAFifthOfThePriceAndTheCellStaysEmptyAfterRestart()
    {
        Ready();
        Build(4, CellB);
        bool codeCellEmpty = Cell(4).bEmpty; // the cell whose number is the facility's code
        // This is integer division. A build price of 1,002 gives a refund of 200.
        int refund = Manager<CubeManager>.GetInstance().GetBuildingTypeData(4).buildgold / 5;

        OpenInfo(CellB);
        int gold = User.Gold;
        Run("call InfoMenu ClickRemove", "wait 0.1");
        Assert.Contains("Textmsg: " + string.Format(Text(209), refund), Screen());
        Run("call MsgBox ClickYesBtn", "wait 0.1");

        Assert.Equal(gold + refund, User.Gold);
        // The sold facility freed both CellB and the cell 22 further on.
        Assert.True(Cell(CellB).bEmpty && Cell(CellB + 22).bEmpty);
        // Selling must leave that cell exactly as it was before.
        Assert.Equal(codeCellEmpty, Cell(4).bEmpty);
        Assert.Null(Find<InfoMenu>());
        Continue();
        Assert.True(Cell(CellB).bEmpty);
        Assert.Null(User.GetCubeCtrlFromIndex(CellB));
        Assert.Equal(gold + refund, User.Gold);
    }

    [Fact]
    public void CleaningPaysForTheDirtAndRefillsEveryFacility()
    {
        Ready();
        Build(35, CellC);
        // Building with clean 20 starts this facility dirty, so the cleaning has a cost.
        Build(9, CellA, clean: 20);
        Build(39, CellB);
        Continue();

        Run("call WorldMgr ClickCleanBtn");
        int gold = User.Gold;
        // Example: MaxClean 300, NowClean 240 and totalcleannum 3 give 60 / 3 × 10 = 200 gold.
        int cost = (int)((User.MaxClean - User.NowClean) / User.totalcleannum * 10);
        Assert.True(cost > 0);
        Run("call InfoMenu ClickCleaning", "wait 2");

        Assert.Equal(gold - cost, User.Gold);
        Assert.All(User.LinkedObj, o => Assert.Equal(o.GetComponent<CubeCtrl>().MaxClean, o.GetComponent<CubeCtrl>().NowClean));
        Assert.Contains("gaugeText: 100 %", Screen());
        Assert.Equal(User.LinkedObj.Sum(o => o.GetComponent<CubeCtrl>().Saveper), User.TotalSafePrevention);
    }

    [Fact]
    public void HappinessAndPlayerPanelsShowTheSameTotalsEachTime()
    {
        Ready();
        Build(39, CellC);
        int safe = User.LinkedObj.Sum(o => o.GetComponent<CubeCtrl>().Saveper);

        // Opens the player panel, prints the screen, closes the panel again, and keeps only the
        // trimmed lines that begin with "Safe".
        string[] Panels() => Run("call PlayerPanel ClickBtn", "show", "call PlayerPanel ClickOut")
            .Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Safe")).ToArray();
        string[] first = Panels();

        Assert.Contains("Safepre: " + safe + "% Increase", first);
        // A second opening must print the same lines, so reopening the panel does not add to the
        // totals.
        Assert.Equal(first, Panels());
        Assert.Matches("Titletext: .* / " + User.TotalHappy + "%", Run("call HappyPanel ClickPanel", "show"));
    }
}
