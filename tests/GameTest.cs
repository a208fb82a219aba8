using System;
using System.Collections.Generic;
using System.IO;
using PROJECT.Scripts;
using UnityEngine;
using Xunit;

// The engine stand-in is one global player, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh save folder, the example's scene registered as the program does,
/// and the static values the scripts keep between scene loads put back to their start. A test
/// fails when a script logged an exception or an error.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected const float Frame = 1f / 30f;
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    protected readonly List<string> errors = new List<string>();
    readonly Application.LogCallback log;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        SaveLoadManager.isCreative = false;
        TutorialManager.isTutor = false;
        TutorialManager.step = 0;
        TutorialManager.floor = TutorialManager.waterMaker = TutorialManager.watermakerFire = true;
        TutorialManager.fire = TutorialManager.firePlace = TutorialManager.cup = true;
        CharacterStats.playCraft = false;
        Interactions.isSleeping = false;
        WeatherMaster.pause = false;
        Time.timeScale = 1f;
        EngineHost.editMode = false;
        EngineHost.platform = RuntimePlatform.LinuxPlayer;
        log = (condition, stackTrace, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error) errors.Add(condition + "\n" + stackTrace);
        };
        Application.logMessageReceived += log;
        GameScene.Register();
    }

    protected static SaveLoadManager Slm { get { return SaveLoadManager.Instance; } }

    /// <summary>Loads a scene (1 normal, 0 creative) and runs its first frame.</summary>
    protected static void Load(int scene = 1)
    {
        EngineHost.LoadScene(scene);
        EngineHost.Frame(Frame);
    }

    protected static void Run(float seconds)
    {
        for (int i = 0; i < Mathf.RoundToInt(seconds / Frame); i++) EngineHost.Frame(Frame);
    }

    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    public void Dispose()
    {
        Application.logMessageReceived -= log;
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        Assert.Empty(errors);
    }
}
