using System;
using System.Collections.Generic;
using System.IO;

public enum AIType
{
    Random,
    Embarassing,
    Basic,
    BasicPlus,
    Turtle,
    Technologist,
    Raid,
    MAX,
}

/// <summary>
/// An AI type (or a mix of two) as the lobby offers it. The single types, with their names and
/// descriptions, come from Data/AITypes.txt.
/// </summary>
public class AITypeData
{
    public string Name;
    public string Description;
    public List<AIType> AITypes;
    public bool IsRandom;
    public bool IsTechnologist;

    public static Dictionary<int, AITypeData> Dictionary = Load();
    public static List<AITypeData> WorkingList = new List<AITypeData>();

    /// <summary>
    /// A type made of the given types; two types make a mixed name.
    /// </summary>
    public AITypeData(List<AIType> AITypes)
    {
        this.AITypes = AITypes;
        List<string> names = new List<string>();
        List<string> descriptions = new List<string>();
        foreach (AIType type in AITypes)
        {
            AITypeData single;
            if (Dictionary != null && Dictionary.TryGetValue((int)type, out single))
            {
                names.Add(single.Name);
                descriptions.Add(single.Description);
                IsRandom |= single.IsRandom;
                IsTechnologist |= single.IsTechnologist;
            }
        }
        Name = string.Join(" / ", names);
        Description = string.Join("\n", descriptions);
    }

    /// <summary>
    /// Each line: AIType|Name|IsRandom|IsTechnologist|Description.
    /// </summary>
    private static Dictionary<int, AITypeData> Load()
    {
        Dictionary<int, AITypeData> result = new Dictionary<int, AITypeData>();
        foreach (string line in File.ReadAllLines(Configuration.DataDirectory + "AITypes.txt"))
        {
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            string[] f = line.Split('|');
            AIType type = (AIType)Enum.Parse(typeof(AIType), f[0]);
            AITypeData data = new AITypeData(new List<AIType> { type });
            data.Name = f[1];
            data.IsRandom = f[2] == "1";
            data.IsTechnologist = f[3] == "1";
            data.Description = f[4];
            result[(int)type] = data;
        }
        return result;
    }

    /// <summary>
    /// Fills WorkingList with the types the lobby offers, in AIType order, as the flags say.
    /// </summary>
    public static void FillWorkingList(bool IncludeRandom, bool IncludeEasy, bool IncludeNormal, bool IncludeHard,
        bool IncludeUnlisted, bool IncludeTechnologist, bool IncludeExpansionTypes, bool IsFirstAIPlayer)
    {
        WorkingList.Clear();
        for (int i = 0; i < (int)AIType.MAX; i++)
        {
            AITypeData data;
            if (!Dictionary.TryGetValue(i, out data))
                continue;
            if (data.IsRandom && !IncludeRandom)
                continue;
            if (data.IsTechnologist && !IncludeTechnologist)
                continue;
            WorkingList.Add(data);
        }
    }
}
