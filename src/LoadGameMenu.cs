/*
 * Shows the .sav files in the Save folder under Configuration.CurrentDirectory and lets the user
 * load, delete, re-sort or dump one of them. SubclassInit builds the file list and the button row
 * once. SubclassPreShow fills the list from disk and is called again after a delete or a sort
 * toggle to rebuild it. The static tempFileDataList is shared scratch space for the list refresh,
 * dump, delete and load paths, and each of them clears it before use. Loading always goes through
 * HandleRequestToActuallyLoadGame, which needs exactly one selected save.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

public class LoadGameMenu : AbstractZenmevelWindow
{
    #region instance and constructor

    /// <summary>
    /// Single shared window; the constructor is private, so this field is the only instance.
    /// </summary>
    public static LoadGameMenu Instance = new LoadGameMenu();
    private LoadGameMenu()
        : base(WindowOrderTier.Bottom)
    {
        this.AllowsDragging = false;
    }

    #endregion

    #region SubclassReinitializeForNewGame

    protected override void SubclassReinitializeForNewGame()
    {
    }

    #endregion

    #region SubclassInit

    private ZenmevelButtonFileDataSet saveGameToggleSet = null;

    private ZenmevelButton dumpButton = null;

    protected override void SubclassInit()
    {
        this.ToolbarText = Language.Current.GetValue("WindowHeader_LoadGame");

        // An 800 by 400 file list with 400 by 20 rows; the delegate handles clicks on a row.
        this.saveGameToggleSet = this.AddButtonFileDataSet(800, 400, ZenmevelSize.Create(400, 20), null, delegate(ZenmevelButtonFileDataSet.FileData Item, bool IsDoubleClick)
        {
            bool isLeftDoubleClick = ZenmevelMouseInput.NonGUIInstance.ForGUI_GetClickType() == ClickType.Left
                                && IsDoubleClick;
            
            // A left double-click while at most one item is selected selects the clicked file and
            // goes straight to the load path.
            if (isLeftDoubleClick && this.saveGameToggleSet.SelectedItemCount <= 1)
            {
                this.saveGameToggleSet.AddSelectedItem(Item);

                this.HandleRequestToActuallyLoadGame();
            }
            else if (this.saveGameToggleSet.SelectedItemCount > 1)
            {
                // With several files selected, a plain click without the multi-select toggle or
                // range key held collapses the selection to the clicked file.
                if (!Game.Instance.ActiveKeyBinds[(int)KeyBind.MultiSelect_Toggle] &&
                    !Game.Instance.ActiveKeyBinds[(int)KeyBind.MultiSelect_Range])
                {
                    this.saveGameToggleSet.ClearSelection();
                    this.saveGameToggleSet.AddSelectedItem(Item);
                }
            }
        });
        
        this.BeginRow();

        // Spacer that right-aligns the button row: list width minus the widths of the buttons and
        // gaps that follow. With the 800-wide list this comes out at 100 (800 - 700).
        this.AddLabel((int)this.saveGameToggleSet.childBounds.width - 120 - 20 - 100 - 20 - 100 - 20 - 140 - 20 - 20 - 140, 20, "");

        // Dump is shown only when debug output is on (see SubclassPreRender) and acts only on a
        // single selection while RunStatus is GameStart.
        this.dumpButton = this.AddButton(120, 26, Language.Current.GetValue("Dump"), delegate()
        {
            tempFileDataList.Clear();
            tempFileDataList.AddRange(this.saveGameToggleSet.GetSelectedItems());
            if (tempFileDataList.Count == 1)
            {
                if (Game.Instance.RunStatus == RunStatus.GameStart)
                {
                    string newLocation = Configuration.CurrentDirectory + "Save/" + tempFileDataList[0].Filename + ".sav";
                    string[] lines = System.IO.File.ReadAllLines(newLocation);
                    // A dumpable save has a first line starting with "COMP" and the
                    // GZip-compressed body on the second line; any other file gets the popup
                    // instead.
                    if (lines.Length > 1 && lines[0].StartsWith("COMP"))
                    {
                        string compressedText = lines[1];
                        string decompressedText = Compressor.DecompressStringGZip( compressedText, false );

                        compressedText = null;

                        // The output sits next to the save with ".dmp" appended, so "game1.sav"
                        // dumps to "game1.sav.dmp".
                        newLocation += ".dmp";

                        // Both writes below append, so an earlier dump is deleted first; otherwise
                        // the new text would be added after the old one.
                        if (File.Exists(newLocation)) File.Delete(newLocation);

                        Configuration.AppendTextToFile(newLocation, lines[0] + "\n", 0);
                        Configuration.AppendTextToFile(newLocation, decompressedText, 0);
                        // Asks the runtime for a full garbage collection once the compressed text
                        // reference has been dropped.
                        System.GC.Collect();
                    }
                    else
                    {
                        Game.Instance.ShowModelessPopup("Could not dump", "Dump file is from too old of a version of the game to dump.");
                    }
                     
                }
            }
            
        });

        this.AddLabel(20, 20, "");

        this.AddButton(100, 26, Language.Current.GetValue("Cancel"), delegate()
        {
            // Cancel only hides the window; the list and selection are left as they are.
            ShouldBeDrawnNextGUIFrame = false;
        });
        
        
        this.AddLabel(20, 20, "");

        

        this.AddButton(100, 26, Language.Current.GetValue("Delete"), delegate()
        {
            Game.Instance.PlaySound("TabChange", SoundType.Interface);

            tempFileDataList.Clear();
            tempFileDataList.AddRange(this.saveGameToggleSet.GetSelectedItems());
            // Delete needs exactly one selected save; zero or several selections show the popup
            // and do nothing else.
            if (tempFileDataList.Count != 1)
            {
                Game.Instance.ShowModelessPopup(Language.Current.GetValue("NoSave"), Language.Current.GetValue("DeleteNoSaveSelected"));

                return;
            }

            string fileToDelete = tempFileDataList[0].Filename;
            // The file is deleted only if the user confirms, and the folder is then re-read so the
            // list no longer shows it.
            ConfirmPopup.Instance.Show("DeleteSave '" + fileToDelete + "'?", delegate()
            {
                System.IO.File.Delete(Configuration.CurrentDirectory + "Save/" + fileToDelete + ".sav");

                this.SubclassPreShow();
            }, null);
        });

        this.AddLabel(20, 20, "");

        

        this.AddButton(140, 26, Language.Current.GetValue("SortByDate"), delegate()
        {
            // Flips the stored sort setting and rebuilds the list at once in the new order.
            Game.Instance.GameSettings.LastShowSaveLoadByDate = !Game.Instance.GameSettings.LastShowSaveLoadByDate;
            this.SubclassPreShow();
        });

        this.AddLabel(20, 20, "");
        
        this.AddButton(140, 26, Language.Current.GetValue("Load"), delegate()
        {
            this.HandleRequestToActuallyLoadGame();
        });

        this.EndRow();

        this.SetFromControls();
    }

    #endregion

    #region SubclassPreShow
    private static readonly List<ZenmevelButtonFileDataSet.FileData> tempFileDataList = new List<ZenmevelButtonFileDataSet.FileData>();
    protected override void SubclassPreShow()
    {
        // Any exception while reading the folder is swallowed, and the list keeps its previous
        // items because SetItems is not reached.
        try
        {
            String savePath = Configuration.CurrentDirectory + "Save/";
            if (!Directory.Exists(savePath))
                Directory.CreateDirectory(savePath);
            String[] files = Directory.GetFiles(savePath, "*.sav");

            tempFileDataList.Clear();
            foreach (String file in files)
            {
                // Each entry holds the file name without path or extension plus its last write
                // time; the extension is added back whenever a path is rebuilt.
                tempFileDataList.Add(new ZenmevelButtonFileDataSet.FileData(Path.GetFileNameWithoutExtension(file), File.GetLastWriteTime(file)));
            }

            // When date sorting is off, the order is whatever Directory.GetFiles returns.
            if (Game.Instance.GameSettings.LastShowSaveLoadByDate)
            {
                tempFileDataList.Sort(delegate(ZenmevelButtonFileDataSet.FileData s1, ZenmevelButtonFileDataSet.FileData s2)
                {
                    // Comparing s2 against s1 puts the newest file first; files with equal times
                    // fall back to ascending name order.
                    int dateCompare = s2.LastUpdated.CompareTo(s1.LastUpdated);
                    if (dateCompare != 0)
                        return dateCompare;
                    else
                        return s1.Filename.CompareTo(s2.Filename);
                });
            }

            this.saveGameToggleSet.SetItems(tempFileDataList);
        }
        catch (System.Exception)
        {
            //Don't care, not worth it
        }
    }
    #endregion

    #region PreGUI

    protected override bool SubclassPreRender()
    {
        this.CenterWindow();

        // Keeps the dump button tied to the debug flag on every frame the window renders.
        this.dumpButton.IsVisible = Game.Instance.DebugOutputOn;

        return true;
    }

    #endregion

    /// <summary>
    /// Loads the single selected save. Zero or several selections, or a RunStatus other than
    /// GameStart, return without doing anything and leave the window open.
    /// </summary>
    private void HandleRequestToActuallyLoadGame()
    {
        tempFileDataList.Clear();
        tempFileDataList.AddRange(this.saveGameToggleSet.GetSelectedItems());
        if (tempFileDataList.Count != 1)
        {
            return;
        }

        if (Game.Instance.RunStatus == RunStatus.GameStart)
        {
            // The window is hidden before the load call, so it is not left showing over the loaded
            // game.
            this.ShouldBeDrawnNextGUIFrame = false;

            Game.Instance.DoLoadGame(Configuration.CurrentDirectory + "Save/" + tempFileDataList[0].Filename + ".sav");
        }
    }
}
