using System;
using UnityEngine;

/// <summary>
/// A button with a text; a click runs its delegate.
/// </summary>
public class ZenmevelButton : AbstractZenmevelControl
{
    public string Text;
    private readonly Action clickDelegate;

    public ZenmevelButton(string Text, Action ClickDelegate)
    {
        this.Text = Text;
        this.clickDelegate = ClickDelegate;
    }

    public override void Render(Rect ParentBounds, Vector2 EffectiveScrollPosition, Vector3 MousePositionFromTopLeft)
    {
        if (GUI.Button(GetBounds(ParentBounds), Text) && IsEnabled && clickDelegate != null)
            clickDelegate();
    }
}

/// <summary>
/// A line of text; an empty label only takes up space.
/// </summary>
public class ZenmevelLabel : AbstractZenmevelControl
{
    public string Text;

    public ZenmevelLabel(string Text)
    {
        this.Text = Text;
    }

    public override void Render(Rect ParentBounds, Vector2 EffectiveScrollPosition, Vector3 MousePositionFromTopLeft)
    {
        if (!string.IsNullOrEmpty(Text))
            GUI.Label(GetBounds(ParentBounds), Text);
    }
}
