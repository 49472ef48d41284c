using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stats window's journal part: the entries not read yet, and a journal entry shown with its
/// long title and text.
/// </summary>
public class InGameStatsWindow : AbstractZenmevelWindow
{
    public static InGameStatsWindow Instance = new InGameStatsWindow();

    public List<JournalEntry> JournalEntriesNotViewedYet = new List<JournalEntry>();
    private ZenmevelLabel textLabel;

    private InGameStatsWindow()
        : base(WindowOrderTier.Normal)
    {
    }

    protected override void SubclassReinitializeForNewGame()
    {
        Hide();
    }

    protected override void SubclassInit()
    {
        ToolbarText = "";
        textLabel = new ZenmevelLabel("");
        AddControl(textLabel, 600, 300);
        AddButton(100, 26, Language.Current.GetValue("Close"), delegate () { Hide(); });
        SetFromControls();
    }

    /// <summary>
    /// Shows the entry and takes it off the unread list.
    /// </summary>
    public void ShowJournal(JournalEntry Entry)
    {
        Initialize();
        ToolbarText = Entry.GetJournalLongTitle();
        textLabel.Text = Entry.GetJournalText();
        JournalEntriesNotViewedYet.Remove(Entry);
        Show();
    }

    protected override bool SubclassPreRender()
    {
        CenterWindow();
        return true;
    }
}
