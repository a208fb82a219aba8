using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plays the engine's part for the game: loads the game scene, runs frames at 30 a second for the
/// game seconds given as the first argument (180 by default), prints a status line each game
/// minute, and on closing sends the app to the background, which saves. The next run continues the
/// saved game. Saves go to GAME_DATA_PATH when it is set.
/// </summary>
static class Program
{
    const int FramesPerSecond = 30;

    static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 180f;
        int failures = 0;
        Application.logMessageReceived += (condition, stackTrace, type) =>
        {
            if (type == LogType.Exception)
            {
                failures++;
                Console.WriteLine(stackTrace);
            }
        };

        GameScene.Register();
        EngineHost.LoadScene(1);
        // Continue is shown when the scene found a save to load.
        Console.WriteLine(SaveLoadManager.Instance.continueBttn.activeSelf ? "Continuing the saved game" : "No save found: a new raft");
        PrintStatus(0);
        int frames = (int)(seconds * FramesPerSecond);
        int frame = 0;
        // A scene load asked by the scripts happens inside Frame; the status reads whichever
        // save manager is current.
        while (frame < frames && !EngineHost.quitRequested)
        {
            EngineHost.Frame(1f / FramesPerSecond);
            frame++;
            if (frame % (60 * FramesPerSecond) == 0)
            {
                PrintStatus(frame / FramesPerSecond);
            }
        }
        EngineHost.ApplicationPause(true);
        Console.WriteLine("Closed after " + frame / FramesPerSecond + " game seconds; script failures: " + failures);
        return failures == 0 ? 0 : 1;
    }

    static void PrintStatus(int second)
    {
        SaveLoadManager slm = SaveLoadManager.Instance;
        WeatherMaster wm = slm.weatherMaster;
        CharacterStats stats = slm.statsScript;
        int minutes = (int)(wm.cycle * 60f);
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
            "[{0,4} s] day {1}, {2:00}:{3:00}, clouds {4:0.00}, health {5:0.00}, food {6:0.00}, water {7:0.00}, lvl {8}, floors {9}",
            second, wm.days, minutes / 60, minutes % 60, wm.cloudiness, stats.currentHealth, stats.currentFood, stats.currentWater,
            stats.lvl, slm.floorsT.Count));
    }
}
