using System.Collections.Generic;

/// <summary>
/// The results of the offroad scenarios played in this game, as the save records them.
/// </summary>
public class OffroadScenarioLogic
{
    public static OffroadScenarioLogic Instance = new OffroadScenarioLogic();

    private class ScenarioResult
    {
        public OffroadScenarioType Type;
        public int GameSecondStarted;
        public int GameSecondConcluded;
        public bool WasSuccessful;
    }

    private readonly List<ScenarioResult> results = new List<ScenarioResult>();

    public void ClearScenarioResults()
    {
        results.Clear();
    }

    public void AddScenarioResult(OffroadScenarioType Type, int GameSecondStarted, int GameSecondConcluded, bool WasSuccessful)
    {
        ScenarioResult result = new ScenarioResult();
        result.Type = Type;
        result.GameSecondStarted = GameSecondStarted;
        result.GameSecondConcluded = GameSecondConcluded;
        result.WasSuccessful = WasSuccessful;
        results.Add(result);
    }

    public int GetNumberOfScenariosOfTypeCompletedSuccessfully(OffroadScenarioType Type)
    {
        return GetNumberOfScenariosOfTypeCompletedSuccessfully(Type, int.MaxValue);
    }

    /// <summary>
    /// Only scenarios concluded by the given game second count. A record concluded at -1 has not
    /// concluded yet.
    /// </summary>
    public int GetNumberOfScenariosOfTypeCompletedSuccessfully(OffroadScenarioType Type, int ConcludedByGameSecond)
    {
        int count = 0;
        foreach (ScenarioResult result in results)
            if (result.Type == Type && result.WasSuccessful && result.GameSecondConcluded <= ConcludedByGameSecond)
                count++;
        return count;
    }

    public int GetNumberOfScenariosOfTypeCompletedUnsuccessfully(OffroadScenarioType Type)
    {
        int count = 0;
        foreach (ScenarioResult result in results)
            if (result.Type == Type && !result.WasSuccessful && result.GameSecondConcluded >= 0)
                count++;
        return count;
    }

    /// <summary>
    /// When the last scenario of the type concluded, or -1 when none has.
    /// </summary>
    public int GetGameSecondOfConclusionOfScenarioType(OffroadScenarioType Type)
    {
        return GetLatestGameSecond(Type, true);
    }

    /// <summary>
    /// When the last scenario of the type started, or -1 when none has.
    /// </summary>
    public int GetGameSecondOfStartingOfScenarioType(OffroadScenarioType Type)
    {
        return GetLatestGameSecond(Type, false);
    }

    private int GetLatestGameSecond(OffroadScenarioType Type, bool OfConclusion)
    {
        int second = -1;
        foreach (ScenarioResult result in results)
        {
            int resultSecond = OfConclusion ? result.GameSecondConcluded : result.GameSecondStarted;
            if (result.Type == Type && resultSecond > second)
                second = resultSecond;
        }
        return second;
    }

    /// <summary>
    /// Each scenario concluded before the given second adds one to each faction on its winning
    /// side: the side before "Vs" in its type's name when it succeeded, the other side when not.
    /// </summary>
    public int GetSplinterFactionStrengthModifierFromPreviousScenarioConclusions(SplinterFactionType Faction, int BeforeGameSecond)
    {
        int modifier = 0;
        foreach (ScenarioResult result in results)
        {
            if (result.GameSecondConcluded < 0 || result.GameSecondConcluded >= BeforeGameSecond)
                continue;
            string name = result.Type.ToString();
            int vs = name.IndexOf("Vs");
            if (vs < 0)
                continue;
            string winningSide = result.WasSuccessful ? name.Substring(0, vs) : name.Substring(vs + 2);
            if (winningSide.Contains(GetNameInScenarioTypes(Faction)))
                modifier++;
        }
        return modifier;
    }

    /// <summary>
    /// How the faction is written in scenario type names, for example HumanMiner as "HumanMiners".
    /// </summary>
    private static string GetNameInScenarioTypes(SplinterFactionType Faction)
    {
        switch (Faction)
        {
            case SplinterFactionType.HumanResistance: return "HumanRebels";
            case SplinterFactionType.GraySpire: return "GraySpire";
            case SplinterFactionType.DarkSpire: return "DarkSpire";
            default: return Faction + "s";
        }
    }

    /// <summary>
    /// Stand-in alert hook: the scenarios' own alerts are not part of this program.
    /// </summary>
    public void CheckForAlertsToAdd(List<IncomingWaveInfo> List)
    {
    }
}
