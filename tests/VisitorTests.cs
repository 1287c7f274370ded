/*
 * Checks visitors after the tutorial with the clock running. A visitor charged at a facility pays
 * that level's income in gold and experience, then leaves past the left edge. A newly built cafe,
 * code 11, gets visited, and experience raises the rank, showing its unlock list and pausing time
 * behind the panel. The last visitor is still dispatched, elevator doors reopen when called while
 * closing, and a tap on a visitor's cloud pays 50 gold per rank. Until polls a condition each
 * 0.025 seconds of play and fails the test if it never holds.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Visitors walk in, ride the elevators, use the facilities and pay; clouds; rank-up.</summary>
public class VisitorTests : GameTest
{
    static UserInfo User => Manager<UserInfo>.GetInstance();
    /// <summary>
    /// Only visitors with bStart set are returned.
    /// </summary>
    static NPCCtrl[] Visitors() => UnityEngine.Object.FindObjectsOfType<NPCCtrl>().Where(n => n.bStart).ToArray();

    // After the tutorial (a convenience store and a cleaning room on floor 2, a hotel room on floor 3),
    // the two quest offers taken, so that the clock runs.
    void Play()
    {
        AfterTutorial();
        CloseDialogs();
        Assert.False(Manager<TimeMgr>.GetInstance().GetPause());
    }

    // Frames until the condition holds (at most the given seconds).
    void Until(Func<bool> done, float seconds)
    {
        bool ok = false;
        // Forty frames of 0.025 seconds make one second, so 60 allows at most 2400 polls; the
        // condition is tested before each wait.
        for (int i = 0; i < seconds * 40 && !(ok = done()); i++) Run("wait 0.025");
        Assert.True(ok);
    }

    [Fact]
    public void AVisitorRidesUpPaysTheIncomeOfTheFacilitysLevelAndLeavesByTheLeftEdge()
    {
        Play();
        NPCCtrl payer = null;
        int gold = 0, exp = 0;
        Until(() =>
        {
            // Gold and experience are sampled before one frame, and the payer is a visitor that
            // goes from charging to charging-complete in that frame, so the change is exactly its
            // payment.
            var charging = Visitors().Where(n => n.npcState == NPCCtrl.NPCState.NPC_CHARGING).ToList();
            gold = User.Gold; exp = User.Exp;
            Run("wait 0.025");
            payer = charging.FirstOrDefault(n => n.npcState == NPCCtrl.NPCState.NPC_CHARGING_COMPLETE);
            return payer != null;
        }, 60);

        CubeCtrl facility = payer.NowDest.GetComponent<CubeCtrl>();
        Assert.True(facility.floor >= 2);   // reached by elevator
        // Income is the cost of the facility's current level, indexed from zero in Level.
        int income = Manager<WorldMgr>.GetInstance().FatLevel.GetComponent<FacilityLevelData>()
            .GetLevelUpdata(facility.index).Level[facility.Level - 1].costnum;
        Assert.True(income > 0);
        Assert.Equal(gold + income, User.Gold);
        Assert.Equal(exp + income, User.Exp);

        Until(() => !payer.bStart, 60);
        Assert.False(payer.gameObject.activeSelf);
        // Once stopped, the payer is inactive and at x of -10 or less.
        Assert.True(payer.transform.position.x <= -10f);
        NoExceptions();
    }

    [Fact]
    public void TheFacilityBuiltLastIsVisitedAndPaidToo()
    {
        Play();
        Run("call WorldMgr OnClickShopBtn");
        // The cafe's index in the build list gives n, and the tap is formatted invariantly so the
        // coordinates keep a dot as the decimal separator under any culture.
        int n = Array.FindIndex(UnityEngine.Object.FindObjectsOfType<BuildItemData>(), b => b.buildCode == 11);
        Run($"call BuildItemData:{n} ClickBtn", "call ShopMgr ClickInstallBtn", "wait 0.1");
        Vector3 p = GameObject.FindGameObjectsWithTag("EVENT_PANEL").First().transform.position;
        Run(FormattableString.Invariant($"tap {p.x} {p.y}"));
        // The last linked object is the building just placed.
        CubeCtrl cafe = User.LinkedObj.Last.Value.GetComponent<CubeCtrl>();
        Assert.Equal(11, cafe.index);

        // Each pay takes the rank's Minusclean off the facility's cleanliness.
        Until(() => { CloseDialogs(); return cafe.NowClean < cafe.MaxClean; }, 300);
        NoExceptions();
    }

    [Fact]
    public void EnoughExperienceRaisesTheRankWithItsUnlockListAndClosingItResumes()
    {
        Play();
        int rank = User.Rank;
        // Visitors' payments have up to 240 seconds to raise the rank.
        Until(() => User.Rank > rank, 240);

        RankData data = Manager<RankMgr>.GetInstance().GetRankTypeData(User.Rank);
        var strings = Manager<StringMgr>.GetInstance();
        string screen = Screen();
        Assert.Contains("LvTex: " + User.Rank, screen);
        Assert.Equal(0, User.Exp);
        // Unlock slots holding zero are skipped; each other one must be named on the panel, and
        // some shop item must need the next rank.
        foreach (int unlock in new[] { data.Unlock1, data.Unlock2, data.Unlock3, data.Unlock4 }.Where(u => u != 0))
            Assert.Contains("textName: " + strings.GetString(unlock), screen);
        Assert.Contains(Manager<ShopListMgr>.GetInstance().ShopListData,
            code => Manager<CubeManager>.GetInstance().GetBuildingTypeData(code).userlv == User.Rank + 1);

        // Paused behind the panel: nobody moves.
        Assert.True(Manager<TimeMgr>.GetInstance().GetPause());
        NPCCtrl walker = Visitors().First();
        Vector3 at = walker.transform.position;
        Run("wait 1");
        // The visitor stays in place for a second while the panel pauses time.
        Assert.Equal(at, walker.transform.position);

        Run("call RankUpMenu OnClose", "wait 1");
        Assert.DoesNotContain("LvTex:", Screen());
        Assert.False(Manager<TimeMgr>.GetInstance().GetPause());
        // After closing, some visitor has left the recorded spot.
        Assert.Contains(Visitors(), n => n.transform.position != at);

        // Rank 28 rises to 29 by its threshold too, with the panel.
        User.Rank = 28;
        // Rank 28's Exp threshold, given at once, takes the rank to 29.
        User.GetExp(Manager<RankMgr>.GetInstance().GetRankTypeData(28).Exp);
        Assert.Equal(29, User.Rank);
        Assert.Contains("LvTex: 29", Screen());

        // At rank 30, the last, visitors still pay once a visit.
        Run("call RankUpMenu OnClose");
        // One more experience point takes 29 to 30.
        User.GetExp(1);
        Assert.Equal(30, User.Rank);
        Run("call RankUpMenu OnClose");
        int gold = User.Gold;
        // Income must still arrive at rank 30 within 120 seconds.
        Until(() => { CloseDialogs(); return User.Gold > gold; }, 120);
        NoExceptions();
    }

    [Fact]
    public void EveryVisitorIsSentOutInTurnTheLastOneToo()
    {
        Play();
        var npcs = Manager<NPCMgr>.GetInstance();
        // The entry at index NPCCount starts idle; moving the dispatch index to NPCCount - 1 must
        // bring it into play within ten seconds.
        NPCCtrl last = npcs.NPCList[npcs.NPCCount].GetComponent<NPCCtrl>();
        Assert.False(last.bStart);
        npcs.nNowNPCIndex = npcs.NPCCount - 1;
        Until(() => last.bStart, 10);

        // Sent back from floor 2, a visitor's next stop after that floor's elevator is the floor 1 one.
        var world = Manager<WorldMgr>.GetInstance();
        npcs.GotoTheEnd(npcs.NPCCount - 1, 2, world.GetElv_Floor(2));
        NPCCtrl back = npcs.NPCList[npcs.NPCCount - 1].GetComponent<NPCCtrl>();
        Assert.Equal(2, back.GetDest(0).GetComponent<CubeCtrl>().floor);
        // The null-conditional turns a missing second destination into a failed assertion rather
        // than an exception.
        Assert.Equal(1, back.GetDest(1)?.GetComponent<CubeCtrl>().floor);
    }

    [Fact]
    public void ElevatorDoorsCalledOpenWhileClosingOpenAndShutAgain()
    {
        Play();
        ElevatorCtrl elevator = Manager<WorldMgr>.GetInstance().GetElv_Floor(3).GetComponent<ElevatorCtrl>();
        // Opening is requested one frame into closing; the doors must reach WAIT and then READY,
        // each within two seconds.
        elevator.SetElvState(ElevatorCtrl.ElvState.ELEV_CLOSE);
        Run("wait 0.025");
        elevator.SetElvState(ElevatorCtrl.ElvState.ELEV_OPEN);
        Until(() => elevator.mElvState == ElevatorCtrl.ElvState.ELEV_WAIT, 2);
        Until(() => elevator.mElvState == ElevatorCtrl.ElvState.ELEV_READY, 2);
    }

    [Fact]
    public void ATapOnAVisitorsCloudPaysFiftyGoldPerRank()
    {
        Play();
        Until(() => Find<CloudMsgBig>() != null, 240);
        CloudMsgBig cloud = Find<CloudMsgBig>();
        int gold = User.Gold;

        // Invariant formatting keeps the tap coordinates readable whatever the culture.
        Run(FormattableString.Invariant($"tap {cloud.transform.position.x} {cloud.transform.position.y}"));

        Assert.Equal(gold + 50 * User.Rank, User.Gold);
        Run("wait 1.5");    // it bursts, then goes
        // A destroyed Unity object compares equal to null, which is how its removal is checked.
        Assert.True(cloud == null);
    }
}
