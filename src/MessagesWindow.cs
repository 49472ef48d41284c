/*
 * Shows recent local messages, plus an optional frame-rate and render-statistics line, in a small
 * list near the top right of the screen. Every frame, PerformPreGUILogic decides whether the
 * window is drawn and rebuilds the static messageTextLines list from the GUI manager's local
 * messages. SubclassPreRender then sizes the list to its contents, places the window and hands it
 * those lines. Each message is given an expiry 10 seconds after it is first seen here. Expired
 * messages are filtered out of the list but not removed from the manager. Reinitializing for a new
 * game empties the line list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MessagesWindow : AbstractZenmevelWindow
{
    #region Instance and Constructor

    public static MessagesWindow Instance = new MessagesWindow();

    private MessagesWindow()
        : base(WindowOrderTier.Bottom)
    {
        this.IsPaletteStyleWindow = true;
        this.AllowsDragging = false;
    }

    #endregion

    #region SubclassReinitializeForNewGame

    protected override void SubclassReinitializeForNewGame()
    {
        messageTextLines.Clear();
    }

    #endregion

    #region SubclassInit

    private ZenmevelButtonTextlineSet buttonSet = null;

    protected override void SubclassInit()
    {
        // The list area starts at 300 by 115; 115 is also the height cap applied in
        // SubclassPreRender.
        this.buttonSet = this.AddButtonTextlineSet(300, 115, null, delegate (TextLine Item, bool IsDoubleClick)
        {
            if (Game.Instance == null)
                return;
            // While a tutorial runs, clicking a line whose descriptor is "E" is forwarded to the
            // tutorial as an Enter key press.
            if (Game.Instance.CurrentTutorial != null && Item.Descriptor == "E")
                Game.Instance.CurrentTutorial.OnEnterKeyPressed();

            if (ZenmevelMouseInput.NonGUIInstance.ForGUI_GetClickType() == ClickType.Left)
            {
                
            }
            else if (ZenmevelMouseInput.NonGUIInstance.ForGUI_GetClickType() == ClickType.Right)
            {
            }  
        }, delegate(TextLine Item)
        {
            // Each row draws the line's text plus its debug suffix, in the line's own colour and
            // font.
            ZenmevelGUIContent content = ZenmevelGUIContent.GetNextFree();
            content.Text = Item.DrawnText + Item.AddedText;
            content.TextMainColor = Item.InnerColor;
            content.TextFont = Item.DrawnFontType;
            return content;
        });
        // Hovering a row shows its full text as a tooltip line, which helps when a long row is
        // clipped.
        this.buttonSet.SetItemMouseoverDelegate( delegate(TextLine Item)
        {
            ZenmevelGUIManager.Instance.AddLineToNextTooltip(Item.DrawnText + Item.AddedText, TooltipLinePriorityType.Normal);
        });
        this.buttonSet.AlwaysShowScrollbar = true;

        this.buttonSet.CenterTextHorizontally = false;
        // Every row uses the MskEdge custom style from the current skin.
        this.buttonSet.SetGetGUIStyleForItemDelegate(delegate(TextLine Item)
        {
            return MainCameraLogic.Instance.CurrentSkin.customStyles[(int)CustomGUIStyle.MskEdge];
        });

        this.SetFromControls();
    }

    #endregion

    #region ResetScrollPosition

    /// <summary>
    /// Does nothing before SubclassInit has created the list.
    /// </summary>
    public void ResetScrollPosition()
    {
        if ( this.buttonSet != null )
            this.buttonSet.ResetScrollPosition();
    }

    #endregion

    #region PreGUI

    private static readonly List<TextLine> messageTextLines = new List<TextLine>();
    /// <summary>
    /// One TextLine is reused for the frame-rate line and for the blank placeholder line, so it is
    /// allocated at most once.
    /// </summary>
    private static TextLine fpsDisplayLine;
    public override void PerformPreGUILogic()
    {
        // The window is hidden while there is no game, in the lobby, while exporting the unit
        // chart, with RunStatus None, behind a HUD-suppressing window, or while the PopupID_Hide
        // bind is active.
        if ((Game.Instance == null) || Game.Instance.InLobby || Game.Instance.IsExportingUnitRelativeChart || Game.Instance.RunStatus == RunStatus.None || ZenmevelGUIManager.Instance.GetHasOpenGameHUDSuppressingWindow() || Game.Instance.ActiveKeyBinds[(int)KeyBind.PopupID_Hide])
        {
            this.ShouldBeDrawnNextGUIFrame = false;
            return;
        }

        // In galaxy view with no tutorial running, an already hidden window stays hidden without
        // rebuilding. A window that was visible falls through: the list is cleared, the next block
        // is skipped, and the count check below hides it.
        if ((Game.Instance.ShowGalaxyView  == true) && (this.ShouldBeDrawnNextGUIFrame == false) && (Game.Instance.CurrentTutorial == null))
            return;    //bad place to put this, but far better than what I'd have to do up top

        messageTextLines.Clear();
        
        if ((Game.Instance.ShowGalaxyView == false || Game.Instance.CurrentTutorial != null) && Game.Instance.IsHUDEnabled)
        {
            if (Game.Instance.GameSettings != null && Game.Instance.GameSettings.ShowFPSInChatLog)
            {
                if (fpsDisplayLine == null)
                    fpsDisplayLine = new TextLine("", "", FontType.ChatText, ColorMath.White, 700);
                // Fills the localized FPS format with the average frame rate to one decimal and
                // with indirect, direct, material-set and batch counts from the last render.
                fpsDisplayLine.SetDrawnText(String.Format(Language.FPS,
                                                                Game.AverageFramesPerSecond.ToString("0.0"),
                                                                DelayedRenderer.LastIndirect_RendererCount
                                                                + DelayedRenderer.LastIndirect_TextCount
                                                                + DelayedRenderer.LastExtraDrawCallCount,
                                                                DelayedRenderer.LastDirect_RendererCount + DelayedRenderer.LastDirect_TextCount,
                                                                DelayedRenderer.LastDirect_MaterialSetCount,
                                                                DelayedRenderer.LastIndirect_Batches,
                                                                DelayedRenderer.LastIndirect_BatchItems,
                                                                DelayedRenderer.LastDirect_Batches,
                                                                DelayedRenderer.LastDirect_BatchItems));
                MessagesWindow.messageTextLines.Add(fpsDisplayLine);
            }
            DateTime now = System.DateTime.Now;
            for ( int i = 0; i < ZenmevelGUIManager.Instance.LocalMessages.Count; i++ )
            {
                TextLine thisItem = ZenmevelGUIManager.Instance.LocalMessages[i];
                // Clears the new flag on every message on the first frame this window processes
                // it.
                if (thisItem.IsNew)
                    thisItem.IsNew = false;
                // The expiry is set only once, so a message first seen at time t shows until t
                // plus 10 seconds, whatever happens on later frames.
                if (!thisItem.IsDisplayUntilSet)
                {
                    thisItem.DisplayUntil = System.DateTime.Now.AddSeconds(10.0);
                    thisItem.IsDisplayUntilSet = true;
                }
            }
            TextLine line = null;
            for ( int i = 0; i < ZenmevelGUIManager.Instance.LocalMessages.Count; i++ )
            {
                line = ZenmevelGUIManager.Instance.LocalMessages[i];
                
                // Every message is checked against the single timestamp taken before the loops, so
                // all messages in a frame use the same cutoff.
                if ( line.DisplayUntil < now )
                    continue;

                // With debug output on, each line shows its remaining whole seconds and its expiry
                // flag, such as "  7,True"; otherwise the suffix is cleared.
                if (Game.Instance.DebugOutputOn)
                    line.AddedText = "  " + Math.Round((line.DisplayUntil - now).TotalSeconds, 0) + "," + line.IsDisplayUntilSet;
                else
                    line.AddedText = "";

                MessagesWindow.messageTextLines.Add(line);
            }

            if (Game.Instance.GameSettings != null && Game.Instance.GameSettings.ShowFPSInChatLog)
            {
                
            }
            else if (messageTextLines.Count == 0)
            {
                if (fpsDisplayLine == null)
                    fpsDisplayLine = new TextLine("", "", FontType.ChatText, ColorMath.White, 700);
                fpsDisplayLine.SetDrawnText(" ");
                MessagesWindow.messageTextLines.Add(fpsDisplayLine); //literally just use a single empty text line to get some empty space
            }
        }
        
        // The list can be empty here only when the HUD is disabled or the galaxy-view branch was
        // skipped, because the blank line fills every other case.
        if (messageTextLines.Count == 0)
        {
            this.ShouldBeDrawnNextGUIFrame = false;
        }
        else
        {
            this.ShouldBeDrawnNextGUIFrame = true;
        }
    }

    #endregion

    #region SubclassPreRender

    protected override bool SubclassPreRender()
    {
        // The list grows with its contents up to 115 pixels and scrolls beyond that.
        float desiredHeight = this.buttonSet.GetTotalHeightOfItems();
        if (desiredHeight > 115f)
            desiredHeight = 115f;
        this.buttonSet.SetHeight(desiredHeight);

        // The width starts from a 30 pixel minimum and widens to the widest line.
        int desiredWidth = 30;

        TextLine item;
        for (int i = 0; i < messageTextLines.Count; i++)
        {
            item = messageTextLines[i];

            //make sure that we have an actual width in the TextLine
            item.SetLastActualWidth();

            // Widths of 10000 or more are ignored, so such a value cannot stretch the window.
            if (item.LastActualWidth < 10000 && item.LastActualWidth > desiredWidth)
                desiredWidth = item.LastActualWidth;
        }

        // Adds 25 pixels to the widest text width, for the always-shown scrollbar and padding.
        this.buttonSet.SetWidth(desiredWidth + 20 + 5);
        this.SetFromControls();
        // Right-aligns the window 10 pixels from the screen edge with its bottom 175 pixels below
        // the top; a 100-pixel-high window gets y = 190 - 100 - 15 = 75.
        this.SetPosition(Game.Instance.ActualWidth - this.Bounds.width - 10.0f, 190f - this.Bounds.height - 15.0f);


        // Items are set after sizing, from the same list that PerformPreGUILogic rebuilt this
        // frame.
        this.buttonSet.SetItems(MessagesWindow.messageTextLines);

        return true;
    }

    #endregion
}
