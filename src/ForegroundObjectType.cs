/// <summary>
/// Unit types. The numbers are stored in save data and index DatabaseContent's lists.
/// </summary>
public enum ForegroundObjectType
{
    None = 0,
    EnemyAttacker1 = 1,
    OrbitalCommandStationHome = 2,
    SpaceMine = 3,
    ResistanceFighter = 4,
    MiningGolem = 562,
    RebelColony = 566,
}
