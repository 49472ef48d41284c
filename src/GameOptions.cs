/// <summary>
/// The options of one game, chosen in the lobby.
/// </summary>
public class GameOptions
{
    public int GameOverSecond = -1;
    public FogOfWarType FowType = FogOfWarType.Normal;
    public CampaignOptions Campaign = new CampaignOptions();
    public bool[] EnabledExpansions = new bool[ExpansionIndex.MAX];
    public int[] AIMinorFactions = new int[(int)AIMinorFactionType.MAX];
    public int[] FirstAIPlayerPlots = new int[(int)AIPlotType.MAX];
    public int[] SecondAIPlayerPlots = new int[(int)AIPlotType.MAX];
    public bool[] AIMods = new bool[(int)AIModType.MAX];
}

public class CampaignOptions
{
    /// <summary>
    /// How many game seconds a trial game may run.
    /// </summary>
    public int MaxTrialTime = 7200;
    public bool IsDefender;
    public int MaxGameSecond;
}

/// <summary>
/// Indexes into GameOptions.EnabledExpansions.
/// </summary>
public static class ExpansionIndex
{
    public static readonly int Option_IDSplittingAndStealing = 2;
    public const int MAX = 3;
}
