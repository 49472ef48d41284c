using UnityEngine;

/// <summary>
/// The bar at the top left that shows the local player's metal, the game clock and the planet in
/// view; the alerts window is placed under it.
/// </summary>
public class ResourceWindow : AbstractZenmevelWindow
{
    public static ResourceWindow Instance = new ResourceWindow();

    private ZenmevelLabel label;

    private ResourceWindow()
        : base(WindowOrderTier.Bottom)
    {
        this.IsPaletteStyleWindow = true;
        this.AllowsDragging = false;
        this.Bounds = new Rect(10, 10, 0, 0);
    }

    protected override void SubclassReinitializeForNewGame()
    {
    }

    protected override void SubclassInit()
    {
        label = new ZenmevelLabel("");
        AddControl(label, 300, 20);
        SetFromControls();
    }

    public override void PerformPreGUILogic()
    {
        ShouldBeDrawnNextGUIFrame = Game.Instance != null && !Game.Instance.InLobby && Game.Instance.RunStatus != RunStatus.GameStart
            && !ZenmevelGUIManager.Instance.GetHasOpenGameHUDSuppressingWindow();
    }

    protected override bool SubclassPreRender()
    {
        label.Text = Language.Current.GetValue("Metal") + ": " + Game.Instance.GetLocalPlayer(GetLocalPlayerCallType.WhichPlayerIsThisProcessShowingTheUIFor).Metal
            + "   " + Game.Instance.GameSecondDisplay.ToMinutesString()
            + (Game.Instance.LocalCurrentPlanetNonSim != null ? "   " + Game.Instance.LocalCurrentPlanetNonSim.Name : "");
        return true;
    }
}
