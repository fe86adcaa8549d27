using System;
using UnityEngine;

/// <summary>
/// dotnet run --project example -- SCENE [WEAPON] &lt; commands.txt
/// Scenes: menu, intro, game, str_island (WEAPON: axe, bow or rod for str_island).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "menu";
        if (args.Length > 1) StrScene.Weapon = args[1];
        Driver.Start(scene, Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Driver.Run(line);
        }
        // As when the application quits, the prefs are written.
        PlayerPrefs.Save();
        return 0;
    }
}
