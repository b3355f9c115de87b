using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BrivaRix.NorteFen.View;
using HiStudioGames.App;
using HiStudioGames.IAP;
using HiStudioGames.Notification;
using HiStudioGames.Utils;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared test support: a fresh data folder, a reset engine and static state, the game booted as the player boots it.
/// </summary>
static class Support
{
    /// <summary>A new empty data folder (BRIVARIX_DATA), then Reset.</summary>
    public static void Fresh()
    {
        string dir = Path.Combine(Path.GetTempPath(), "brivarix-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("BRIVARIX_DATA", dir);
        Reset();
    }

    /// <summary>Resets the engine (PlayerPrefs read again from the data folder) and the static singletons and SDK state.</summary>
    public static void Reset()
    {
        EngineHost.Reset();
        foreach (Type type in new[] { typeof(Singleton<LevelShowController>), typeof(Singleton<GuideController>), typeof(Singleton<GameViewController>),
            typeof(BrivaRix.CallaVik.WordBound.Singleton<BrivaRix.CallaVik.WordBound.PlayControllerSDK>), typeof(DataStorage), typeof(IAPService), typeof(LocalNotifyServices), typeof(Unity.Notifications.iOS.iOSNotificationCenter) })
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.IsLiteral || f.FieldType.IsValueType) continue;
                if (!f.IsInitOnly) f.SetValue(null, null);
                else (f.GetValue(null) as IList)?.Clear();
            }
        }
    }

    /// <summary>Boots as the player does: the privacy popup until agreed, else the main scene (agreed first when asked).</summary>
    public static void Boot(bool agreed = true)
    {
        if (agreed) AppService.SetPrivacyState(PrivacyState.Agree);
        Program.Start();
        Run(1f);
    }

    /// <summary>Quits (saving), resets and boots again on the same data folder.</summary>
    public static void Restart()
    {
        EngineHost.SendQuit();
        Reset();
        Boot(false);
    }

    /// <summary>Overrides one remote parameter until the next Reset.</summary>
    public static void Param(string key, string value)
    {
        DataStorage.GetString(AppService.CATEG_APPPARAMS, key, null);
        var values = (Dictionary<string, string>)typeof(DataStorage).GetField("appParams", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        values[key] = value;
    }

    public static void Run(float seconds) => EngineHost.RunFor(seconds);

    /// <summary>Clicks the button whose path ends with the suffix, then runs half a second.</summary>
    public static bool Click(string pathSuffix)
    {
        bool clicked = EngineHost.Click(pathSuffix);
        Run(0.5f);
        return clicked;
    }

    /// <summary>The screen as the player's "screen" command prints it.</summary>
    public static string Screen() => string.Join("\n", EngineHost.Describe());

    /// <summary>The text shown at the path ending with the suffix, or null.</summary>
    public static string Text(string pathSuffix) =>
        EngineHost.Describe().Select(l => l.Split(new[] { ": " }, 2, StringSplitOptions.None)).Where(p => p[0].EndsWith(pathSuffix)).Select(p => p[1]).LastOrDefault();
}
