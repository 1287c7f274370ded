using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A game started as the start does it, with its own persistentDataPath: typed commands in, the log
/// and the screen out.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> Log = new List<string>();
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "towergame-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        Debug.Sink = (type, message) => Log.Add(message);
        UnityEngine.Random.InitState(1);
        Start();
    }

    protected string SaveFolder => Path.Combine(dataPath, "Save");

    /// <summary>Opens the game anew, as the start does: a fresh engine, then scIntro.</summary>
    protected void Start()
    {
        EngineLoop.Reset();
        Commands.Boot();
    }

    /// <summary>Quits, then starts again on the same saves.</summary>
    protected void Restart()
    {
        Run("quit");
        Start();
    }

    /// <summary>A new game played through to the end of the tutorial (step 43).</summary>
    protected void AfterTutorial()
    {
        // README's example: the tutorial, command for command.
        Run(@"
wait 3
call MainScene ClickStart
wait 2
call TutorialMgr SetNext
call TutorialMgr SetNext
call InputField set_text My Tower
call UserInfo SetBuildingName
call TutorialMgr SetNext
call TutorialMgr SetNext
call TutorialMgr SetNext
call TutorialMgr SetNext
call TutorialMgr SetNext
call WorldMgr OnClickBBtn 2
call WorldMgr OnClickShopTap 2
call BuildItemData ClickBtn
call ShopMgr ClickInstallBtn
tap 5 2
call RankUpMenu OnClose
call TutorialMgr SetNext
call WorldMgr OnClickBBtn 0
call BuildItemData ClickBtn
call ShopMgr ClickInstallBtn
tap 8 4
tap 8 0
call SelectAlarm ClickInfo
call InfoMenu ClickExpansion
tap 8 6
call TutorialMgr SetNext
call WorldMgr OnClickShopBtn
call WorldMgr OnClickShopTap 1
call BuildItemData ClickBtn
call ShopMgr ClickInstallBtn
tap 5 4
call TutorialMgr SetNext
call TutorialMgr SetNext
call WorldMgr OnClickShopBtn
call WorldMgr OnClickShopTap 0
call BuildItemData ClickBtn
call ShopMgr ClickInstallBtn
tap 2 2
call TutorialMgr SetNext
call WorldMgr ClickCleanBtn
call InfoMenu ClickCleaning
wait 2
call TutorialMgr SetNext
call TutorialMgr SetNext
call WorldMgr ClickQuestBtn
show
".Split('\n', StringSplitOptions.RemoveEmptyEntries));
    }

    /// <summary>Answers what pauses the game meanwhile, as a player does: a rank-up, quest offers and rewards.</summary>
    protected void CloseDialogs()
    {
        for (int i = 0; i < 10; i++)
        {
            if (Find<RankUpMenu>() != null) Run("call RankUpMenu OnClose");
            else if (Find<QuestStartUI>() != null) Run("call QuestStartUI ClickAccept");
            else if (Find<QuestEndUI>() != null) Run("call QuestEndUI ClickComplete");
            else return;
            Run("wait 0.2");
        }
    }

    /// <summary>Runs typed commands; returns what they printed.</summary>
    protected string Run(params string[] lines)
    {
        var output = new StringWriter();
        foreach (var line in lines) Commands.Execute(line, output);
        return output.ToString();
    }

    protected string Screen() => Run("show");

    /// <summary>The component's active instance in the scene.</summary>
    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected void NoExceptions() => Assert.DoesNotContain(Log, m => m.Contains("Exception"));

    public void Dispose()
    {
        EngineLoop.Reset();
        Debug.Sink = (type, message) => Console.WriteLine(message);
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }
}
