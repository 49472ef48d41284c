using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of files with a selection. A click selects just that file; with the MultiSelect_Toggle
/// bind held it adds or removes the file, and with MultiSelect_Range held it selects every file
/// from the last one clicked. Selected files are drawn with a check mark.
/// </summary>
public class ZenmevelButtonFileDataSet : ZenmevelButtonSet<ZenmevelButtonFileDataSet.FileData>
{
    public class FileData
    {
        public string Filename;
        public DateTime LastUpdated;

        public FileData(string Filename, DateTime LastUpdated)
        {
            this.Filename = Filename;
            this.LastUpdated = LastUpdated;
        }
    }

    private readonly List<FileData> selectedItems = new List<FileData>();
    private FileData lastSelected;

    public ZenmevelButtonFileDataSet(ZenmevelSize ItemSize, List<FileData> Items, Action<FileData, bool> ClickDelegate)
        : base(ItemSize.Height, Items, ClickDelegate, delegate (FileData Item) { return ZenmevelGUIContent.GetNextFree(Item.Filename); })
    {
    }

    public int SelectedItemCount { get { return selectedItems.Count; } }

    public List<FileData> GetSelectedItems()
    {
        return new List<FileData>(selectedItems);
    }

    public void AddSelectedItem(FileData Item)
    {
        if (!selectedItems.Contains(Item))
            selectedItems.Add(Item);
        lastSelected = Item;
    }

    public void ClearSelection()
    {
        selectedItems.Clear();
    }

    /// <summary>
    /// New items keep the selection of files with the same name.
    /// </summary>
    public new void SetItems(List<FileData> Items)
    {
        base.SetItems(Items);
        List<FileData> kept = new List<FileData>();
        foreach (FileData item in items)
            if (selectedItems.Exists(s => s.Filename == item.Filename))
                kept.Add(item);
        selectedItems.Clear();
        selectedItems.AddRange(kept);
    }

    protected override string GetItemText(FileData Item, ZenmevelGUIContent Content)
    {
        return (selectedItems.Contains(Item) ? "[x] " : "[ ] ") + Item.Filename + "  " + Item.LastUpdated.ToString("yyyy-MM-dd HH:mm");
    }

    protected override void HandleItemClicked(FileData Item, bool IsDoubleClick)
    {
        bool[] binds = Game.Instance.ActiveKeyBinds;
        if (binds[(int)KeyBind.MultiSelect_Range] && lastSelected != null && items.Contains(lastSelected))
        {
            int from = items.IndexOf(lastSelected);
            int to = items.IndexOf(Item);
            for (int i = Math.Min(from, to); i <= Math.Max(from, to); i++)
                if (!selectedItems.Contains(items[i]))
                    selectedItems.Add(items[i]);
        }
        else if (binds[(int)KeyBind.MultiSelect_Toggle])
        {
            if (!selectedItems.Remove(Item))
                selectedItems.Add(Item);
        }
        else
        {
            selectedItems.Clear();
            selectedItems.Add(Item);
        }
        lastSelected = Item;
        base.HandleItemClicked(Item, IsDoubleClick);
    }
}
