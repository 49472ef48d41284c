using System.Collections.Generic;

/// <summary>
/// A set of context menu items; Refresh rebuilds MenuItems and says whether it did.
/// </summary>
public abstract class ContextMenuItemSet<T>
{
    public InputContext InputContext;
    public List<T> MenuItems = new List<T>();

    public abstract bool Refresh(bool ForceFullRefresh);
}

public abstract class ContextMenuItem
{
    public readonly string Text;

    protected ContextMenuItem(string Text)
    {
        this.Text = Text;
    }
}

/// <summary>
/// An item that fires a key bind when chosen: the first bind with a left click, the second (if
/// any) with a right click.
/// </summary>
public class KeyBindContextMenuItem : ContextMenuItem
{
    public readonly KeyBind Bind;
    public readonly KeyBind SecondBind;

    public KeyBindContextMenuItem(KeyBind Bind, string Text)
        : this(Bind, KeyBind.None, Text)
    {
    }

    public KeyBindContextMenuItem(KeyBind Bind, KeyBind SecondBind, string Text)
        : base(Text)
    {
        this.Bind = Bind;
        this.SecondBind = SecondBind;
    }
}

/// <summary>
/// An item that switches the menu to another set; a null set closes the menu.
/// </summary>
public class SwitchMenuContextMenuItem : ContextMenuItem
{
    public readonly ContextMenuItemSet<ContextMenuItem> TargetSet;

    public SwitchMenuContextMenuItem(ContextMenuItemSet<ContextMenuItem> TargetSet, string Text)
        : base(Text)
    {
        this.TargetSet = TargetSet;
    }
}
