// The player: does Unity's part for the game (builds the scenes, runs frames, turns typed commands into taps and life-cycle calls).
using System;
using System.Globalization;
using HiStudioGames.App;
using UnityEngine;

public static class Program
{
    /// <summary>Frames run after each command so that what it started takes effect.</summary>
    const float Settle = 0.5f;

    static int Main()
    {
        Console.WriteLine("Saved data: " + EngineHost.DataFolder);
        EngineHost.Reset();
        Start();
        EngineHost.RunFor(Settle);
        Console.WriteLine("Ready. Commands: screen, click PATH, wait SECONDS, pause, resume, quit");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space), arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            float seconds = Settle;
            switch (command)
            {
                case "screen":
                    Console.WriteLine("> screen");
                    foreach (string item in EngineHost.Describe()) Console.WriteLine("  " + item);
                    break;
                case "click":
                    Console.WriteLine(EngineHost.Click(arg) ? "> clicked " + arg : "> no active button matches '" + arg + "'");
                    break;
                case "wait":
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                    {
                        Console.WriteLine("> wait needs a number of seconds");
                        seconds = 0;
                        break;
                    }
                    Console.WriteLine($"> waited {seconds} s");
                    break;
                case "pause":
                    EngineHost.SendPause(true);
                    EngineHost.SendFocus(false);
                    Console.WriteLine("> paused");
                    break;
                case "resume":
                    EngineHost.SendPause(false);
                    EngineHost.SendFocus(true);
                    Console.WriteLine("> resumed");
                    break;
                case "quit":
                    return Quit();
                default:
                    Console.WriteLine("> unknown command '" + command + "' (screen, click PATH, wait SECONDS, pause, resume, quit)");
                    seconds = 0;
                    break;
            }
            EngineHost.RunFor(seconds);
        }
        return Quit();
    }

    /// <summary>Registers the scenes and loads the first one: the privacy popup until it is agreed, else the main scene (also used by the tests).</summary>
    public static void Start()
    {
        EngineHost.RegisterScene("GameLoad", () =>
        {
            GameObject canvas = NewCanvas();
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UIPrefabs/GameLoad/UIPrivacy"), canvas.transform);
        });
        EngineHost.RegisterScene("MainScene", () =>
        {
            NewCanvas();
            new GameObject("GameStart").AddComponent<GameStart>();
        });
        EngineHost.LoadScene(AppService.GetPrivacyState() != PrivacyState.Agree ? "GameLoad" : "MainScene");
    }

    static GameObject NewCanvas()
    {
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        return canvas;
    }

    static int Quit()
    {
        EngineHost.SendQuit();
        Console.WriteLine("> quit (saved)");
        return 0;
    }
}
