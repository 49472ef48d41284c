using UnityEngine;

/// <summary>
/// A small window with a unit type's name and strength, shown while the mouse is over an alert
/// about that type.
/// </summary>
public class BuyTypeDetailWindow : AbstractZenmevelWindow
{
    public static BuyTypeDetailWindow Instance = new BuyTypeDetailWindow();

    private ZenmevelLabel textLabel;
    private int shownOnFrame = -1;
    private int frame;

    private BuyTypeDetailWindow()
        : base(WindowOrderTier.Normal)
    {
        this.IsPaletteStyleWindow = true;
        this.AllowsDragging = false;
    }

    protected override void SubclassReinitializeForNewGame()
    {
        Hide();
    }

    protected override void SubclassInit()
    {
        textLabel = new ZenmevelLabel("");
        AddControl(textLabel, 250, 36);
        SetFromControls();
    }

    /// <summary>
    /// Shows the type's details; with IsFromHover the window closes once the hover ends.
    /// </summary>
    public void Show(ForegroundUnitType Type, bool IsFromHover)
    {
        Initialize();
        textLabel.Text = Type.Immutable.TypeName + "\n" + Language.Current.GetValue("Strength") + ": " + Type.Strength.IntValue;
        shownOnFrame = IsFromHover ? frame : -1;
        Show();
    }

    public override void PerformPreGUILogic()
    {
        frame++;
        if (shownOnFrame >= 0 && shownOnFrame < frame - 1)
            Hide();
    }

    protected override bool SubclassPreRender()
    {
        SetPosition(Input.mousePosition.x + 16, Input.mousePosition.y + 16);
        return true;
    }
}
