using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game day after the tutorial: clock and night, the 06:00 settlement, fires, the daily bonus.</summary>
public class DayTests : GameTest
{
    static string Text(int id) => Manager<StringMgr>.GetInstance().GetString(id);
    static TimeMgr Clock => Manager<TimeMgr>.GetInstance();
    static UserInfo User => Manager<UserInfo>.GetInstance();
    static string Gold(int n) => User.GetThousandCommaText(n);

    // After the tutorial, with the quests offered accepted, so the clock runs.
    void Play()
    {
        AfterTutorial();
        AcceptQuests();
    }

    void AcceptQuests()
    {
        for (int i = 0; i < 5 && Find<QuestStartUI>() != null; i++) Run("call QuestStartUI ClickAccept");
    }

    // Builds a facility on the first free cells, as a tap on its outline does, and lets its construction end.
    CubeCtrl Build(int code)
    {
        var cubes = Manager<CubeManager>.GetInstance();
        Find<WorldMgr>().OnClickBuildBtn(code);
        int size = Find<WorldMgr>().buildsize;
        int index = Enumerable.Range(0, 330).First(i => i % 22 >= 3 && i + 22 * (size - 1) < 330
            && Enumerable.Range(0, size).All(k => cubes.CubeList[i + 22 * k].GetComponent<CubeData>().bEmpty));
        cubes.CreateBuilding(code, index, 1, 0, -1);
        Find<WorldMgr>().ClearSelectLine();
        Run("wait 8");
        AcceptQuests();
        return cubes.CubeList[index].GetComponent<CubeData>().BuildingObj.GetComponent<CubeCtrl>();
    }

    // Runs the frames until the game clock reaches the given hour (and a frame into it).
    void WaitUntil(int hour)
    {
        float minutes = ((hour * 60 - Clock.DeltaTime % 1440) % 1440 + 1440) % 1440;
        Run(FormattableString.Invariant($"wait {minutes / 8 + 0.05f}"));
    }

    [Fact]
    public void NightFallsAtTwentyAndLiftsAtEight()
    {
        Play();
        Clock.DeltaTime = 19 * 60 + 59;
        Run("wait 0.1");
        Assert.False(Clock.NightVision.activeSelf);
        Run("wait 0.2");
        Assert.True(Clock.NightVision.activeSelf);

        WaitUntil(8);
        Assert.False(Clock.NightVision.activeSelf);
    }

    [Fact]
    public void SettlementAtSixShowsTheDaysNumbersAndAcceptingChargesTheCostAndZeroesThem()
    {
        Play();
        Build(4);
        User.SetTotal();
        User.GetGold(700);
        int profit = User.nowProfit, cost = User.TotalRepairCost, gold = User.Gold;
        Assert.True(cost > 0);

        WaitUntil(6);
        string screen = Screen();
        Assert.Contains("Profit: +" + Gold(profit), screen);
        Assert.Contains("Cost: -" + Gold(cost), screen);
        Assert.Contains("Total: " + (profit >= cost ? "+" : "") + Gold(profit - cost), screen);
        Assert.Equal(gold - cost, User.Gold);
        Assert.True(Clock.GetPause());

        Run("call CalculateMenu ClickAccept", "wait 0.5");
        Assert.False(Clock.CalCul.activeSelf);
        Assert.Equal(0, User.nowProfit);
        Assert.Equal(0, User.nowCost);
        Assert.Equal(gold - cost, User.Gold);
        Assert.Equal(0, Manager<MenuInfo>.GetInstance().UICount);
        Assert.False(Clock.GetPause());
        NoExceptions();
    }

    [Fact]
    public void SettlementClosesByItselfAfterTenSecondsAndComesOnceADay()
    {
        Play();
        User.GetGold(700);
        WaitUntil(6);
        Assert.True(Clock.CalCul.activeSelf);

        Run("wait 9.5");
        Assert.True(Clock.CalCul.activeSelf);
        Run("wait 1");
        Assert.False(Clock.CalCul.activeSelf);
        Assert.Equal(0, User.nowProfit);

        Run("wait 5");
        Assert.False(Clock.CalCul.activeSelf);
        Assert.False(Clock.GetPause());
    }

    [Fact]
    public void FireBurnsAFacilityWithItsDebuffReportsItAndGoesOutWhenTheBuffEnds()
    {
        Play();
        Build(4);
        Build(9);

        Manager<CalamityEventMgr>.GetInstance().SetFireEvnet();
        Run("wait 0.1");
        var burning = User.LinkedObj.Select(o => o.GetComponent<CubeCtrl>()).Where(c => c.bFire).ToList();
        Assert.NotEmpty(burning);
        Assert.Equal(burning.Count, GameObject.FindGameObjectsWithTag("FIRE").Length);
        Assert.All(burning, c => Assert.True(c.type == 1 || c.type == 2));
        int cut = Manager<BuffMgr>.GetInstance().GetRankTypeData(1).ValueNum;
        Assert.All(burning, c => Assert.Equal(c.CostNum - c.CostNum * cut / 100, c.CostNumNow));
        Assert.Contains("Textmsg: " + Text(3503), Screen());

        // The fire's buff lasts 60 s of game speed; a settlement on the way pauses it up to 10 s.
        Run("wait 59");
        Assert.All(burning, c => Assert.True(c.bFire));
        Run("wait 12");
        Assert.Empty(GameObject.FindGameObjectsWithTag("FIRE"));
        Assert.All(burning, c => Assert.False(c.bFire));
        Assert.All(burning, c => Assert.Equal(c.CostNum, c.CostNumNow));
        NoExceptions();
    }

    [Fact]
    public void DailyBonusPaysTenThousandWhenTheCalendarDayChanges()
    {
        Play();
        int gold = User.Gold;
        Run("wait 1");
        Assert.Equal(gold, User.Gold);

        Find<WorldMgr>().nowdate = DateTime.Now.Day % 28 + 1;
        Run("wait 0.1");
        Assert.Equal(gold + 10000, User.Gold);
        Assert.Contains(Text(248), Screen());
        Run("wait 1");
        Assert.Equal(gold + 10000, User.Gold);
    }
}
