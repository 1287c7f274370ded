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
        // Interim, until the tutorial's command list lands: the tutorial's own last step.
        Run("wait 3", "call MainScene ClickStart", "wait 2");
        var tutorial = Manager<TutorialMgr>.GetInstance();
        tutorial.nTutorialStep = 42;
        tutorial.SetNext();
        Run("wait 0.1");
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
