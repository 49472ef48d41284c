using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Paths and fixed lists shared by the whole game.
/// </summary>
public static class Configuration
{
    /// <summary>
    /// The folder that holds the Save folder and the logs, ending in a slash.
    /// </summary>
    public static string CurrentDirectory = Directory.GetCurrentDirectory() + "/";

    /// <summary>
    /// The folder of the data files that ship with the game, ending in a slash.
    /// </summary>
    public static string DataDirectory = AppContext.BaseDirectory + "Data/";

    public static Random NonSimRandom = new Random();

    public static readonly List<FInt> ValidPlayerAIDifficulties = new List<FInt> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };

    public static readonly List<int> ValidPlayerHandicaps = new List<int> { 100, 90, 80, 70, 60, 50 };

    public static void AppendTextToFile(string Path, string Text, int RetryCount)
    {
        File.AppendAllText(Path, Text);
    }
}
