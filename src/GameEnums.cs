/// <summary>
/// Game state enumerations numbered from zero in declared order. The MAX members of AIModType,
/// AIMinorFactionType and AIPlotType size arrays in GameOptions.
/// </summary>
public enum RunStatus
{
    None,
    TitleScreen,
    GameStart,
    Running,
    Paused,
    Simulation,
}

public enum InputMode
{
    Normal,
}

public enum ProfilingLevel
{
    None,
    Basic,
    Full,
}

public enum FogOfWarType
{
    None,
    Normal,
}

public enum PlayerType
{
    Inactive,
    Player,
    AI,
}

public enum MinorFactionStance
{
    EnemyToAll,
    AIAlly,
    PlayerAlly,
}

public enum GameCommandType
{
    AIBuyShip,
    GiveMetal,
}

public enum GetLocalPlayerCallType
{
    WhichPlayerIsThisProcessShowingTheUIFor,
}

public enum SoundType
{
    Interface,
}

public enum HackerType
{
    KnowledgeHacker,
    MAX,
}

public enum AIModType
{
    SmugglerFleet,
    MAX,
}

/// <summary>
/// Member names must match the ShipType text in the unit data file, because Enum.Parse matches them
/// by name.
/// </summary>
public enum ShipType
{
    Normal,
    Mine,
}

public enum AIEyeBehaviorType
{
    StandsDownWhenNotTriggered,
}

public enum AIMinorFactionType
{
    None,
    MAX,
}

public enum AIPlotType
{
    None,
    MAX,
}
