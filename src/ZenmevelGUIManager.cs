using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the windows and runs them each GUI frame: every window's PerformPreGUILogic, then the
/// windows that should be drawn, top tier first so a popup gets a click before what lies under it
/// (and the lobby before the load menu, so its open lists do), then the tooltip gathered during
/// the frame.
/// </summary>
public class ZenmevelGUIManager
{
    public static ZenmevelGUIManager Instance = new ZenmevelGUIManager();

    public readonly List<AbstractZenmevelWindow> Windows = new List<AbstractZenmevelWindow>();
    public List<TextLine> LocalMessages = new List<TextLine>();
    public object ExpandedDropdown;

    private readonly List<string> tooltipLines = new List<string>();
    private int tooltipAnchorX = -1;
    private int tooltipAnchorY = -1;
    private readonly GUIStyle textStyle = new GUIStyle();

    public void Initialize()
    {
        Windows.Clear();
        Windows.Add(ConfirmPopup.Instance);
        Windows.Add(ContextMenuWindow.Instance);
        Windows.Add(InGameStatsWindow.Instance);
        Windows.Add(BuyTypeDetailWindow.Instance);
        Windows.Add(PerPlayerControlsWindow.Instance);
        Windows.Add(LobbyPlayer.Instance);
        Windows.Add(LoadGameMenu.Instance);
        Windows.Add(ResourceWindow.Instance);
        Windows.Add(AlertsWindow.Instance);
        Windows.Add(MessagesWindow.Instance);
        foreach (AbstractZenmevelWindow window in Windows)
            window.Initialize();
    }

    public void ReinitializeWindowsForNewGame()
    {
        foreach (AbstractZenmevelWindow window in Windows)
            window.ReinitializeForNewGame();
    }

    public void RunGUIFrame()
    {
        foreach (AbstractZenmevelWindow window in Windows)
            window.PerformPreGUILogic();
        foreach (AbstractZenmevelWindow window in Windows)
            if (window.ShouldBeDrawnNextGUIFrame)
                window.Render();
        if (tooltipLines.Count > 0)
        {
            string text = string.Join("\n", tooltipLines);
            Vector2 size = textStyle.CalcSize(text);
            float x = tooltipAnchorX >= 0 ? tooltipAnchorX : Input.mousePosition.x + 16;
            float y = tooltipAnchorY >= 0 ? tooltipAnchorY : Input.mousePosition.y + 16;
            GUI.Label(new Rect(x, y, size.x, size.y), text);
        }
        tooltipLines.Clear();
        tooltipAnchorX = -1;
        tooltipAnchorY = -1;
    }

    /// <summary>
    /// While a popup is open the game's HUD windows stay hidden.
    /// </summary>
    public bool GetHasOpenGameHUDSuppressingWindow()
    {
        return ConfirmPopup.Instance.ShouldBeDrawnNextGUIFrame;
    }

    /// <summary>
    /// Adds a line to the tooltip drawn at the mouse at the end of this frame.
    /// </summary>
    public void AddLineToNextTooltip(string Text, TooltipLinePriorityType Priority)
    {
        tooltipLines.Add(Text);
    }

    /// <summary>
    /// Adds a line to the tooltip, drawn at the given anchor instead of at the mouse.
    /// </summary>
    public void AddLineToNextTooltip(string Text, TooltipLinePriorityType Priority, int AnchorX, int AnchorY)
    {
        tooltipLines.Add(Text);
        tooltipAnchorX = AnchorX;
        tooltipAnchorY = AnchorY;
    }

    public void DrawTextViaRenderer(Rect Bounds, string Text, FontType Font, bool CenterHorizontally, bool CenterVertically)
    {
        DelayedRenderer.Direct_TextCount++;
        GUI.Label(Bounds, Text);
    }

    /// <summary>
    /// The width in pixels that the text takes when drawn.
    /// </summary>
    public int GetTextWidth(string Text, FontType Font)
    {
        return (int)textStyle.CalcSize(Text).x;
    }
}

/// <summary>
/// Which mouse button made the click being handled.
/// </summary>
public class ZenmevelMouseInput
{
    public static ZenmevelMouseInput NonGUIInstance = new ZenmevelMouseInput();

    public ClickType ForGUI_GetClickType()
    {
        if (Input.GetMouseButtonUp(1))
            return ClickType.Right;
        if (Input.GetMouseButtonUp(0))
            return ClickType.Left;
        return ClickType.None;
    }
}
