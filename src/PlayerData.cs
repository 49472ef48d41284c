using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A player's state. Numbers 0 to 7 are human slots (0 is this machine's player) and 8 and 9 the
/// AI players.
/// </summary>
public partial class Player
{
    public static List<Color> AvailableColors = new List<Color>
    {
        new Color(0.2f, 0.5f, 1f, 1f), new Color(0.2f, 0.8f, 0.2f, 1f), new Color(1f, 0.85f, 0.1f, 1f), new Color(0.7f, 0.3f, 1f, 1f),
        new Color(0.1f, 0.9f, 0.9f, 1f), new Color(1f, 0.5f, 0f, 1f), new Color(1f, 0.4f, 0.7f, 1f), new Color(0.6f, 0.4f, 0.2f, 1f),
        new Color(0.9f, 0.1f, 0.1f, 1f), new Color(0.6f, 0f, 0f, 1f),
    };

    public readonly int Number;
    public PlayerType Type;
    public string Name;
    public Color Color;
    public int Metal;

    public AITypeData AITypeData;
    public FInt AIDifficulty = 7;
    public int HandicapInteger = 100;
    public bool HideAITypeOnGalaxyStats;
    public bool HideAIDifficultyOnGalaxyStats;
    public bool HideHandicapOnGalaxyStats;
    public int AIProgressionLevelEffective;
    public List<Buy> AIBuyCategoriesBase = new List<Buy>();

    public int ExperienceLevel;
    public int ModuleUnlockPointsEarned;
    public int ModuleUnlockPointsSpent;
    public List<ForegroundObject> HumanHeroShips = new List<ForegroundObject>();
    public Dictionary<int, PerPlanetSetting> PerPlanetSettings = new Dictionary<int, PerPlanetSetting>();

    public List<Planet> CheckForRoamingEnclaveSpawn_PossibleSpawnPlanets = new List<Planet>();
    public int RoamingEnclaveCounter;
    public int LastMiningGolemGameSecond;
    public int LastRebelColonyGameSecond;

    public bool HasHadResourceEvent;
    public List<ForegroundObject> Repairers = new List<ForegroundObject>();
    public List<ForegroundObject> SelfBuilders = new List<ForegroundObject>();
    public List<ForegroundObject> HumanBuildQueues = new List<ForegroundObject>();
    public int LastConstructionEventGameSecond;
    public FInt LastActualMetalOutPerEvent;
    public FInt CurrentActualMetalOutPerEvent;

    public Player(int Number)
    {
        this.Number = Number;
        this.Color = AvailableColors[Number % AvailableColors.Count];
        for (int i = 0; i < 58; i++)
            AIBuyCategoriesBase.Add(new Buy());
        // The AI's buy categories are empty but for the two the spawns read: 56 marauders, 57 resistance.
        AIBuyCategoriesBase[56].SubTypes.Add(ForegroundObjectType.EnemyAttacker1);
        AIBuyCategoriesBase[57].SubTypes.Add(ForegroundObjectType.ResistanceFighter);
        if (Number >= 8)
        {
            Type = PlayerType.AI;
            AITypeData = AITypeData.Dictionary[(int)AIType.BasicPlus];
            Name = ComputeAIPlayerName(false, false);
        }
        else
        {
            Type = Number == 0 ? PlayerType.Player : PlayerType.Inactive;
            Name = "Player " + (Number + 1);
        }
    }

    /// <summary>
    /// Players 0 to 7 are one team and 8 and up the other; -1 (no player) is on neither.
    /// </summary>
    public static bool AreSameTeam(int PlayerNumberA, int PlayerNumberB)
    {
        if (PlayerNumberA < 0 || PlayerNumberB < 0)
            return false;
        return (PlayerNumberA < 8) == (PlayerNumberB < 8);
    }

    /// <summary>
    /// An AI player's name from its type, difficulty and handicap, for example "Basic Plus 7" or
    /// "Basic Plus 7 (90%)".
    /// </summary>
    public string ComputeAIPlayerName(bool HideType, bool HideDifficulty)
    {
        string name = HideType ? Language.Current.GetValue("AIPlayer") : AITypeData.Name;
        if (!HideDifficulty)
            name += " " + AIDifficulty.ToDoubleNonSim().ToString("0.#");
        if (HandicapInteger != 100)
            name += " (" + HandicapInteger + "%)";
        return name;
    }

    /// <summary>
    /// Only active human players can be given resources or ships.
    /// </summary>
    public bool GetMayBeGivenResourcesOrShips()
    {
        return Type == PlayerType.Player;
    }

    public int GetAvailableModuleUnlockPoints()
    {
        return ModuleUnlockPointsEarned - ModuleUnlockPointsSpent;
    }

    /// <summary>
    /// The base strength of one hacking response pulse against this player's hacking.
    /// </summary>
    public FInt GetHackingResponsePulseBaseStrength_NonSuperterminal(bool IsForSuperterminal, bool IsNonSim)
    {
        return AIProgressionLevelEffective + 100;
    }

    /// <summary>
    /// Re-reads the AI type's settings; at game over this reveals hidden types.
    /// </summary>
    public void InitializeAIType(bool IsNewGame)
    {
        HideAITypeOnGalaxyStats = false;
        HideAIDifficultyOnGalaxyStats = false;
        HideHandicapOnGalaxyStats = false;
    }

    /// <summary>
    /// Per-player alert hook: the player's own subsystems add no alerts in this program.
    /// </summary>
    public void CheckForAlertsToAdd(List<IncomingWaveInfo> List)
    {
    }
}
