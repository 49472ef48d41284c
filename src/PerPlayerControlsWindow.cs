/*
 * A singleton window that lists the type names of the heroes it is given, one per line, with a
 * Close button that hides it. It is hidden whenever a new game starts and is re-centred before
 * each render.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's controls window, here its champion unlock part: the heroes whose unlock points are
/// waiting to be spent.
/// </summary>
public class PerPlayerControlsWindow : AbstractZenmevelWindow
{
    public static PerPlayerControlsWindow Instance = new PerPlayerControlsWindow();

    private ZenmevelLabel textLabel;

    private PerPlayerControlsWindow()
        : base(WindowOrderTier.Normal)
    {
    }

    protected override void SubclassReinitializeForNewGame()
    {
        Hide();
    }

    protected override void SubclassInit()
    {
        ToolbarText = Language.Current.GetValue("ChampionUnlocks");
        textLabel = new ZenmevelLabel("");
        AddControl(textLabel, 300, 100);
        AddButton(100, 26, Language.Current.GetValue("Close"), delegate () { Hide(); });
        SetFromControls();
    }

    public void ShowChampionUnlocks(List<ForegroundObject> Heroes)
    {
        // textLabel is created in SubclassInit, so this has to run before the label's text is set.
        Initialize();
        List<string> names = new List<string>();
        foreach (ForegroundObject hero in Heroes)
            names.Add(hero.UnitData.Immutable.TypeName);
        // An empty Heroes list leaves the label blank but still shows the window; a null list
        // throws in the loop above.
        textLabel.Text = string.Join("\n", names);
        Show();
    }

    protected override bool SubclassPreRender()
    {
        CenterWindow();
        return true;
    }
}
