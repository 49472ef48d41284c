using System.Collections.Generic;
using System.IO;

/// <summary>
/// A table of display strings read from a data file of "Key=Value" lines; "\n" in a value is a
/// line break. A missing key gives the key itself, so a gap shows on screen.
/// </summary>
public class Language
{
    public static Language Current;
    public static Language CurrentJournalStrings;

    public static string Warn_Massive1, Warn_Massive2, Warn_Swallow1, Warn_Swallow2, Warn_Home, Warn_CmdLost, Warn_CmdAttack,
        Warn_Marauders, Warn_MiningGolem1, Warn_MiningGolem2, Warn_RebelColony1, Warn_RebelColony2, Warn_RebelColonyHealth2,
        Warn_Traders, Warn_Devourer, Warn_Deepstrike, Warn_Mines, Warn_Insta, son, Warn_AutospawnAlert, Warn_EnemyShips,
        Warn_ReinforceBonus, Warn_EnemyWarpGatesWave, Warn_EnemyWarpGatesReinforcement, Warn_EnemyWarpGatesEnd, Warn_Blackhole, FPS;

    private readonly Dictionary<string, string> values = new Dictionary<string, string>();

    public Language(string Path)
    {
        foreach (string line in File.ReadAllLines(Path))
        {
            int split = line.IndexOf('=');
            if (split <= 0 || line.StartsWith("#"))
                continue;
            values[line.Substring(0, split)] = line.Substring(split + 1).Replace("\\n", "\n");
        }
    }

    public string GetValue(string Key)
    {
        string value;
        return values.TryGetValue(Key, out value) ? value : Key;
    }

    /// <summary>
    /// Loads the language and journal strings from the data folder and fills the static strings.
    /// </summary>
    public static void LoadCurrent()
    {
        Current = new Language(Configuration.DataDirectory + "Language.txt");
        CurrentJournalStrings = new Language(Configuration.DataDirectory + "JournalStrings.txt");
        foreach (System.Reflection.FieldInfo field in typeof(Language).GetFields())
            if (field.IsStatic && field.FieldType == typeof(string))
                field.SetValue(null, Current.GetValue(field.Name));
    }
}
