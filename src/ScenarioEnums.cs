/// <summary>
/// Enumerations for offroad scenarios: which scenario is played, the splinter factions that take
/// part, and the journal entries the scenarios write, plus a single-value legacy journal type.
/// </summary>
public enum OffroadScenarioType
{
    HumanRebelsRoamingEnclaveRescue,
    MournersArcade,
    GraySpireArcade,
    ZenithRefugeesVZenithArchitectsAndColonyShips,
    HumanRebelsAndNeinzulMournersVsZenithArchitectsAndDarkSpire,
    HumanMinersVsHumanMarauders,
    HumanMinersAndZenithRefugeesAndGraySpireVsHumanMaraudersAndNeinzulAstrids,
    ZenithRefugeesVsNeinzulAstridsVsDarkSpire,
    BrawlRoyale,
}

public enum SplinterFactionType
{
    HumanMiner,
    HumanResistance,
    ZenithRefugee,
    NeinzulMourner,
    GraySpire,
    HumanMarauder,
    ZenithArchitect,
    NeinzulAstrid,
    DarkSpire,
}

/// <summary>
/// Journal entry types; the numbers are stored in save data and the names build the keys of the
/// journal strings.
/// </summary>
public enum JournalEntryType
{
    /// <summary>
    /// Each name reads OffroadScenario_, then an OffroadScenarioType member, then a step index and
    /// the event. Only three of the nine scenarios have entries.
    /// </summary>
    OffroadScenario_HumanRebelsAndNeinzulMournersVsZenithArchitectsAndDarkSpire_0_HeroArrived,
    OffroadScenario_HumanRebelsAndNeinzulMournersVsZenithArchitectsAndDarkSpire_1_EnemiesDestroyed,
    OffroadScenario_HumanMinersAndZenithRefugeesAndGraySpireVsHumanMaraudersAndNeinzulAstrids_0_HeroArrived,
    OffroadScenario_HumanMinersAndZenithRefugeesAndGraySpireVsHumanMaraudersAndNeinzulAstrids_1_EnemiesDestroyed,
    OffroadScenario_BrawlRoyale_0_HeroArrived,
    /// <summary>
    /// New entries belong at the end, because a member inserted earlier would shift the stored
    /// numbers of every member after it.
    /// </summary>
    OffroadScenario_BrawlRoyale_1_EnemiesDestroyed,
}

public enum LegacyJournalEntryType
{
    General,
}
