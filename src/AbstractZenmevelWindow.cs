/*
 * Builds windows out of controls: a subclass adds controls in SubclassInit through the Add
 * methods, and AddControl places each one from a layout cursor that BeginRow, EndRow and the
 * vertical group calls move. The cursor fields are shared by all these calls, so the calls must
 * come in order and each row or group must be closed before stacking resumes. Show runs Initialize
 * once before the first draw, and Render then draws each visible control inside GetContentBounds,
 * the same area that SetFromControls sizes the window around.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every window. Controls are added in SubclassInit and laid out as they are added: one
/// under another, or side by side between BeginRow and EndRow, where a vertical group stacks its
/// controls in one column of the row. The manager runs PerformPreGUILogic every frame and, while
/// ShouldBeDrawnNextGUIFrame is set, SubclassPreRender and then the controls.
/// </summary>
public abstract class AbstractZenmevelWindow
{
    /// <summary>
    /// Padding is applied on every side of the content, so SetFromControls and GetContentBounds
    /// each count it twice.
    /// </summary>
    private const int Padding = 5;
    private const int ToolbarHeight = 20;
    private const int RowSpacing = 5;
    private const int GroupSpacing = 2;

    public readonly WindowOrderTier OrderTier;
    public bool IsPaletteStyleWindow;
    public bool AllowsDragging = true;
    public bool ShouldBeDrawnNextGUIFrame;
    public string ToolbarText;
    public Rect Bounds;
    public readonly List<AbstractZenmevelControl> Controls = new List<AbstractZenmevelControl>();

    private bool hasInitialized;
    /// <summary>
    /// layoutX is the next x in a row, layoutY the next y for stacked controls, and rowY and
    /// rowHeight are the top and tallest height of the open row.
    /// </summary>
    private float layoutX;
    private float layoutY;
    private float rowY;
    private float rowHeight;
    private bool isInRow;
    private bool isInVerticalGroup;
    private float groupY;
    private float groupWidth;

    protected AbstractZenmevelWindow(WindowOrderTier OrderTier)
    {
        this.OrderTier = OrderTier;
    }

    protected abstract void SubclassReinitializeForNewGame();
    protected abstract void SubclassInit();
    protected abstract bool SubclassPreRender();

    protected virtual void SubclassPreShow()
    {
    }

    public virtual void PerformPreGUILogic()
    {
    }

    /// <summary>
    /// Runs SubclassInit the first time only.
    /// </summary>
    public void Initialize()
    {
        if (hasInitialized)
            return;
        hasInitialized = true;
        SubclassInit();
    }

    public void ReinitializeForNewGame()
    {
        SubclassReinitializeForNewGame();
    }

    public void Show()
    {
        Initialize();
        SubclassPreShow();
        ShouldBeDrawnNextGUIFrame = true;
    }

    public void Hide()
    {
        ShouldBeDrawnNextGUIFrame = false;
    }

    /// <summary>
    /// The area the controls are placed in, inside the padding and below any toolbar.
    /// </summary>
    public Rect GetContentBounds()
    {
        float top = ToolbarText != null ? ToolbarHeight : 0;
        return new Rect(Bounds.x + Padding, Bounds.y + Padding + top, Bounds.width - 2 * Padding, Bounds.height - 2 * Padding - top);
    }

    public void Render()
    {
        // A false return skips the whole draw, box included.
        if (!SubclassPreRender())
            return;
        if (!IsPaletteStyleWindow)
            GUI.Box(Bounds, ToolbarText ?? "");
        Rect content = GetContentBounds();
        // Every control gets the same mouse position and a zero scroll offset.
        Vector3 mouse = Input.mousePosition;
        for (int i = 0; i < Controls.Count; i++)
            if (Controls[i].IsVisible)
                Controls[i].Render(content, Vector2.zero, mouse);
    }

    #region Layout

    /// <summary>
    /// Places a control of the given size at the layout cursor and adds it to the window.
    /// </summary>
    protected T AddControl<T>(T Control, float Width, float Height) where T : AbstractZenmevelControl
    {
        // The group is checked before the row because a group is always inside a row; group
        // controls share one x and layoutX moves only when the group ends.
        if (isInVerticalGroup)
        {
            Control.childBounds = new Rect(layoutX, groupY, Width, Height);
            groupY += Height + GroupSpacing;
            if (Width > groupWidth)
                groupWidth = Width;
        }
        else if (isInRow)
        {
            Control.childBounds = new Rect(layoutX, rowY, Width, Height);
            layoutX += Width;
            if (Height > rowHeight)
                rowHeight = Height;
        }
        else
        {
            // Outside a row x is always 0; a 48-high control placed at y 0 moves the next one down
            // to y 53.
            Control.childBounds = new Rect(0, layoutY, Width, Height);
            layoutY += Height + RowSpacing;
        }
        Control.ParentWindow = this;
        Controls.Add(Control);
        return Control;
    }

    public void BeginRow()
    {
        isInRow = true;
        layoutX = 0;
        rowY = layoutY;
        rowHeight = 0;
    }

    public void EndRow()
    {
        isInRow = false;
        // Until EndRow runs, later controls keep going into the row instead of stacking below it.
        layoutY = rowY + rowHeight + RowSpacing;
    }

    public void BeginVerticalGroupWithinRow()
    {
        // A group opened outside a row starts one, which still needs its own EndRow.
        if (!isInRow)
            BeginRow();
        isInVerticalGroup = true;
        groupY = rowY;
        groupWidth = 0;
    }

    public void EndVerticalGroupWithinRow()
    {
        isInVerticalGroup = false;
        layoutX += groupWidth;
        // groupY ends one GroupSpacing past the last control, so it is taken off: two 20-high
        // controls from rowY 0 leave groupY at 44 and a group height of 42.
        if (groupY - GroupSpacing - rowY > rowHeight)
            rowHeight = groupY - GroupSpacing - rowY;
    }

    /// <summary>
    /// Sizes the window to hold its visible controls as they are placed now.
    /// </summary>
    public void SetFromControls()
    {
        // Controls are not moved, so a hidden control in the middle leaves a gap. For ConfirmPopup
        // the widest xMax is 400 and the lowest yMax is 53 + 26 = 79, giving a 410 by 89 window
        // with no toolbar.
        float width = 0;
        float height = 0;
        foreach (AbstractZenmevelControl control in Controls)
        {
            if (!control.IsVisible)
                continue;
            if (control.childBounds.xMax > width)
                width = control.childBounds.xMax;
            if (control.childBounds.yMax > height)
                height = control.childBounds.yMax;
        }
        Bounds.width = width + 2 * Padding;
        // The toolbar height is added back so that GetContentBounds still has room for every
        // control.
        Bounds.height = height + 2 * Padding + (ToolbarText != null ? ToolbarHeight : 0);
    }

    public void SetPosition(float X, float Y)
    {
        Bounds.x = X;
        Bounds.y = Y;
    }

    public void CenterWindow()
    {
        // A window larger than the screen gets a negative position.
        SetPosition((Screen.width - Bounds.width) / 2, (Screen.height - Bounds.height) / 2);
    }

    /// <summary>
    /// Where tooltips for this window's controls go: just right of the window.
    /// </summary>
    public int GetTooltipAnchorX()
    {
        // The anchor sits 5 pixels past the window's right edge.
        return (int)Bounds.xMax + 5;
    }

    public int GetTooltipAnchorY()
    {
        return (int)Bounds.y;
    }

    #endregion

    #region Adding controls

    public void AddLabel(int Width, int Height, string Text)
    {
        AddControl(new ZenmevelLabel(Text), Width, Height);
    }

    public ZenmevelButton AddButton(int Width, int Height, string Text, Action ClickDelegate)
    {
        return AddControl(new ZenmevelButton(Text, ClickDelegate), Width, Height);
    }

    public ZenmevelButtonSet<T> AddButtonSet<T>(int Width, int Height, int HeightPerItem, List<T> Items, Action<T, bool> ClickDelegate, Func<T, ZenmevelGUIContent> ContentDelegate)
    {
        return AddControl(new ZenmevelButtonSet<T>(HeightPerItem, Items, ClickDelegate, ContentDelegate), Width, Height);
    }

    public ZenmevelButtonTextlineSet AddButtonTextlineSet(int Width, int Height, List<TextLine> Items, Action<TextLine, bool> ClickDelegate, Func<TextLine, ZenmevelGUIContent> ContentDelegate)
    {
        return AddControl(new ZenmevelButtonTextlineSet(Items, ClickDelegate, ContentDelegate), Width, Height);
    }

    public ZenmevelButtonFileDataSet AddButtonFileDataSet(int Width, int Height, ZenmevelSize ItemSize, List<ZenmevelButtonFileDataSet.FileData> Items, Action<ZenmevelButtonFileDataSet.FileData, bool> ClickDelegate)
    {
        return AddControl(new ZenmevelButtonFileDataSet(ItemSize, Items, ClickDelegate), Width, Height);
    }

    public ZenmevelSingleSelectDropdown<T> AddSingleSelect<T>(int Width, int Height, List<T> Items, Action<T, T> ChangedDelegate, Func<T, bool, object> DisplayDelegate)
    {
        return AddControl(new ZenmevelSingleSelectDropdown<T>(Items, ChangedDelegate, DisplayDelegate), Width, Height);
    }

    #endregion
}
