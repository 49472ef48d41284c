/*
 * Runs the context menu each frame from the held key binds: a bind fires only on the frame it
 * becomes held, measured against wasHeld. The item buttons are created as needed, kept, and hidden
 * when the open set has fewer items. The give-resources state lives on the
 * GiveResourcesContextMenuItemSet singleton and is changed only through FireBind, whether it is
 * reached by a key or by a button.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the open context menu set's items at the mouse. The ContextMenu_Open bind opens the
/// top-level set in a running game. Choosing a key bind item fires its bind; a switch item opens
/// its set or closes the menu. A key pressed for a bind of the open set's items fires it the same
/// way: the give-resources binds toggle a player, change the amount and give.
/// </summary>
public class ContextMenuWindow : AbstractZenmevelWindow
{
    public static ContextMenuWindow Instance = new ContextMenuWindow();

    private const int MetalStep = 100;

    public ContextMenuItemSet<ContextMenuItem> OpenSet;
    private readonly List<ZenmevelButton> itemButtons = new List<ZenmevelButton>();
    /// <summary>
    /// This holds last frame's ActiveKeyBinds, so holding a key fires its bind once rather than
    /// every frame.
    /// </summary>
    private readonly bool[] wasHeld = new bool[(int)KeyBind.MAX];

    private ContextMenuWindow()
        : base(WindowOrderTier.Normal)
    {
        this.AllowsDragging = false;
    }

    protected override void SubclassReinitializeForNewGame()
    {
        Open(null);
        // There is one toggle for each player ordinal, 0 to 7.
        GiveResourcesContextMenuItemSet.Instance.IsIndicated_ByPlayerOrdinal = new bool[8];
        GiveResourcesContextMenuItemSet.Instance.AmountOfMetalToGive = 0;
    }

    protected override void SubclassInit()
    {
    }

    public void Open(ContextMenuItemSet<ContextMenuItem> Set)
    {
        OpenSet = Set;
        if (Set == null)
        {
            Hide();
            return;
        }
        // Opening asks for a full refresh; the refresh each frame passes false.
        Set.Refresh(true);
        // The menu's top-left corner goes to the mouse.
        SetPosition(Input.mousePosition.x, Input.mousePosition.y);
        Show();
    }

    /// <summary>
    /// Does what a key bind says; returns true when the bind belongs to the context menus.
    /// </summary>
    public bool FireBind(KeyBind Bind)
    {
        GiveResourcesContextMenuItemSet give = GiveResourcesContextMenuItemSet.Instance;
        if (Bind >= KeyBind.ContextMenu_GiveResources_ToggleGivingToPlayer1 && Bind <= KeyBind.ContextMenu_GiveResources_ToggleGivingToPlayer8)
        {
            // The range check and subtraction take the eight toggle binds as consecutive, Player1
            // first, giving ordinals 0 to 7.
            int ordinal = Bind - KeyBind.ContextMenu_GiveResources_ToggleGivingToPlayer1;
            give.IsIndicated_ByPlayerOrdinal[ordinal] = !give.IsIndicated_ByPlayerOrdinal[ordinal];
            return true;
        }
        switch (Bind)
        {
            case KeyBind.ContextMenu_GiveResources_IncreaseMetal:
                give.AmountOfMetalToGive += MetalStep;
                return true;
            case KeyBind.ContextMenu_GiveResources_DecreaseMetal:
                // The amount never goes below zero: 150 becomes 50, and 100 becomes 0.
                give.AmountOfMetalToGive = give.AmountOfMetalToGive > MetalStep ? give.AmountOfMetalToGive - MetalStep : 0;
                return true;
            case KeyBind.ContextMenu_GiveResources_ExecuteGive:
                int local = Game.Instance.GetLocalPlayerNumber(GetLocalPlayerCallType.WhichPlayerIsThisProcessShowingTheUIFor);
                for (int i = 0; i < 8; i++)
                {
                    // Players that are not selected, the local player, and players who may not be
                    // given resources are skipped; one command goes to each player left, and the
                    // amount and selections stay set afterwards.
                    if (!give.IsIndicated_ByPlayerOrdinal[i] || i == local || !Game.Instance.players[i].GetMayBeGivenResourcesOrShips())
                        continue;
                    GameCommand command = GameCommand.Create(GameCommandType.GiveMetal, false);
                    command.Fill(-1, give.AmountOfMetalToGive, local, -1, 0, 0, i);
                    Game.Instance.RequestGameCommand(command);
                }
                return true;
            case KeyBind.ContextMenu_TopLevel_OpenGiveResourcesContextMenu:
                Open(give);
                return true;
            case KeyBind.ContextMenu_TopLevel_OpenContextMenu_SwitchGalaxyLayout:
                return true;
        }
        return false;
    }

    public override void PerformPreGUILogic()
    {
        bool[] held = Game.Instance.ActiveKeyBinds;
        // The same bind opens a closed menu and closes an open one, but only in a running game
        // outside the lobby.
        if (held[(int)KeyBind.ContextMenu_Open] && !wasHeld[(int)KeyBind.ContextMenu_Open] && Game.Instance.RunStatus == RunStatus.Running && !Game.Instance.InLobby)
            Open(OpenSet == null ? TopLevelContextMenuItemSet.Instance : null);
        else if (OpenSet != null)
            foreach (ContextMenuItem item in OpenSet.MenuItems.ToArray())
            {
                KeyBindContextMenuItem keyItem = item as KeyBindContextMenuItem;
                if (keyItem != null && held[(int)keyItem.Bind] && !wasHeld[(int)keyItem.Bind])
                    FireBind(keyItem.Bind);
                if (keyItem != null && held[(int)keyItem.SecondBind] && !wasHeld[(int)keyItem.SecondBind])
                    FireBind(keyItem.SecondBind);
            }
        // The copy is made after every check, so the next frame compares against this frame.
        held.CopyTo(wasHeld, 0);
        if (OpenSet == null)
            return;
        OpenSet.Refresh(false);
        // Each new button keeps its index, and OpenSet is read only when the button is clicked, so
        // one button serves whichever set is open.
        while (itemButtons.Count < OpenSet.MenuItems.Count)
        {
            int index = itemButtons.Count;
            itemButtons.Add(AddButton(200, 22, "", delegate () { Choose(OpenSet.MenuItems[index]); }));
        }
        for (int i = 0; i < itemButtons.Count; i++)
        {
            itemButtons[i].IsVisible = i < OpenSet.MenuItems.Count;
            if (itemButtons[i].IsVisible)
                itemButtons[i].Text = OpenSet.MenuItems[i].Text;
        }
        // Hidden buttons are skipped, so the window shrinks to the buttons the set now uses.
        SetFromControls();
    }

    protected override bool SubclassPreRender()
    {
        return true;
    }

    /// <summary>
    /// Called by an item's button when it is chosen.
    /// </summary>
    public void Choose(ContextMenuItem Item)
    {
        KeyBindContextMenuItem keyItem = Item as KeyBindContextMenuItem;
        if (keyItem != null)
        {
            // A right click fires the second bind only if one exists; otherwise it fires the
            // first, like a left click.
            bool useSecond = keyItem.SecondBind != KeyBind.None && ZenmevelMouseInput.NonGUIInstance.ForGUI_GetClickType() == ClickType.Right;
            FireBind(useSecond ? keyItem.SecondBind : keyItem.Bind);
            return;
        }
        SwitchMenuContextMenuItem switchItem = Item as SwitchMenuContextMenuItem;
        // A switch item with a null target closes the menu through Open(null).
        if (switchItem != null)
            Open(switchItem.TargetSet);
    }
}
