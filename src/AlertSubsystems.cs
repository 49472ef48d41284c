using System.Collections.Generic;

// Stand-ins for game subsystems that the alerts window asks for alerts. Their logic is not part of
// this program: they hold what the window reads and add no alerts of their own.

public class AIMinorFactionData
{
    public static List<AIMinorFactionData> List = new List<AIMinorFactionData>();
    public AIMinorFactionType Type;

    public void CheckForAlertsToAdd(List<IncomingWaveInfo> List)
    {
    }
}

public class AIPlotData
{
    public static List<AIPlotData> List = new List<AIPlotData>();
    public AIPlotType Type;

    public void CheckForAlertsToAdd(List<IncomingWaveInfo> List)
    {
    }
}

public class HackingLogic
{
    public static HackingLogic Instance = new HackingLogic();

    public void CheckForAlertsToAdd(List<IncomingWaveInfo> List)
    {
    }

    /// <summary>
    /// The strength of one spawn of a superterminal hack.
    /// </summary>
    public FInt GetSuperterminalHackSpawnStrength(bool IsForPreview, bool IsNonSim)
    {
        return 600;
    }
}

public class SpecialForcesLogic
{
    public static SpecialForcesLogic Instance = new SpecialForcesLogic();

    public void CheckForAlertsToAdd(List<IncomingWaveInfo> List)
    {
    }
}

public class ThreatFleetLogic
{
    public static ThreatFleetLogic Instance = new ThreatFleetLogic();

    public void CheckForAlertsToAdd(List<IncomingWaveInfo> List)
    {
    }
}

public class StrategicReservesLogic
{
    public static StrategicReservesLogic Instance = new StrategicReservesLogic();

    public void CheckForAlertsToAdd(List<IncomingWaveInfo> List)
    {
    }
}

public class CounterChampionDirtyTricksLogic
{
    public static CounterChampionDirtyTricksLogic Instance = new CounterChampionDirtyTricksLogic();

    public void CheckForAlertsToAdd(List<IncomingWaveInfo> List)
    {
    }
}

public class SpecialLogic_CoreGameShenanigans
{
    public static SpecialLogic_CoreGameShenanigans Instance = new SpecialLogic_CoreGameShenanigans();

    public void CheckForAlertsToAdd(List<IncomingWaveInfo> List)
    {
    }
}
