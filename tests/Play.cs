/*
 * Test harness over the host's Driver: it gives each test its own prefs file, forwards command
 * lines and captures printed output. Tests call Start first, then any number of Run, Screen and
 * query calls.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts scenes through the host's Driver and feeds it the same command lines.</summary>
public static class Play
{
    /// <summary>
    /// Collects every Engine.Print line since the last Start or Screen call.
    /// </summary>
    public static readonly List<string> Out = new List<string>();

    public static void Start(string scene, string prefsName, int newgame = -1, bool keepPrefs = false)
    {
        string path = Path.Combine(Path.GetTempPath(), "island-tests", prefsName + ".txt");
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        // Deleting the file gives a fresh save; with keepPrefs the previous run's prefs are
        // loaded.
        if (!keepPrefs) File.Delete(path);
        Out.Clear();
        Engine.Print = Out.Add;
        Driver.Start(scene, path);
        // A negative newgame leaves the value loaded from the file untouched.
        if (newgame >= 0) PlayerPrefs.SetInt("newgame", newgame);
    }

    public static void Run(params string[] lines)
    {
        foreach (var l in lines) Driver.Run(l);
    }

    public static string Screen()
    {
        // Out is cleared first, so the result holds only this dump.
        Out.Clear();
        Driver.Screen();
        return string.Join("\n", Out);
    }

    public static GameObject Go(string name) { return GameObject.Find(name); }

    /// <summary>How many of the type the game inventory holds; 0 when it has no entry.</summary>
    public static int Amount(ResType t)
    {
        var item = InventoryController.Instance.playerItems.FirstOrDefault(i => i.resType == t);
        return item == null ? 0 : item.amount;
    }

    public static PlayerController Player { get { return GameManager.Instance.playerController; } }
}
