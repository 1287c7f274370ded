using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class VisitorTests : GameTest
{
    readonly ITestOutputHelper o;
    public VisitorTests(ITestOutputHelper o) { this.o = o; }

    void Dump()
    {
        var cm = Manager<CubeManager>.GetInstance();
        foreach (var kv in cm.CubeList)
        {
            var d = kv.Value.GetComponent<CubeData>();
            if (!d.bEmpty && d.nCode != 0) o.WriteLine($"cube {kv.Key} code {d.nCode} x {d.x} y {d.y} floor {d.floorCount} const {d.bConst} pos {kv.Value.transform.position}");
        }
        var u = Manager<UserInfo>.GetInstance();
        o.WriteLine($"gold {u.Gold} exp {u.Exp} rank {u.Rank} ui {Manager<MenuInfo>.GetInstance().UICount}");
    }

    [Fact]
    public void Explore()
    {
        o.WriteLine(string.Join("\n", AfterTutorialOut()));
        Dump();
        Run("call QuestStartUI ClickAccept", "call QuestStartUI ClickAccept");
        Dump();
        int mark = Log.Count;
        for (int t = 0; t < 12; t++)
        {
            Run("wait 10");
            var npcs = UnityEngine.Object.FindObjectsOfType<NPCCtrl>().Where(n => n.bStart);
            o.WriteLine($"t={t*10}: " + string.Join(" | ", npcs.Where(n => n.NPCDesire.Count > 0).Select(n => $"{n.nNpcIndex} {n.npcState}/{n.npcMOVState} {n.transform.position} d{n.DestCount}/{n.NPCDesire.Count}")));
            Dump();
        }
        o.WriteLine(string.Join("\n", Log.Skip(mark).Distinct().Take(80)));
        o.WriteLine(Screen());
    }
    string AfterTutorialOut() { AfterTutorial(); return Screen(); }
}
