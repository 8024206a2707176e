using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's host as typed lines do, with a settings file of this test run's own.</summary>
static class Game
{
    static readonly string prefs = Path.Combine(Path.GetTempPath(), "cave-tests-" + Guid.NewGuid().ToString("N"), "prefs.txt");

    [ModuleInitializer]
    internal static void UseOwnSettings() => Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);

    /// <summary>Starts the game at the menu, as a first launch unless told otherwise.</summary>
    public static string Menu(bool firstLaunch = true)
    {
        if (firstLaunch && File.Exists(prefs)) File.Delete(prefs);
        Host.Start();
        return Host.Screen();
    }

    /// <summary>From a first launch to the level, past the cutscene; the player stands at the spawn.</summary>
    public static Player Level()
    {
        Menu();
        Do("hold Return", "wait 15");
        return Find<Player>("Player");
    }

    public static string Do(params string[] lines)
    {
        string screen = null;
        foreach (var line in lines) screen = Host.Do(line);
        return screen;
    }

    /// <summary>Holds a key for so many seconds and leaves it held, to look at the state while it is.</summary>
    public static void Holding(KeyCode key, float seconds)
    {
        Input.Hold(key, true);
        Do("wait " + seconds);
    }

    /// <summary>Roots from the spot ahead until there are 10, two flints behind, then the rope crafted.</summary>
    public static void CraftRope(Player player)
    {
        for (int i = 0; player.root < 10; i++) Do(i % 4 == 3 ? "wait 1" : "hold F");
        Do("mouse 360 0", "hold F", "hold F", "click Craft2");
    }

    public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static Vector3 Position(string name) => GameObject.Find(name).transform.position;

    public static object Field(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
}
