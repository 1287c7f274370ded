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
        Run(TutorialCommands());
    }

    /// <summary>README's example: the command list that plays the tutorial.</summary>
    static string[] TutorialCommands()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "README.md"))) dir = dir.Parent;
        var lines = File.ReadAllLines(Path.Combine(dir.FullName, "README.md"))
            .SkipWhile(l => l != "## Example: the tutorial").SkipWhile(l => l != "```").Skip(1);
        return lines.TakeWhile(l => l != "```").ToArray();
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
