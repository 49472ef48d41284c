/*
 * Drives the journal through loaded saves: each test writes a save body of three fixed lines plus
 * its own Journal and Scenario lines, loads it into the shared Game.Instance, then checks what the
 * entries show. Unviewed entries become alerts drawn each frame, and clicking one opens it. Entry
 * text is assembled from language keys chosen by the loaded scenario results. Later entries of a
 * type get a repeat prefix, and entries can be serialized, removed by type and created anew. The
 * last test round-trips the state strings of legacy entries, scenario object entries and unit
 * strength results without loading a game.
 */
using System.Collections.Generic;
using System.Text;
using Xunit;
using Zenmevel.Universal;

public class JournalTests
{
    /// <summary>
    /// Starts a fresh game and loads a save whose body opens with game second 100, planet 0 named
    /// Home and player 0 named Ann, then the caller's lines; the expected texts below rely on these
    /// two names.
    /// </summary>
    private static void Load(params string[] Lines)
    {
        TestGame.Start();
        List<string> body = new List<string> { "GameSecond|100", "Planet|0|Home|0|", "Player|0|Player|Ann" };
        body.AddRange(Lines);
        Game.Instance.DoLoadGame(TestGame.WriteSave("journal", body.ToArray()));
    }

    /// <summary>
    /// Reads a key from the current language's journal strings, so expected texts follow the loaded
    /// wording instead of being written out here.
    /// </summary>
    private static string Journal(string Key)
    {
        return Language.CurrentJournalStrings.GetValue(Key);
    }

    /// <summary>
    /// Counts the items drawn last frame whose text starts as a new-journal alert; one is drawn for
    /// each unviewed entry.
    /// </summary>
    private static int CountNewJournalLines()
    {
        int count = 0;
        foreach (UnityEngine.DrawnItem item in UnityEngine.GUI.Drawn)
            if (item.Text.StartsWith("[New journal"))
                count++;
        return count;
    }

    [Fact]
    public void UnreadEntriesBecomeAlertsAndOpenWithBuiltText()
    {
        // Journal lines read type|second|planet|flag; the two entries with flag 1 raise alerts,
        // and the type 2 entry with flag 0 raises none.
        Load("Scenario|BrawlRoyale|50|60|1", "Journal|4|70|0|1", "Journal|0|80|0|1", "Journal|2|90|0|0");
        TestGame.Frames(2);
        Assert.Equal(2, CountNewJournalLines());

        // The type 4 entry's alert shows its short title; clicking it opens the long title and the
        // text with both names filled in, and takes it off the unviewed list.
        TestGame.ClickOn("Brawl at Home");
        TestGame.Frames(2);
        Assert.NotNull(TestGame.Find("Ann, the brawl begins at Home"));
        Assert.NotNull(TestGame.Find("Every faction fights at Home, Ann."));
        Assert.Null(TestGame.Find("Brawl at Home"));
        Assert.Equal(1, CountNewJournalLines());
        // Only the type 0 entry is left unviewed, which ties type 0 to this enum value.
        Assert.Equal(JournalEntryType.OffroadScenario_HumanRebelsAndNeinzulMournersVsZenithArchitectsAndDarkSpire_0_HeroArrived,
            InGameStatsWindow.Instance.JournalEntriesNotViewedYet[0].Type);
    }

    /// <summary>
    /// In the data, a scenario row ending in 1 expects PreviousWin infixes. Type 0 expects
    /// NoPreviousLoss for the architects when GraySpireArcade is unfinished (third field -1), but
    /// PreviousLoss when it ended lost. Type 2 with no scenarios expects every PreviousLoss, and a
    /// single HumanMinersVsHumanMarauders win turns both the miner and the marauder infix to
    /// PreviousWin.
    /// </summary>
    [Theory]
    [InlineData(0, "GraySpireArcade|0|-1|0", "_ResistanceInfix_PreviousLoss _MournersInfix_PreviousLoss _ArchitectsInfix_NoPreviousLoss _Suffix")]
    [InlineData(0, "HumanRebelsRoamingEnclaveRescue|0|5|1 MournersArcade|0|5|1 ZenithRefugeesVZenithArchitectsAndColonyShips|0|5|0",
        "_ResistanceInfix_PreviousWin _MournersInfix_PreviousWin _ArchitectsInfix_PreviousLoss")]
    [InlineData(0, "GraySpireArcade|0|5|0", "_ArchitectsInfix_PreviousLoss")]
    [InlineData(1, "HumanMinersVsHumanMarauders|0|5|1 HumanRebelsRoamingEnclaveRescue|0|5|1 " +
        "HumanMinersAndZenithRefugeesAndGraySpireVsHumanMaraudersAndNeinzulAstrids|0|50|1 " +
        "HumanRebelsAndNeinzulMournersVsZenithArchitectsAndDarkSpire|0|60|1", "_OnTheRoadToSpecialEndingSuffix")]
    [InlineData(1, "HumanMinersVsHumanMarauders|0|5|1 HumanRebelsRoamingEnclaveRescue|0|5|1 " +
        "HumanMinersAndZenithRefugeesAndGraySpireVsHumanMaraudersAndNeinzulAstrids|0|70|1 " +
        "HumanRebelsAndNeinzulMournersVsZenithArchitectsAndDarkSpire|0|60|1", "_NormalSuffix")]
    [InlineData(2, "", "_MinerInfix_PreviousLoss _RefugeeInfix_PreviousLoss _GrayInfix_PreviousLoss _MarauderInfix_PreviousLoss _AstridInfix_PreviousLoss _Suffix")]
    [InlineData(2, "HumanMinersVsHumanMarauders|0|5|1 ZenithRefugeesVsNeinzulAstridsVsDarkSpire|0|5|1 GraySpireArcade|0|5|1",
        "_MinerInfix_PreviousWin _RefugeeInfix_PreviousWin _GrayInfix_PreviousWin _MarauderInfix_PreviousWin _AstridInfix_PreviousWin")]
    [InlineData(3, "HumanMinersVsHumanMarauders|0|5|1 HumanRebelsRoamingEnclaveRescue|0|5|1 " +
        "HumanRebelsAndNeinzulMournersVsZenithArchitectsAndDarkSpire|0|50|1 " +
        "HumanMinersAndZenithRefugeesAndGraySpireVsHumanMaraudersAndNeinzulAstrids|0|60|1", "_OnTheRoadToSpecialEndingSuffix")]
    [InlineData(3, "HumanMinersVsHumanMarauders|0|5|1 HumanRebelsRoamingEnclaveRescue|0|5|1 " +
        "HumanRebelsAndNeinzulMournersVsZenithArchitectsAndDarkSpire|0|70|1 " +
        "HumanMinersAndZenithRefugeesAndGraySpireVsHumanMaraudersAndNeinzulAstrids|0|60|1", "_NormalSuffix")]
    [InlineData(4, "HumanMinersVsHumanMarauders|0|10|1 HumanMinersAndZenithRefugeesAndGraySpireVsHumanMaraudersAndNeinzulAstrids|5|-1|0 BrawlRoyale|20|-1|0", "_Infix_AlliedAdvantage _Suffix")]
    [InlineData(4, "HumanMinersVsHumanMarauders|0|30|1 BrawlRoyale|20|-1|0", "_Infix_EnemyAdvantage")]
    [InlineData(4, "HumanRebelsRoamingEnclaveRescue|0|10|1 ZenithRefugeesVsNeinzulAstridsVsDarkSpire|0|10|1 " +
        "HumanMinersAndZenithRefugeesAndGraySpireVsHumanMaraudersAndNeinzulAstrids|0|10|0 BrawlRoyale|20|-1|0", "_Infix_EnemyAdvantage")]
    [InlineData(5, "HumanMinersVsHumanMarauders|0|5|1 HumanRebelsRoamingEnclaveRescue|0|5|1 " +
        "HumanMinersAndZenithRefugeesAndGraySpireVsHumanMaraudersAndNeinzulAstrids|0|50|1 " +
        "HumanRebelsAndNeinzulMournersVsZenithArchitectsAndDarkSpire|0|60|1 BrawlRoyale|70|80|1", "_OnTheRoadToSpecialEndingSuffix")]
    [InlineData(5, "HumanMinersVsHumanMarauders|0|5|1 HumanRebelsRoamingEnclaveRescue|0|5|1 " +
        "HumanMinersAndZenithRefugeesAndGraySpireVsHumanMaraudersAndNeinzulAstrids|0|50|1 " +
        "HumanRebelsAndNeinzulMournersVsZenithArchitectsAndDarkSpire|0|90|1 BrawlRoyale|70|80|1", "_NormalSuffix")]
    public void ScenarioResultsChooseTheTextBranches(int Type, string Scenarios, string ExpectedKeys)
    {
        // The entry sits at second 100 on planet 0, later than every scenario time in the data.
        List<string> lines = new List<string> { "Journal|" + Type + "|100|0|1" };
        // RemoveEmptyEntries makes the empty list of the first type 2 row add no Scenario lines.
        foreach (string scenario in Scenarios.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
            lines.Add("Scenario|" + scenario);
        Load(lines.ToArray());

        // In the paired rows only one time changes. Type 1 gets the special-ending suffix when the
        // third scenario ends at 50, before the fourth's 60, and the normal one at 70. Type 3
        // swaps those two scenarios. Type 5 turns normal once a scenario ends at 90, after
        // BrawlRoyale's 80. Type 4 flips from allied to enemy advantage when the
        // HumanMinersVsHumanMarauders win ends at 30 instead of 10, after BrawlRoyale's start at
        // 20.
        string text = Game.Instance.JournalEntries[0].GetJournalText();
        // Keys are named from the enum, for example type 4 gives
        // Journal_OffroadScenario_BrawlRoyale_0_HeroArrived_Text, and _Prefix, an infix or a
        // suffix is appended.
        string prefix = "Journal_" + (JournalEntryType)Type + "_Text";
        Assert.StartsWith(Journal(prefix + "_Prefix").Replace("$planetName", "Home").Replace("$playerName", "Ann"), text);
        foreach (string key in ExpectedKeys.Split(' '))
            Assert.Contains(Journal(prefix + key), text);
        // No key name may be left over in the built text.
        Assert.DoesNotContain("Journal_", text);
    }

    [Fact]
    public void DuplicatePrefixOnlyOnLaterEntryOfTypeAndPlanetNamesFilled()
    {
        // Entries 1 and 2 name planets -1 and 7, which the save never defines, so their titles and
        // text get an empty planet name.
        Load("Journal|4|10|0|1", "Journal|0|20|-1|1", "Journal|0|30|7|1", "Journal|4|40|0|1");
        List<JournalEntry> entries = Game.Instance.JournalEntries;

        Assert.Equal("Brawl at Home", entries[0].GetJournalShortTitle());
        // The repeat prefix goes by type alone: entry 2 gets it though its planet differs from
        // entry 1's, while entry 0, the first of type 4, has none.
        Assert.Equal("Hero at ", entries[1].GetJournalShortTitle());
        Assert.Equal("(Repeat) Hero at ", entries[2].GetJournalShortTitle());
        Assert.Equal("(Repeat) Ann, the brawl begins at Home", entries[3].GetJournalLongTitle());
        Assert.StartsWith("(Repeat entry) Every faction fights at Home, Ann.", entries[3].GetJournalText());
        Assert.StartsWith("A hero has reached , Ann.", entries[1].GetJournalText());
        Assert.True(JournalEntry.CheckForExistenceOfJournalEntry(JournalEntryType.OffroadScenario_BrawlRoyale_0_HeroArrived));
        Assert.False(JournalEntry.CheckForExistenceOfJournalEntry(JournalEntryType.OffroadScenario_BrawlRoyale_1_EnemiesDestroyed));
    }

    [Fact]
    public void SerializeDeserializeAndRemoveByType()
    {
        // All four entries have flag 0, so none is unviewed; three are type 1, and the one at
        // second 7 is type 3.
        Load("Journal|1|5|0|0", "Journal|1|6|0|0", "Journal|3|7|0|0", "Journal|1|8|0|0");
        StringBuilder builder = new StringBuilder();
        Game.Instance.JournalEntries[2].SerializeToStringBuilder(builder);
        JournalEntry copy = JournalEntry.DeserializeFromString(builder.ToString());
        Assert.Equal(JournalEntryType.OffroadScenario_HumanMinersAndZenithRefugeesAndGraySpireVsHumanMaraudersAndNeinzulAstrids_1_EnemiesDestroyed, copy.Type);
        Assert.Equal(7, copy.GameSecondCreated);
        Assert.Equal(0, copy.SubjectPlanetNumber);
        // This two-field string gives null instead of an entry.
        Assert.Null(JournalEntry.DeserializeFromString("1|2"));

        // Type 1 is this enum value: removing it drops the entries at seconds 5, 6 and 8.
        JournalEntry.RemoveJournalEntriesOfType(JournalEntryType.OffroadScenario_HumanRebelsAndNeinzulMournersVsZenithArchitectsAndDarkSpire_1_EnemiesDestroyed);
        Assert.Single(Game.Instance.JournalEntries);
        Assert.Equal(7, Game.Instance.JournalEntries[0].GameSecondCreated);

        // A new entry takes the current game second and is queued as unviewed.
        JournalEntry added = JournalEntry.GenerateNewJournalEntry(JournalEntryType.OffroadScenario_BrawlRoyale_1_EnemiesDestroyed, 0);
        Assert.Equal(Game.Instance.GameSecond, added.GameSecondCreated);
        Assert.Contains(added, InGameStatsWindow.Instance.JournalEntriesNotViewedYet);
    }

    [Fact]
    public void StateStringsRoundTrip()
    {
        StringBuilder builder = new StringBuilder();
        // The text holds both a pipe and a newline, and the round trip must return it unchanged.
        new LegacyJournalEntry(LegacyJournalEntryType.General, "Old", "a|b\nc", 42).CreateStateString(builder);
        LegacyJournalEntry legacy = LegacyJournalEntry.ReadFromStateString(builder.ToString());
        Assert.Equal("a|b\nc", legacy.Text);
        Assert.Equal("Old", legacy.Title);
        Assert.Equal(42, legacy.GameSecondCreated);
        // This three-field string gives null instead of an entry.
        Assert.Null(LegacyJournalEntry.ReadFromStateString("0|t|x"));

        OffroadScenarioObjectEntry entry = OffroadScenarioObjectEntry.Create(9);
        entry.AccumulatedQuasiBuildPoints = 3;
        entry.AccumulatedQuasiBuildPointGoal = 4;
        entry.AddQuasiBuildingType(ForegroundObjectType.MiningGolem);
        entry.AddQuasiBuildingType(ForegroundObjectType.SpaceMine);
        ZenmevelSerializationBuffer buffer = new ZenmevelSerializationBuffer();
        entry.SerializeTo(buffer);
        OffroadScenarioObjectEntry read = OffroadScenarioObjectEntry.DeserializeFrom(new ZenmevelDeserializationBuffer(buffer.ToString()), 4);
        Assert.Equal(new[] { 9, 3, 4 }, new[] { read.FGObjectNumber, read.AccumulatedQuasiBuildPoints, read.AccumulatedQuasiBuildPointGoal });
        // The types must come back in the order they were added.
        Assert.Equal(entry.QuasiBuildingTypes, read.QuasiBuildingTypes);

        buffer = new ZenmevelSerializationBuffer();
        OffroadScenarioObjectEntry.Create(1).SerializeTo(buffer);
        // An entry with no types added reads back with none.
        Assert.False(OffroadScenarioObjectEntry.DeserializeFrom(new ZenmevelDeserializationBuffer(buffer.ToString()), 5).GetHasAnyQuasiBuildingType());
        Assert.Equal(new[] { ForegroundObjectType.RebelColony },
            OffroadScenarioObjectEntry.DeserializeFrom(new ZenmevelDeserializationBuffer("1,2,3,566"), 3).QuasiBuildingTypes);
        // A fourth field of 0 reads back as a null list, not an empty one.
        Assert.Null(OffroadScenarioObjectEntry.DeserializeFrom(new ZenmevelDeserializationBuffer("1,2,3,0"), 3).QuasiBuildingTypes);

        builder.Clear();
        new UnitRelativeStrengthResult(ForegroundObjectType.EnemyAttacker1, ForegroundObjectType.SpaceMine) { TimeTaken = 5, HealthPercentRemaining = 60, ShipsRemaining = 2 }.CreateStateString(builder);
        new UnitRelativeStrengthResult(ForegroundObjectType.MiningGolem, ForegroundObjectType.None).CreateStateString(builder);
        string[] lines = builder.ToString().Split('\n');
        // Two pieces mean the records are split by one newline, with none after the last.
        Assert.Equal(2, lines.Length);
        UnitRelativeStrengthResult first = UnitRelativeStrengthResult.CreateFromStateString(lines[0].TrimEnd('\r'));
        Assert.Equal(ForegroundObjectType.SpaceMine, first.DefendingType);
        Assert.Equal(new[] { 5, 60, 2 }, new[] { first.TimeTaken, first.HealthPercentRemaining, first.ShipsRemaining });
        Assert.Equal(ForegroundObjectType.MiningGolem, UnitRelativeStrengthResult.CreateFromStateString(lines[1]).AttackingType);
        // An empty string gives null.
        Assert.Null(UnitRelativeStrengthResult.CreateFromStateString(""));
    }
}
