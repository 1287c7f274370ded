/*
 * Tests the game day once the tutorial is over: night vision, the 06:00 settlement and its
 * automatic close, fires and their debuff, the order of queued messages and reports, and the daily
 * bonus. The clock is set directly or advanced with wait commands, and at 8 game minutes per real
 * second a frame of 0.025 s lasts 0.2 game minutes. Build places a facility without the shop so
 * that there is a running cost to settle. Play closes the dialogs first, because an open dialog
 * pauses time.
 */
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

    // After the tutorial, with the panels it left open closed, so the clock runs.
    void Play()
    {
        AfterTutorial();
        CloseDialogs();
    }

    // Builds a facility on the first free cells, as a tap on its outline does, and lets its construction end.
    CubeCtrl Build(int code)
    {
        var cubes = Manager<CubeManager>.GetInstance();
        Find<WorldMgr>().OnClickBuildBtn(code);
        int size = Find<WorldMgr>().buildsize;
        // The first index from 0 to 329 whose value modulo 22 is at least 3 and whose cells i,
        // i+22, … up to size cells are all empty. With size 2, i = 3 needs cells 3 and 25 to be
        // empty.
        int index = Enumerable.Range(0, 330).First(i => i % 22 >= 3 && i + 22 * (size - 1) < 330
            && Enumerable.Range(0, size).All(k => cubes.CubeList[i + 22 * k].GetComponent<CubeData>().bEmpty));
        cubes.CreateBuilding(code, index, 1, 0, -1);
        Find<WorldMgr>().ClearSelectLine();
        // Eight seconds lets construction finish before the facility is returned.
        Run("wait 8");
        CloseDialogs();
        return cubes.CubeList[index].GetComponent<CubeData>().BuildingObj.GetComponent<CubeCtrl>();
    }

    // Runs the frames until the game clock is a frame short of the given hour (8 game minutes a second).
    void WaitUntilJustBefore(int hour)
    {
        // DeltaTime counts minutes, and a day is 1440. The double modulo keeps the result between
        // 0 and 1439 even when the target hour has already passed. Example: at DeltaTime 1500
        // (01:00) with hour 6, this gives 360 − 60 = 300 minutes, so the wait is 37.5 s minus one
        // frame.
        float minutes = ((hour * 60 - Clock.DeltaTime % 1440) % 1440 + 1440) % 1440;
        // Invariant formatting keeps a '.' in the number whatever the current culture is.
        Run(FormattableString.Invariant($"wait {minutes / 8 - 0.025f}"));
    }

    void WaitUntil(int hour)
    {
        WaitUntilJustBefore(hour);
        Run("wait 0.05");
    }

    [Fact]
    public void NightFallsAtTwentyAndLiftsAtEight()
    {
        Play();
        // The clock as a save sets it: a minute before 20:00, then before 08:00 the next day.
        Clock.DeltaTime = 19 * 60 + 59;
        Run("wait 0.1");
        Assert.False(Clock.NightVision.activeSelf);
        Run("wait 0.1");
        Assert.True(Clock.NightVision.activeSelf);

        // 1919 minutes is 07:59 on the next day, which tests the morning edge the same way.
        Clock.DeltaTime = 24 * 60 + 7 * 60 + 59;
        Run("wait 0.1");
        Assert.True(Clock.NightVision.activeSelf);
        Run("wait 0.1");
        Assert.False(Clock.NightVision.activeSelf);
    }

    [Fact]
    public void SettlementAtSixShowsTheDaysNumbersAndAcceptingChargesTheCostAndZeroesThem()
    {
        Play();
        Build(4);
        User.SetTotal();
        WaitUntilJustBefore(6);
        // profitBefore allows the check to count only the profit earned in the frame that reaches
        // 06:00.
        int gold = User.Gold, profitBefore = User.nowProfit;

        Run("wait 0.05");
        Assert.True(Clock.CalCul.activeSelf);
        int profit = User.nowProfit, cost = User.TotalRepairCost;
        Assert.True(cost > 0);
        string screen = Screen();
        Assert.Contains("Profit: +" + Gold(profit), screen);
        Assert.Contains("Cost: -" + Gold(cost), screen);
        Assert.Contains("Total: " + (profit >= cost ? "+" : "") + Gold(profit - cost), screen);
        // The settlement itself adds the profit earned since the snapshot and takes off the cost.
        Assert.Equal(gold + (profit - profitBefore) - cost, User.Gold);
        Assert.True(Clock.GetPause());

        gold = User.Gold;
        Find<CalculateMenu>().ClickAccept();
        Assert.False(Clock.CalCul.activeSelf);
        Assert.Equal(0, User.nowProfit);
        Assert.Equal(0, User.nowCost);
        Assert.Equal(gold, User.Gold);
        Run("wait 0.5");
        // The pause lifts only after frames have run; right after Accept it is not checked.
        Assert.False(Clock.GetPause());
        NoExceptions();
    }

    [Fact]
    public void SettlementClosesByItselfAfterTenSecondsAndComesOnceADay()
    {
        Play();
        WaitUntil(6);
        Assert.True(Clock.CalCul.activeSelf);

        Run("wait 9.5");
        Assert.True(Clock.CalCul.activeSelf);
        // This polls for at most 40 frames (1 s), so the panel must close between 9.5 s and 10.5 s
        // without the test depending on the exact frame.
        for (int i = 0; i < 40 && Clock.CalCul.activeSelf; i++) Run("wait 0.025");
        Assert.False(Clock.CalCul.activeSelf);
        Assert.Equal(0, User.nowProfit);

        // Five more seconds is 40 game minutes; a second settlement must not appear on the same
        // day.
        Run("wait 5");
        Assert.False(Clock.CalCul.activeSelf);
        Assert.False(Clock.GetPause());
    }

    [Fact]
    public void FireBurnsAFacilityWithItsDebuffReportsItAndGoesOutWhenTheBuffEnds()
    {
        Play();
        Build(4);

        Manager<CalamityEventMgr>.GetInstance().SetFireEvnet();
        Run("wait 0.1");
        var burning = User.LinkedObj.Select(o => o.GetComponent<CubeCtrl>()).Where(c => c.bFire).ToList();
        Assert.NotEmpty(burning);
        Assert.Equal(burning.Count, GameObject.FindGameObjectsWithTag("FIRE").Length);
        Assert.All(burning, c => Assert.True(c.type == 1 || c.type == 2));
        int cut = Manager<BuffMgr>.GetInstance().GetBuffTypeData(1).ValueNum;
        // This is integer percent arithmetic. Example: CostNum 150 and cut 25 give 150 − 3750/100
        // = 150 − 37 = 113.
        Assert.All(burning, c => Assert.Equal(c.CostNum - c.CostNum * cut / 100, c.CostNumNow));
        Assert.Contains("Textmsg: " + Text(3503), Screen());

        // The fire's buff lasts 60 s of game speed; a settlement on the way pauses it up to 10 s.
        Run("wait 59");
        Assert.All(burning, c => Assert.True(c.bFire));
        // 59 + 12 = 71 s covers the 60 s of the buff, up to 10 s of settlement pause, and a
        // margin.
        Run("wait 12");
        Assert.Empty(GameObject.FindGameObjectsWithTag("FIRE"));
        Assert.All(burning, c => Assert.False(c.bFire));
        Assert.All(burning, c => Assert.Equal(c.CostNum, c.CostNumNow));
        NoExceptions();
    }

    [Fact]
    public void MessagesAndReportsQueuedInOneFrameEachKeepTheirOwnText()
    {
        Play();
        var alarms = Manager<MsgBoxAlarm>.GetInstance();
        alarms.PushAlarm(0, Text(248), 0, string.Empty);
        alarms.PushAlarm(0, Text(60), 0, string.Empty);
        Run("wait 0.1");
        Assert.Contains("Textmsg: " + Text(60), Screen());     // the newest first
        Run("call MsgBox ClickYesBtn", "wait 0.1");
        Assert.Contains("Textmsg: " + Text(248), Screen());
        Run("call MsgBox ClickYesBtn", "wait 0.1");

        var reports = Manager<ReportAlarm>.GetInstance();
        reports.PushAlarm(0, Text(3503));
        reports.PushAlarm(0, Text(248));
        Run("wait 0.1");
        // The report pushed last is shown first; 3.5 s later the earlier one appears.
        Assert.Contains("Textmsg: " + Text(248), Screen());
        Run("wait 3.5");
        Assert.Contains("Textmsg: " + Text(3503), Screen());
        NoExceptions();
    }

    [Fact]
    public void DailyBonusPaysTenThousandWhenTheCalendarDayChanges()
    {
        Play();
        int gold = User.Gold;
        // Day % 28 + 1 never equals Day. Day 28 gives 1, day 31 gives 4, and days below 28 give
        // Day + 1, so the date always looks changed.
        Find<WorldMgr>().nowdate = DateTime.Now.Day % 28 + 1;
        Run("wait 0.025");
        Assert.Equal(gold + 10000, User.Gold);
        Assert.Equal(DateTime.Now.Day, Find<WorldMgr>().nowdate);
        Run("wait 0.1");
        Assert.Contains(Text(248), Screen());
    }
}
