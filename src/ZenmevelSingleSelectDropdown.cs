using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A dropdown that holds one selected item. A click on it opens the list of items (the manager's
/// ExpandedDropdown); a click on an item selects it, closes the list and, when the item is another
/// one, calls the changed delegate with the new and the old item. The display delegate gives each
/// item's text, or a texture to draw.
/// </summary>
public class ZenmevelSingleSelectDropdown<T> : AbstractZenmevelControl
{
    public int AmountToAddToPopupWidth;
    public int InternalContentDrawingOffsetX;
    public int InternalContentDrawingOffsetY;
    public Dictionary<int, Color> ItemTextColors;

    private List<T> items = new List<T>();
    private T selectedItem;
    private readonly Action<T, T> changedDelegate;
    private readonly Func<T, bool, object> displayDelegate;
    private Action<T> mouseoverDelegate;

    public ZenmevelSingleSelectDropdown(List<T> Items, Action<T, T> ChangedDelegate, Func<T, bool, object> DisplayDelegate)
    {
        this.changedDelegate = ChangedDelegate;
        this.displayDelegate = DisplayDelegate;
        SetItems(Items);
        SetSelectionToFirstItemIfCurrentlyNull();
    }

    public void SetItems(List<T> Items)
    {
        items = Items == null ? new List<T>() : new List<T>(Items);
    }

    public T GetSelectedItem()
    {
        return selectedItem;
    }

    public void SetSelectedItem(T Item)
    {
        selectedItem = Item;
    }

    public void SetSelectionToFirstItemIfCurrentlyNull()
    {
        if (selectedItem == null && items.Count > 0)
            selectedItem = items[0];
    }

    public void SetItemMouseoverDelegate(Action<T> Delegate)
    {
        mouseoverDelegate = Delegate;
    }

    private bool IsExpanded
    {
        get { return ZenmevelGUIManager.Instance.ExpandedDropdown == (object)this; }
    }

    /// <summary>
    /// Draws an item's display (text or texture) inside the rectangle and reports a click on it.
    /// </summary>
    private bool DrawItem(Rect Bounds, T Item, bool IsForExpandedList)
    {
        object display = displayDelegate(Item, IsForExpandedList);
        Texture2D texture = display as Texture2D;
        if (texture != null)
        {
            GUI.DrawTexture(new Rect(Bounds.x + InternalContentDrawingOffsetX, Bounds.y + InternalContentDrawingOffsetY, texture.width, texture.height), texture);
            return GUI.Button(Bounds, "");
        }
        return GUI.Button(Bounds, display == null ? "" : display.ToString());
    }

    public override void Render(Rect ParentBounds, Vector2 EffectiveScrollPosition, Vector3 MousePositionFromTopLeft)
    {
        Rect bounds = GetBounds(ParentBounds);
        if (IsExpanded)
        {
            for (int i = 0; i < items.Count; i++)
            {
                Rect itemBounds = new Rect(bounds.x, bounds.yMax + i * bounds.height, bounds.width + AmountToAddToPopupWidth, bounds.height);
                if (DrawItem(itemBounds, items[i], true))
                {
                    ZenmevelGUIManager.Instance.ExpandedDropdown = null;
                    T oldItem = selectedItem;
                    selectedItem = items[i];
                    if (!EqualityComparer<T>.Default.Equals(oldItem, selectedItem) && changedDelegate != null)
                        changedDelegate(selectedItem, oldItem);
                }
                if (mouseoverDelegate != null && itemBounds.Contains(MousePositionFromTopLeft))
                    mouseoverDelegate(items[i]);
            }
        }
        if (DrawItem(bounds, selectedItem, false) && IsEnabled)
            ZenmevelGUIManager.Instance.ExpandedDropdown = IsExpanded ? null : this;
        if (mouseoverDelegate != null && !IsExpanded && bounds.Contains(MousePositionFromTopLeft))
            mouseoverDelegate(selectedItem);
    }
}
