using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class DayExplore : GameTest
{
    readonly ITestOutputHelper o;
    public DayExplore(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Explore()
    {
        AfterTutorial();
        for (int i = 0; i < 5 && Find<QuestStartUI>() != null; i++) Run("call QuestStartUI ClickAccept");
        var t = Manager<TimeMgr>.GetInstance();
        var user = Manager<UserInfo>.GetInstance();
        foreach (int code in new[] { 4, 9 })
        {
            var cubes = Manager<CubeManager>.GetInstance();
            Find<WorldMgr>().OnClickBuildBtn(code);
            int size = Find<WorldMgr>().buildsize;
            int index = Enumerable.Range(0, 330).First(i => i % 22 >= 3 && i + 22 * (size - 1) < 330
                && Enumerable.Range(0, size).All(k => cubes.CubeList[i + 22 * k].GetComponent<CubeData>().bEmpty));
            cubes.CreateBuilding(code, index, 1, 0, -1);
            Find<WorldMgr>().ClearSelectLine();
            Run("wait 8");
            o.WriteLine("built " + index + " " + t.text.text + " ui=" + Manager<MenuInfo>.GetInstance().UICount + " quest=" + (Find<QuestStartUI>() != null));
            for (int i = 0; i < 5 && Find<QuestStartUI>() != null; i++) Run("call QuestStartUI ClickAccept");
        }
        Manager<CalamityEventMgr>.GetInstance().SetFireEvnet();
        string prev = "";
        for (int i = 0; i < 200; i++)
        {
            Run("wait 0.5");
            string st = "pause=" + t.GetPause() + " ui=" + Manager<MenuInfo>.GetInstance().UICount + " quest=" + (Find<QuestStartUI>() != null) + " calc=" + t.CalCul.activeSelf + " night=" + t.NightVision.activeSelf + " fires=" + GameObject.FindGameObjectsWithTag("FIRE").Length + " " + string.Join(",", user.LinkedObj.Select(g => g.GetComponent<CubeCtrl>()).Where(c => c.bFire).Select(c => c.index + "F" + c.CostNum + "/" + c.CostNumNow));
            if (st != prev) o.WriteLine(i * 0.5 + ": " + t.text.text + " " + st);
            prev = st;
        }
        o.WriteLine(string.Join("\n", Log.Where(l => l.Contains("xception")).Take(5)));
    }
}
