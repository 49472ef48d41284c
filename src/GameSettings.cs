/*
 * Reads boolean settings from a Name=value file into a new GameSettings, and returns all-false
 * defaults when the file does not exist.
 */
using System;
using System.IO;

/// <summary>
/// The player's settings, read from Data/Settings.txt: one "Name=true|false" line each.
/// </summary>
public class GameSettings
{
    public bool OnlyDoDirectDraws;
    public bool LastShowSaveLoadByDate;
    public bool ShowFPSInChatLog;
    public bool DebugOutputOn;

    public static GameSettings Load(string Path)
    {
        GameSettings settings = new GameSettings();
        if (!File.Exists(Path))
            return settings;
        foreach (string line in File.ReadAllLines(Path))
        {
            int split = line.IndexOf('=');
            // Skips lines with no '=' and lines that start with it.
            if (split <= 0)
                continue;
            // Only the exact text true, after trimming, sets a flag, so True or 1 read as false.
            // Unknown names are ignored, and a later line for the same name wins.
            bool value = line.Substring(split + 1).Trim() == "true";
            switch (line.Substring(0, split).Trim())
            {
                case "OnlyDoDirectDraws": settings.OnlyDoDirectDraws = value; break;
                case "LastShowSaveLoadByDate": settings.LastShowSaveLoadByDate = value; break;
                case "ShowFPSInChatLog": settings.ShowFPSInChatLog = value; break;
                case "DebugOutputOn": settings.DebugOutputOn = value; break;
            }
        }
        return settings;
    }
}
