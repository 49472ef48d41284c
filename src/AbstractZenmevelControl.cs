using UnityEngine;

/// <summary>
/// Base of every control. childBounds is the control's place inside its window's content area.
/// </summary>
public abstract class AbstractZenmevelControl
{
    public Rect childBounds;
    public bool IsEnabled = true;
    public bool IsVisible = true;
    public AbstractZenmevelWindow ParentWindow;

    /// <summary>
    /// The control's rectangle on screen, inside the given parent area.
    /// </summary>
    public Rect GetBounds(Rect ParentBounds)
    {
        return new Rect(ParentBounds.x + childBounds.x, ParentBounds.y + childBounds.y, childBounds.width, childBounds.height);
    }

    /// <summary>
    /// Runs HandleMouseover when the mouse is inside the bounds.
    /// </summary>
    protected void TryMouseoverEvent(Rect Bounds, Vector3 MousePositionFromTopLeft)
    {
        if (Bounds.Contains(MousePositionFromTopLeft))
            HandleMouseover(Bounds, MousePositionFromTopLeft);
    }

    protected virtual void HandleMouseover(Rect Bounds, Vector3 MousePositionFromTopLeft)
    {
    }

    public abstract void Render(Rect ParentBounds, Vector2 EffectiveScrollPosition, Vector3 MousePositionFromTopLeft);
}
