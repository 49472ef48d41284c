/*
 * Draws a list of items as a column of GUI buttons and pages through it by whole rows with a
 * scroll index rather than a pixel offset. The number of rows shown is the control's height
 * divided by the row height, so SetHeight decides how many items appear. SetItems copies the given
 * items into the set's own list and pulls the scroll index back when the list gets shorter. Clicks
 * go through the virtual HandleItemClicked, which subclasses override to update a selection before
 * the click delegate runs. The text-line subclass fixes rows at 16 pixels.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// A scrolling list of items, each drawn as a button from the content delegate. A click calls the
/// click delegate, with IsDoubleClick set for a second click on the same item within half a
/// second; the item under the mouse goes to the mouseover delegate.
/// </summary>
public class ZenmevelButtonSet<T> : AbstractZenmevelControl
{
    /// <summary>
    /// The up and down buttons are 16-pixel squares at the right edge, and items become this much
    /// narrower while they are shown.
    /// </summary>
    private const int ScrollbarWidth = 16;
    private const long DoubleClickMilliseconds = 500;
    /// <summary>
    /// A static in a generic class exists once per closed type, so each item type has its own
    /// clock; only the differences between its readings are used.
    /// </summary>
    private static readonly Stopwatch clock = Stopwatch.StartNew();

    public bool AlwaysShowScrollbar;
    public bool CenterTextHorizontally;
    protected List<T> items = new List<T>();
    protected readonly int heightPerItem;
    protected int scrollIndex;
    private readonly Action<T, bool> clickDelegate;
    private readonly Func<T, ZenmevelGUIContent> contentDelegate;
    private Action<T> mouseoverDelegate;
    private Func<T, GUIStyle> styleDelegate;
    /// <summary>
    /// Kept as object and compared with Equals, so value-type items that compare equal, or items
    /// with their own Equals, count as the same item for a double click.
    /// </summary>
    private object lastClickedItem;
    private long lastClickTime = -DoubleClickMilliseconds;

    public ZenmevelButtonSet(int HeightPerItem, List<T> Items, Action<T, bool> ClickDelegate, Func<T, ZenmevelGUIContent> ContentDelegate)
    {
        this.heightPerItem = HeightPerItem;
        this.clickDelegate = ClickDelegate;
        this.contentDelegate = ContentDelegate;
        SetItems(Items);
    }

    public void SetItems(List<T> Items)
    {
        // A null list gives an empty set. Later changes to the caller's list do not show until
        // SetItems is called again.
        items = Items == null ? new List<T>() : new List<T>(Items);
        // For example, with 10 items, 4 visible rows and a scroll index of 8, the last full page
        // starts at 6, so the index becomes 6. With fewer items than rows, it becomes 0.
        if (scrollIndex > Math.Max(0, items.Count - GetVisibleItemCount()))
            scrollIndex = Math.Max(0, items.Count - GetVisibleItemCount());
    }

    public void SetItemMouseoverDelegate(Action<T> Delegate)
    {
        mouseoverDelegate = Delegate;
    }

    public void SetGetGUIStyleForItemDelegate(Func<T, GUIStyle> Delegate)
    {
        styleDelegate = Delegate;
    }

    public void SetWidth(int Width)
    {
        childBounds.width = Width;
    }

    public void SetHeight(float Height)
    {
        childBounds.height = Height;
    }

    public int GetHeightPerItem()
    {
        return heightPerItem;
    }

    public float GetTotalHeightOfItems()
    {
        return items.Count * heightPerItem;
    }

    public void ResetScrollPosition()
    {
        scrollIndex = 0;
    }

    private int GetVisibleItemCount()
    {
        // A row height of zero or less means no rows, which avoids dividing by zero. Partial rows
        // are dropped, so a height of 100 at 16 per row gives 6.
        return heightPerItem <= 0 ? 0 : (int)(childBounds.height / heightPerItem);
    }

    /// <summary>
    /// The text an item is drawn with; a list with selection marks selected items.
    /// </summary>
    protected virtual string GetItemText(T Item, ZenmevelGUIContent Content)
    {
        return Content.Text;
    }

    protected virtual void HandleItemClicked(T Item, bool IsDoubleClick)
    {
        if (clickDelegate != null)
            clickDelegate(Item, IsDoubleClick);
    }

    public override void Render(Rect ParentBounds, Vector2 EffectiveScrollPosition, Vector3 MousePositionFromTopLeft)
    {
        Rect bounds = GetBounds(ParentBounds);
        int visible = GetVisibleItemCount();
        bool showScrollbar = AlwaysShowScrollbar || items.Count > visible;
        float itemWidth = showScrollbar ? bounds.width - ScrollbarWidth : bounds.width;
        if (showScrollbar)
        {
            // The index stops at 0 going up and at items.Count - visible going down. With 10 items
            // and 6 rows, it stops at 4, which shows rows 4 to 9.
            if (GUI.Button(new Rect(bounds.xMax - ScrollbarWidth, bounds.y, ScrollbarWidth, ScrollbarWidth), "^") && scrollIndex > 0)
                scrollIndex--;
            if (GUI.Button(new Rect(bounds.xMax - ScrollbarWidth, bounds.yMax - ScrollbarWidth, ScrollbarWidth, ScrollbarWidth), "v") && scrollIndex < items.Count - visible)
                scrollIndex++;
        }
        for (int i = scrollIndex; i < items.Count && i < scrollIndex + visible; i++)
        {
            T item = items[i];
            Rect itemBounds = new Rect(bounds.x, bounds.y + (i - scrollIndex) * heightPerItem, itemWidth, heightPerItem);
            if (styleDelegate != null)
                styleDelegate(item);
            ZenmevelGUIContent content = contentDelegate(item);
            // GUI.Button is called first, so a disabled set still draws its buttons but ignores
            // clicks.
            if (GUI.Button(itemBounds, GetItemText(item, content)) && IsEnabled)
            {
                long now = clock.ElapsedMilliseconds;
                // For example, clicks on one item at 900 ms and 1200 ms are 300 ms apart, so the
                // second is a double click. A third click at 1500 ms is also a double, because
                // lastClickTime moves on with every click.
                bool isDoubleClick = Equals(lastClickedItem, item) && now - lastClickTime <= DoubleClickMilliseconds;
                lastClickedItem = item;
                lastClickTime = now;
                HandleItemClicked(item, isDoubleClick);
            }
            // The mouse position is tested only against rows that are drawn, in the same
            // coordinates as their bounds.
            if (mouseoverDelegate != null && itemBounds.Contains(MousePositionFromTopLeft))
                mouseoverDelegate(item);
        }
    }
}

/// <summary>
/// A list of text lines, 16 pixels each.
/// </summary>
public class ZenmevelButtonTextlineSet : ZenmevelButtonSet<TextLine>
{
    /// <summary>
    /// Every row is fixed at 16 pixels high.
    /// </summary>
    public ZenmevelButtonTextlineSet(List<TextLine> Items, Action<TextLine, bool> ClickDelegate, Func<TextLine, ZenmevelGUIContent> ContentDelegate)
        : base(16, Items, ClickDelegate, ContentDelegate)
    {
    }
}
