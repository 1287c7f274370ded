/*
 * Drives the game through GameTest's typed commands to check building and world expansion. One
 * test picks the Convenience Store, taps its outline, checks the gold paid and the timing of
 * construction, then restarts to see the building kept. Another checks that cancelling, or being
 * short of gold at the tap or at install, builds nothing and charges nothing. The last buys an
 * expansion with cash through a confirmation box. Each test starts with Ready, so no dialog holds
 * the clock.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Building facilities from the build list onto the outlines, and buying a wider world.</summary>
public class BuildTests : GameTest
{
    static string Text(int id) => Manager<StringMgr>.GetInstance().GetString(id);
    static UserInfo User => Manager<UserInfo>.GetInstance();
    static CubeData Cube(int index) => Manager<CubeManager>.GetInstance().CubeList[index].GetComponent<CubeData>();
    static GameObject[] Outlines() => GameObject.FindGameObjectsWithTag("EVENT_PANEL");

    // After the tutorial, with the quest dialogs answered, so that time runs (an open dialog pauses it).
    void Ready()
    {
        AfterTutorial();
        CloseDialogs();
    }

    // Opens the shops (type 2) and picks the Convenience Store (code 9: 1,000 gold, 5 of build time).
    string PickConvenienceStore()
    {
        Run("call WorldMgr OnClickBBtn 2");
        // The store's position in the array of BuildItemData objects becomes the instance index in
        // the call command, which clicks that item and then prints the screen.
        int n = Array.FindIndex(UnityEngine.Object.FindObjectsOfType<BuildItemData>(), b => b.buildCode == 9);
        return Run($"call BuildItemData:{n} ClickBtn", "show");
    }

    [Fact]
    public void AFacilityTappedOntoAnOutlineIsPaidOpensAfterItsBuildTimeAndIsKept()
    {
        Ready();
        int gold = User.Gold, stores = User.GetBuildingCountFromIndex(9);
        string shop = PickConvenienceStore();
        Assert.Contains("desctext: " + Manager<StringMgr>.GetInstance().GetFString(1009), shop);
        Assert.Contains("buildtext: 5 M", shop);
        // The shop shows how many stores exist now, read before the purchase, against a limit of
        // 2.
        Assert.Contains($"availtext: {stores} / 2", shop);

        Run("call ShopMgr ClickInstallBtn");
        GameObject outline = Outlines().First();
        int at = outline.GetComponent<BuildingCtrl>().Onlyindex;
        // The tap goes to the outline's world position; that outline's Onlyindex is the cell
        // checked after the build.
        Run($"tap {outline.transform.position.x} {outline.transform.position.y}");

        Assert.Equal(gold - 1000, User.Gold);
        Assert.Equal(9, Cube(at).nCode);
        Assert.Empty(Outlines());
        GameObject store = Cube(at).BuildingObj;
        CloseDialogs();
        // With 5 s of build time, the store is still under construction with its shutter down at
        // 3.5 s; 2.5 s later, 6 s in all, it has opened.
        Run("wait 3.5");
        Assert.True(store.GetComponent<CubeCtrl>().bConst);
        Assert.True(store.GetComponent<ShopCtrl>().Shutter.activeSelf);
        Run("wait 2.5");
        Assert.False(store.GetComponent<CubeCtrl>().bConst);
        Assert.False(store.GetComponent<ShopCtrl>().Shutter.activeSelf);

        Run("wait 6"); // ShopCtrl saves the construction time every 6 to 11 s
        int goldNow = User.Gold;
        Restart();
        Run("wait 3", "call MainScene ClickStart", "wait 2");
        Assert.Equal(9, Cube(at).nCode);
        Assert.False(Cube(at).BuildingObj.GetComponent<CubeCtrl>().bConst);
        Assert.Equal(stores + 1, User.GetBuildingCountFromIndex(9));
        // The saved gold lies between the value right after paying and the value read just before
        // quitting, because income keeps arriving after the purchase.
        Assert.InRange(User.Gold, gold - 1000, goldNow);
        NoExceptions();
    }

    [Fact]
    public void NothingIsBuiltWhenTheOutlinesAreCancelledOrTheGoldIsShort()
    {
        Ready();
        int stores = User.GetBuildingCountFromIndex(9), gold = User.Gold;
        PickConvenienceStore();
        Run("call ShopMgr ClickInstallBtn");
        Vector3 spot = Outlines().First().transform.position;
        Run("call WorldMgr ClickCancelBtn");
        Assert.Empty(Outlines());
        // A tap on the spot where the cancelled outlines were must cost nothing.
        Run($"tap {spot.x} {spot.y}");
        Assert.Equal(gold, User.Gold);

        // The gold runs short between install and the tap: the tap refuses and drops the outlines.
        PickConvenienceStore();
        Run("call ShopMgr ClickInstallBtn");
        // This leaves 999 gold, one short of the store's 1,000.
        User.UseGold(User.Gold - 999);
        string screen = Run($"tap {spot.x} {spot.y}", "show");
        Assert.Contains("Textmsg: " + Text(125), screen);
        Assert.Empty(Outlines());

        // Short at install: the message box says so and no outline comes up.
        Run("call MsgBox CloseMsg");
        PickConvenienceStore();
        screen = Run("call ShopMgr ClickInstallBtn", "wait 0.1", "show");
        Assert.Contains("Textmsg: " + Text(125), screen);
        Assert.Contains("YesText: " + Text(127), screen);
        Assert.Contains("NoText: " + Text(92), screen);
        Assert.Empty(Outlines());
        Assert.Equal(999, User.Gold);
        Assert.Equal(stores, User.GetBuildingCountFromIndex(9));
        NoExceptions();
    }

    [Fact]
    public void AnExpansionBoughtWithCashRaisesWorldLvAndTakesItsPrice()
    {
        Ready();
        User.GetCash(50);
        int level = User.WorldLv, cash = User.Cash;
        Assert.Contains("Cashtext: 50", Run("call WorldMgr ClickLobbyBtn", "show"));
        // Buying with cash first opens a confirmation box; ClickYesBtn below accepts it.
        Assert.Contains("Textmsg: " + Text(213), Run("call ExpansionMenu ClickCashBuy", "wait 0.1", "show"));

        string screen = Run("call MsgBox ClickYesBtn", "wait 0.1", "show");
        Assert.Equal(level + 1, User.WorldLv);
        Assert.Equal(cash - 50, User.Cash);
        Assert.Equal(20, User.WorldMaxY);
        Assert.Contains("Cashtext: 100", screen);
        NoExceptions();
    }
}
