using System.Collections.Generic;

/// <summary>
/// A planet: who controls it, its links, the objects on it and the alert state the windows read.
/// </summary>
public class Planet
{
    public readonly int PlanetNumber;
    public string Name;
    public int ControllingPlayer = -1;
    public bool IsObstacle;
    public bool IsOffroad;
    public int PlayerHomePlanet = -1;
    public List<Planet> LinkedPlanets = new List<Planet>();
    public List<ForegroundObject> Objects = new List<ForegroundObject>();
    public ForegroundObject OrbitalCommandStation;

    /// <summary>
    /// 0: the human team has no warp detector here; 1: a warp detector; 2: an advanced one.
    /// </summary>
    public int HumanTeamWarpDetectorLevel;

    public PlanetUnitRollup[] TeamUnits = { new PlanetUnitRollup(), new PlanetUnitRollup() };
    public List<ForegroundObject> FgMiningGolems = new List<ForegroundObject>();
    public List<ForegroundObject> FgRebellingColonies = new List<ForegroundObject>();
    public List<ForegroundObject> FgTraders = new List<ForegroundObject>();
    public List<ForegroundObject> FgDevourers = new List<ForegroundObject>();
    public List<ForegroundObject> FgWarpGatesWave = new List<ForegroundObject>();
    public List<ForegroundObject> FgWarpGatesReinforce = new List<ForegroundObject>();
    public List<OtherObject> FgWormholes = new List<OtherObject>();
    public List<string> ClickablePresenceAlertLocaValues = new List<string>();
    public List<string> NonClickablePresenceAlertLocaValues = new List<string>();
    public List<HackerType> ActivePlayerHackingTypes = new List<HackerType>();
    public int[] HackingDebuffEndsAtGameSecond = new int[(int)HackerType.MAX];

    public int HumanCommandStationDeathRebuildStalledUntil;
    public int DecolonizingAtGameSecond;
    public int LastLocalPlayerCommandHitNonSim = -1;
    public bool IsAIAwareOfPlayerDeepStrike;
    public FInt HackingResponseSecondsToDoAfterProvocationEnds;
    public int SuperterminalTicksToDoAfterSuperterminalDies;
    public int LocalPlayerLastInstaKilledNonSim = -1;
    public ForegroundObjectType LocalPlayerLastInstaKilledByTypeNonSim;
    public int LocalPlayerLastAutoSpawnedNonSim = -1;
    public ForegroundObjectType LocalPlayerLastAutoSpawnTypeNonSim;
    public int LocalPlayerLastAutoSpawnHowFarOverThreshold;
    public int LastScoutedGameSecond;

    public Planet(int PlanetNumber, string Name)
    {
        this.PlanetNumber = PlanetNumber;
        this.Name = Name;
    }

    public bool GetIsHackingDebuffActive(HackerType Type)
    {
        return HackingDebuffEndsAtGameSecond[(int)Type] > Game.Instance.GameSecond;
    }

    public int GetSecondsLeftOnHackingDebuff(HackerType Type)
    {
        return HackingDebuffEndsAtGameSecond[(int)Type] - Game.Instance.GameSecond;
    }

    public bool DoesHumanTeamHaveWarpDetectorHere()
    {
        return HumanTeamWarpDetectorLevel >= 1;
    }

    public bool DoesHumanTeamHaveAdvancedWarpDetectorHere()
    {
        return HumanTeamWarpDetectorLevel >= 2;
    }

    /// <summary>
    /// The AI-owned ships on this planet, command stations left out.
    /// </summary>
    public int GetDangerousAIShipCount(bool IncludeStations)
    {
        int count = 0;
        foreach (ForegroundObject fg in Objects)
            if (fg.UnitData.Player != null && fg.UnitData.Player.Number >= 8 && (IncludeStations || fg != OrbitalCommandStation))
                count++;
        return count;
    }

    /// <summary>
    /// AI ships carried inside other ships; no unit type here carries ships.
    /// </summary>
    public int GetCountOfDangerousAIShipsInBarracksOrCarriers()
    {
        return 0;
    }
}

/// <summary>
/// Counts of units on a planet by what they mean to one team.
/// </summary>
public class PlanetUnitRollup
{
    public List<ForegroundObject> EnemyMarauders = new List<ForegroundObject>();
    public List<ForegroundObject> HumanAlliedScouts = new List<ForegroundObject>();
    public List<ForegroundObject> EnemyReinforcementMultipliers = new List<ForegroundObject>();
    public List<ForegroundObject> EnemyBlackHoleMachines = new List<ForegroundObject>();
}

/// <summary>
/// Per-planet alert hook of the local player: planet settings add no alerts in this program.
/// </summary>
public class PerPlanetSetting
{
    public void RenderToAlertsWindowList(List<IncomingWaveInfo> List, Planet Planet)
    {
    }
}
