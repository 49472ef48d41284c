/*
 * Stores a journal entry whose title and text are fixed strings. It saves or restores the entry as
 * one pipe-delimited record of type, title, text and creation second, ending with a trailing "|".
 */
using System;
using System.Text;
using UnityEngine;

public class LegacyJournalEntry {
	public readonly LegacyJournalEntryType Type;

	public readonly string Title;

	public readonly string Text;

	public readonly int GameSecondCreated;

	public LegacyJournalEntry( LegacyJournalEntryType Type, string Title, string Text, int GameSecondCreated ) {
		this.Type = Type;
		this.Title = Title;
		this.Text = Text;
		this.GameSecondCreated = GameSecondCreated;
	}

	public void CreateStateString( StringBuilder Builder ) {
		Builder.Append( ( (int)this.Type ).ToString() ).Append( "|" );
		Builder.Append( this.Title ).Append( "|" );
		// Text is escaped so its pipes and newlines don't split the record, e.g. "a|b" becomes
		// "a~*~Pipe~*~b"; ReverseSanitizationProcess undoes this on reading.
		Builder.Append( SanitizeTextForSerialization( this.Text ) ).Append( "|" );
		Builder.Append( this.GameSecondCreated.ToString() ).Append( "|" );
	}

	public static LegacyJournalEntry ReadFromStateString(string StateString) {
		string[] Bits = StateString.Split( '|' );
		LegacyJournalEntry Entry = null;
		// The trailing delimiter yields five pieces; fewer than four returns null.
		if ( Bits.Length > 3 ) {
			LegacyJournalEntryType EntryType = (LegacyJournalEntryType)Convert.ToInt32( Bits[0] );
			string EntryTitle = Bits[1];
			string EntryText = ReverseSanitizationProcess( Bits[2] );
			int EntryGameSecondCreated = Convert.ToInt32( Bits[3] );
			Entry = new LegacyJournalEntry( EntryType, EntryTitle, EntryText, EntryGameSecondCreated );
		}
		return Entry;
	}

	private static string SanitizeTextForSerialization( string inputText ) {
		return inputText.Replace( "|", "~*~Pipe~*~" ).Replace( "\n", "~*~NewLine~*~" );
	}

	private static string ReverseSanitizationProcess( string serializedText ) {
		return serializedText.Replace( "~*~Pipe~*~", "|" ).Replace( "~*~NewLine~*~", "\n" );
	}
}
