/*
 * Holds one journal entry as its type, creation game second and an optional planet index, and
 * turns it into localized text and titles on demand. Each getter looks up keys built from
 * "Journal_" plus the type name and caches the result in the instance. For several scenario types,
 * the body is stitched together in a shared static buffer from fragments chosen by which earlier
 * scenarios were won or lost. A prefix is added when an earlier entry of the same type exists,
 * then "$planetName" and "$playerName" are filled in. Static helpers create, find and remove
 * entries in the game's journal list, and a pipe-delimited form saves and restores the three
 * fields.
 */
using System;
using System.Text;
using UnityEngine;
using Artificial;
using Zenmevel.Universal;

public class JournalEntry {
	public readonly JournalEntryType Type;

	public readonly int GameSecondCreated;

	/// <summary>
	/// Any value outside the game's planet list, including -1, makes $planetName resolve to an
	/// empty string.
	/// </summary>
	public readonly int SubjectPlanetNumber;
	//This is -1 if there is no Subject Planet for this entry

	private string savedString_Text = null;
	/// <summary>
	/// Each cache stays null until its getter first runs; after that the stored string is returned
	/// as is. Later changes to scenario results, language or planet names do not alter it.
	/// </summary>
	private string savedString_ShortTitle = null;
	private string savedString_LongTitle = null;

	public JournalEntry( JournalEntryType Type, int GameSecondCreated, int SubjectPlanetNumber ) {
		this.Type = Type;
		this.GameSecondCreated = GameSecondCreated;
		this.SubjectPlanetNumber = SubjectPlanetNumber;
	}

	public string GetJournalText() {
		// Only null triggers a rebuild, so a built string is kept even if it is empty.
		if ( savedString_Text == null ) {
			// Fragment keys extend this prefix, e.g.
			// "Journal_OffroadScenario_BrawlRoyale_0_HeroArrived_Text_Prefix".
			string TextLocaPrefix = "Journal_" + this.Type.ToString() + "_Text";

			switch ( Type ) {
				case JournalEntryType.OffroadScenario_HumanRebelsAndNeinzulMournersVsZenithArchitectsAndDarkSpire_0_HeroArrived:
					// The buffer is static and shared by every entry. It is cleared before use in
					// case something was left in it, and again after its contents are copied out.
					tempJournalBuildingBuffer.Clear();

					tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_Prefix" ) );
					tempJournalBuildingBuffer.Add( "\n\n" );
					// Each infix depends on whether that earlier scenario was won at least once.
					if ( OffroadScenarioLogic.Instance.GetNumberOfScenariosOfTypeCompletedSuccessfully( OffroadScenarioType.HumanRebelsRoamingEnclaveRescue ) > 0 )
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_ResistanceInfix_PreviousWin" ) );
					else
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_ResistanceInfix_PreviousLoss" ) );
					tempJournalBuildingBuffer.Add( "\n\n" );
					if ( OffroadScenarioLogic.Instance.GetNumberOfScenariosOfTypeCompletedSuccessfully( OffroadScenarioType.MournersArcade ) > 0 )
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_MournersInfix_PreviousWin" ) );
					else
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_MournersInfix_PreviousLoss" ) );
					tempJournalBuildingBuffer.Add( "\n\n" );
					// Unlike the two choices above, this one counts failures: losing either of
					// these two scenarios at least once selects the PreviousLoss text.
					if ( OffroadScenarioLogic.Instance.GetNumberOfScenariosOfTypeCompletedUnsuccessfully( OffroadScenarioType.GraySpireArcade ) > 0 ||
						 OffroadScenarioLogic.Instance.GetNumberOfScenariosOfTypeCompletedUnsuccessfully( OffroadScenarioType.ZenithRefugeesVZenithArchitectsAndColonyShips ) > 0 )
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_ArchitectsInfix_PreviousLoss" ) );
					else
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_ArchitectsInfix_NoPreviousLoss" ) );

					tempJournalBuildingBuffer.Add( "\n\n" );
					tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_Suffix" ) );

					savedString_Text = tempJournalBuildingBuffer.ToString();
					tempJournalBuildingBuffer.Clear();
					break;
				case JournalEntryType.OffroadScenario_HumanRebelsAndNeinzulMournersVsZenithArchitectsAndDarkSpire_1_EnemiesDestroyed:
					tempJournalBuildingBuffer.Clear();

					tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_Prefix" ) );

					// This scenario's conclusion second is passed as the extra argument to the
					// count for the other four-faction scenario below, so that count also depends
					// on when this scenario concluded.
					int RelevantScenarioGameSecond = OffroadScenarioLogic.Instance.GetGameSecondOfConclusionOfScenarioType( OffroadScenarioType.HumanRebelsAndNeinzulMournersVsZenithArchitectsAndDarkSpire );
					//We want to add the contextual details about the connecting storylines
					tempJournalBuildingBuffer.Add( "\n\n" );
					// The special-ending suffix needs all three earlier scenarios won at least
					// once; any zero count gives the normal suffix.
					if ( OffroadScenarioLogic.Instance.GetNumberOfScenariosOfTypeCompletedSuccessfully( OffroadScenarioType.HumanMinersVsHumanMarauders ) > 0 && 
						OffroadScenarioLogic.Instance.GetNumberOfScenariosOfTypeCompletedSuccessfully( OffroadScenarioType.HumanRebelsRoamingEnclaveRescue ) > 0 &&
						OffroadScenarioLogic.Instance.GetNumberOfScenariosOfTypeCompletedSuccessfully( OffroadScenarioType.HumanMinersAndZenithRefugeesAndGraySpireVsHumanMaraudersAndNeinzulAstrids,
						RelevantScenarioGameSecond ) > 0 )
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_OnTheRoadToSpecialEndingSuffix" ) );
					else
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_NormalSuffix" ) );

					savedString_Text = tempJournalBuildingBuffer.ToString();
					tempJournalBuildingBuffer.Clear();
					break;
				case JournalEntryType.OffroadScenario_HumanMinersAndZenithRefugeesAndGraySpireVsHumanMaraudersAndNeinzulAstrids_0_HeroArrived:
					tempJournalBuildingBuffer.Clear();

					tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_Prefix" ) );
					tempJournalBuildingBuffer.Add( "\n\n" );
					if ( OffroadScenarioLogic.Instance.GetNumberOfScenariosOfTypeCompletedSuccessfully( OffroadScenarioType.HumanMinersVsHumanMarauders ) > 0 )
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_MinerInfix_PreviousWin" ) );
					else
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_MinerInfix_PreviousLoss" ) );
					tempJournalBuildingBuffer.Add( "\n\n" );
					if ( OffroadScenarioLogic.Instance.GetNumberOfScenariosOfTypeCompletedSuccessfully( OffroadScenarioType.ZenithRefugeesVsNeinzulAstridsVsDarkSpire ) > 0 )
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_RefugeeInfix_PreviousWin" ) );
					else
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_RefugeeInfix_PreviousLoss" ) );
					tempJournalBuildingBuffer.Add( "\n\n" );
					if ( OffroadScenarioLogic.Instance.GetNumberOfScenariosOfTypeCompletedSuccessfully( OffroadScenarioType.GraySpireArcade ) > 0 )
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_GrayInfix_PreviousWin" ) );
					else
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_GrayInfix_PreviousLoss" ) );

					tempJournalBuildingBuffer.Add( "\n\n" );
					// These two infixes reuse the counts checked for the miner and refugee
					// infixes. So the marauder text always matches the miner outcome, and the
					// astrid text always matches the refugee outcome.
					if ( OffroadScenarioLogic.Instance.GetNumberOfScenariosOfTypeCompletedSuccessfully( OffroadScenarioType.HumanMinersVsHumanMarauders ) > 0 )
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_MarauderInfix_PreviousWin" ) );
					else
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_MarauderInfix_PreviousLoss" ) );
					tempJournalBuildingBuffer.Add( "\n\n" );
					if ( OffroadScenarioLogic.Instance.GetNumberOfScenariosOfTypeCompletedSuccessfully( OffroadScenarioType.ZenithRefugeesVsNeinzulAstridsVsDarkSpire ) > 0 )
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_AstridInfix_PreviousWin" ) );
					else
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_AstridInfix_PreviousLoss" ) );
					tempJournalBuildingBuffer.Add( "\n\n" );
					tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_Suffix" ) );
					
					savedString_Text = tempJournalBuildingBuffer.ToString();
					tempJournalBuildingBuffer.Clear();
					break;
				case JournalEntryType.OffroadScenario_HumanMinersAndZenithRefugeesAndGraySpireVsHumanMaraudersAndNeinzulAstrids_1_EnemiesDestroyed:
					tempJournalBuildingBuffer.Clear();

					tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_Prefix" ) );

					// The variable declared in an earlier case is in scope for the whole switch;
					// it is reassigned here before use.
					RelevantScenarioGameSecond = OffroadScenarioLogic.Instance.GetGameSecondOfConclusionOfScenarioType( OffroadScenarioType.HumanMinersAndZenithRefugeesAndGraySpireVsHumanMaraudersAndNeinzulAstrids );
					//We want to add the contextual details about the connecting storylines
					tempJournalBuildingBuffer.Add( "\n\n" );
					if ( OffroadScenarioLogic.Instance.GetNumberOfScenariosOfTypeCompletedSuccessfully( OffroadScenarioType.HumanMinersVsHumanMarauders ) > 0 &&
						OffroadScenarioLogic.Instance.GetNumberOfScenariosOfTypeCompletedSuccessfully( OffroadScenarioType.HumanRebelsRoamingEnclaveRescue ) > 0 &&
						OffroadScenarioLogic.Instance.GetNumberOfScenariosOfTypeCompletedSuccessfully( OffroadScenarioType.HumanRebelsAndNeinzulMournersVsZenithArchitectsAndDarkSpire,
						RelevantScenarioGameSecond ) > 0 )
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_OnTheRoadToSpecialEndingSuffix" ) );
					else
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_NormalSuffix" ) );

					savedString_Text = tempJournalBuildingBuffer.ToString();
					tempJournalBuildingBuffer.Clear();
					break;
				case JournalEntryType.OffroadScenario_BrawlRoyale_0_HeroArrived:
					tempJournalBuildingBuffer.Clear();

					tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_Prefix" ) );
					
					// Every faction modifier below is read with the scenario's starting second.
					int StartingGameSecond = OffroadScenarioLogic.Instance.GetGameSecondOfStartingOfScenarioType( OffroadScenarioType.BrawlRoyale );
					//Alright, now we check the different high-level factions and see if they had an increase in how powerful they are from ending up winning a scenario
					int FactionModifier = 0;
					FactionModifier += OffroadScenarioLogic.Instance.GetSplinterFactionStrengthModifierFromPreviousScenarioConclusions( SplinterFactionType.HumanMiner, StartingGameSecond );
					FactionModifier += OffroadScenarioLogic.Instance.GetSplinterFactionStrengthModifierFromPreviousScenarioConclusions( SplinterFactionType.HumanResistance, StartingGameSecond );
					FactionModifier += OffroadScenarioLogic.Instance.GetSplinterFactionStrengthModifierFromPreviousScenarioConclusions( SplinterFactionType.ZenithRefugee, StartingGameSecond );
					FactionModifier += OffroadScenarioLogic.Instance.GetSplinterFactionStrengthModifierFromPreviousScenarioConclusions( SplinterFactionType.NeinzulMourner, StartingGameSecond );
					FactionModifier += OffroadScenarioLogic.Instance.GetSplinterFactionStrengthModifierFromPreviousScenarioConclusions( SplinterFactionType.GraySpire, StartingGameSecond );
					FactionModifier -= OffroadScenarioLogic.Instance.GetSplinterFactionStrengthModifierFromPreviousScenarioConclusions( SplinterFactionType.HumanMarauder, StartingGameSecond );
					FactionModifier -= OffroadScenarioLogic.Instance.GetSplinterFactionStrengthModifierFromPreviousScenarioConclusions( SplinterFactionType.ZenithArchitect, StartingGameSecond );
					FactionModifier -= OffroadScenarioLogic.Instance.GetSplinterFactionStrengthModifierFromPreviousScenarioConclusions( SplinterFactionType.NeinzulAstrid, StartingGameSecond );
					FactionModifier -= OffroadScenarioLogic.Instance.GetSplinterFactionStrengthModifierFromPreviousScenarioConclusions( SplinterFactionType.DarkSpire, StartingGameSecond );
					tempJournalBuildingBuffer.Add( "\n\n" );
					if ( FactionModifier > 0 )
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_Infix_AlliedAdvantage" ) );
					else
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_Infix_EnemyAdvantage" ) );
					tempJournalBuildingBuffer.Add( "\n\n" );
					tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_Suffix" ) );

					savedString_Text = tempJournalBuildingBuffer.ToString();
					tempJournalBuildingBuffer.Clear();
					break;
				case JournalEntryType.OffroadScenario_BrawlRoyale_1_EnemiesDestroyed:
					tempJournalBuildingBuffer.Clear();

					tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_Prefix" ) );

					RelevantScenarioGameSecond = OffroadScenarioLogic.Instance.GetGameSecondOfConclusionOfScenarioType( OffroadScenarioType.BrawlRoyale );
					//We want to add the contextual details about the connecting storylines
					tempJournalBuildingBuffer.Add( "\n\n" );
					// Here all four earlier scenarios must have been won, the last two counted
					// with this scenario's conclusion second.
					if ( OffroadScenarioLogic.Instance.GetNumberOfScenariosOfTypeCompletedSuccessfully( OffroadScenarioType.HumanMinersVsHumanMarauders ) > 0 &&
						OffroadScenarioLogic.Instance.GetNumberOfScenariosOfTypeCompletedSuccessfully( OffroadScenarioType.HumanRebelsRoamingEnclaveRescue ) > 0 &&
						OffroadScenarioLogic.Instance.GetNumberOfScenariosOfTypeCompletedSuccessfully( OffroadScenarioType.HumanRebelsAndNeinzulMournersVsZenithArchitectsAndDarkSpire,
						RelevantScenarioGameSecond ) > 0 &&
						OffroadScenarioLogic.Instance.GetNumberOfScenariosOfTypeCompletedSuccessfully( OffroadScenarioType.HumanMinersAndZenithRefugeesAndGraySpireVsHumanMaraudersAndNeinzulAstrids,
						RelevantScenarioGameSecond ) > 0 )
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_OnTheRoadToSpecialEndingSuffix" ) );
					else
						tempJournalBuildingBuffer.Add( Language.CurrentJournalStrings.GetValue( TextLocaPrefix + "_NormalSuffix" ) );

					savedString_Text = tempJournalBuildingBuffer.ToString();
					tempJournalBuildingBuffer.Clear();
					break;

				default:
					// Types without a composed body use the bare "_Text" key as the whole text.
					savedString_Text = Language.CurrentJournalStrings.GetValue( TextLocaPrefix );
					break;
			}
			// The prefix is added before placeholder replacement, so placeholders inside it are
			// filled in too.
			if ( this.GetIsNotFirstJournalOfThisType() )
				savedString_Text = Language.Current.GetValue( "BetaDuplicateJournalEntryPrefixForText" ) + savedString_Text;
			savedString_Text = ReplaceLocaVariablesWithLiterals( savedString_Text );
		}
		return savedString_Text;
	}
	public string GetJournalShortTitle() {
		if ( savedString_ShortTitle == null ) {
			// Same steps as the text: base key, optional duplicate prefix, then placeholders.
			savedString_ShortTitle = Language.CurrentJournalStrings.GetValue( "Journal_" + this.Type.ToString() + "_ShortTitle" );
			if ( this.GetIsNotFirstJournalOfThisType() )
				savedString_ShortTitle = Language.Current.GetValue( "BetaDuplicateJournalEntryPrefixForShortTitle" ) + savedString_ShortTitle;
			savedString_ShortTitle = ReplaceLocaVariablesWithLiterals( savedString_ShortTitle );
		}
		return savedString_ShortTitle;
	}
	public string GetJournalLongTitle() {
		if ( savedString_LongTitle == null ) {
			savedString_LongTitle = Language.CurrentJournalStrings.GetValue( "Journal_" + this.Type.ToString() + "_LongTitle" );
			if ( this.GetIsNotFirstJournalOfThisType() )
				savedString_LongTitle = Language.Current.GetValue( "BetaDuplicateJournalEntryPrefixForLongTitle" ) + savedString_LongTitle;
			savedString_LongTitle = ReplaceLocaVariablesWithLiterals( savedString_LongTitle );
		}
		return savedString_LongTitle;
	}

	private string ReplaceLocaVariablesWithLiterals(string RawLocaString) {
		string PlanetName = "";
		// Each condition guards the next: index in range, planet present, name present. Otherwise
		// the name stays empty.
		if ( SubjectPlanetNumber >= 0 && SubjectPlanetNumber < Game.Instance.planets.Count && Game.Instance.planets[SubjectPlanetNumber] != null && Game.Instance.planets[SubjectPlanetNumber].Name != null )
			PlanetName = Game.Instance.planets[SubjectPlanetNumber].Name;
		// The player name comes from the player this process shows the UI for, not from anything
		// stored in the entry.
		string PlayerName = Game.Instance.GetLocalPlayer( GetLocalPlayerCallType.WhichPlayerIsThisProcessShowingTheUIFor ).Name;

		// Replace is case-sensitive and substitutes every occurrence.
		RawLocaString = RawLocaString.Replace( "$planetName", PlanetName );
		RawLocaString = RawLocaString.Replace( "$playerName", PlayerName );
		return RawLocaString;
	}

	private bool GetIsNotFirstJournalOfThisType() { //This is so that, when previewing a journal entry, we know whether or not to prepend the "beta duplicate" message
		// Only the first entry of this type in the list decides. It returns false when that entry
		// is this one, true when it is another, and false when no entry of the type exists. An
		// entry not yet in the list gets true if any entry of its type already is.
		for ( int i = 0; i < Game.Instance.JournalEntries.Count; i++ ) {
			JournalEntry Entry = Game.Instance.JournalEntries[i];
			if ( Entry.Type != this.Type )
				continue;

			if ( Entry == this )
				return false;
			else
				return true;
		}
		return false;
	}

	#region Serialization
	public void SerializeToStringBuilder( StringBuilder Builder ) {
		// Three fields separated by "|" with no trailing delimiter, e.g. "12|3600|-1" for type
		// value 12 created at second 3600 with no planet.
		Builder.Append( (int)this.Type ).Append( "|" );
		Builder.Append( GameSecondCreated ).Append( "|" );
		Builder.Append( SubjectPlanetNumber );
	}
	public static JournalEntry DeserializeFromString( string Input ) {
		// Fewer than three fields returns null and extra fields are ignored; a non-numeric field
		// makes Convert.ToInt32 throw.
		string[] Bits = Input.Split( '|' );
		if ( Bits.Length < 3 )
			return null;

		JournalEntryType ThisEntryType = (JournalEntryType)Convert.ToInt32( Bits[0] );
		int EntryGameSecondCreated = Convert.ToInt32( Bits[1] );
		int EntrySubjectPlanetNumber = Convert.ToInt32( Bits[2] );

		return new JournalEntry( ThisEntryType, EntryGameSecondCreated, EntrySubjectPlanetNumber );
	}
	#endregion Serialization

	#region Static/Global Stuff
	/// <summary>
	/// Scratch buffer shared by every instance for composing text in GetJournalText.
	/// </summary>
	private static ZenmevelCharacterBuffer tempJournalBuildingBuffer = new ZenmevelCharacterBuffer();




	public static JournalEntry GenerateNewJournalEntry( JournalEntryType Type, int SubjectPlanetNumber ) {
		// Stamps the current game second, appends the entry to the journal and marks it as not yet
		// viewed in the stats window.
		JournalEntry NewEntry = new JournalEntry( Type, Game.Instance.GameSecond, SubjectPlanetNumber );
		Game.Instance.JournalEntries.Add( NewEntry );
		InGameStatsWindow.Instance.JournalEntriesNotViewedYet.Add( NewEntry );
		return NewEntry;
	}

	public static bool CheckForExistenceOfJournalEntry( JournalEntryType Type ) {
		// True as soon as any entry of the type is found.
		for ( int i = 0; i < Game.Instance.JournalEntries.Count; i++ )
			if ( Game.Instance.JournalEntries[i].Type == Type )
				return true;
		return false;
	}
	public static void RemoveJournalEntriesOfType( JournalEntryType Type ) {
		for ( int i = 0; i < Game.Instance.JournalEntries.Count; i++ ) {
			JournalEntry Entry = Game.Instance.JournalEntries[i];
			if ( Entry.Type != Type )
				continue;

			 // Decrementing i after removal makes the loop recheck the element that shifted into
			 // slot i, so consecutive matches are all removed.
			 Game.Instance.JournalEntries.RemoveAt( i-- );
		}
	}
	#endregion Static/Global Stuff
}
