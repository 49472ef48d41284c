/*
 * Builds the entries of the give-resources context menu: one toggle entry for each other player
 * who may be given resources, then a metal amount entry, an execute entry and a back entry.
 * Refresh reads the public indicated flags and metal amount on each call and compares them with a
 * snapshot kept from the previous call. It rebuilds the item list only when something changed or a
 * full refresh is forced, and returns true only in that case.
 */
using UnityEngine;

public class GiveResourcesContextMenuItemSet : ContextMenuItemSet<ContextMenuItem>
{
    #region Instance

    public static readonly GiveResourcesContextMenuItemSet Instance = new GiveResourcesContextMenuItemSet();

    #endregion

    #region vars

    /// <summary>
    /// Indexed by player ordinal 0 to 7; its length has to stay 8 to match the fixed loops in
    /// Refresh.
    /// </summary>
    public bool[] IsIndicated_ByPlayerOrdinal = new bool[8];

    public int AmountOfMetalToGive = 0;

    /// <summary>
    /// Snapshot of the indicated flags taken by the previous Refresh, used only to detect changes.
    /// </summary>
    private bool[] lastIsIndicated_ByPlayerOrdinal = new bool[8];

    private int lastAmountOfMetalToGive = 0;

    #endregion

    #region constructor

    private GiveResourcesContextMenuItemSet()
    {
        this.InputContext = global::InputContext.ContextMenu_GiveResources;
    }

    #endregion

    #region Refresh

    public override bool Refresh(bool ForceFullRefresh)
    {
        bool needsFullRefresh;
        if (ForceFullRefresh)
        {
            needsFullRefresh = true;
        }
        else
        {
            // An unforced refresh rebuilds when the amount differs from the snapshot or when any
            // flag does.
            needsFullRefresh = this.lastAmountOfMetalToGive != this.AmountOfMetalToGive;

            if (!needsFullRefresh)
            {
                for (int i = 0; i < 8; i++)
                {
                    if (this.lastIsIndicated_ByPlayerOrdinal[i] != this.IsIndicated_ByPlayerOrdinal[i])
                    {
                        needsFullRefresh = true;
                        break;
                    }
                }
            }
        }

        // The snapshot is copied on every call, forced or not, so the next unforced call compares
        // against what was just built.
        this.lastAmountOfMetalToGive = this.AmountOfMetalToGive;
        for (int i = 0; i < 8; i++)
            this.lastIsIndicated_ByPlayerOrdinal[i] = this.IsIndicated_ByPlayerOrdinal[i];

        if (needsFullRefresh)
        {
            MenuItems.Clear();

            for (int i = 0; i < 8; i++)
            {
                // The player this process draws the UI for never gets an entry.
                if (Game.Instance.GetLocalPlayerNumber(GetLocalPlayerCallType.WhichPlayerIsThisProcessShowingTheUIFor) == i)
                    continue;

                Player player = Game.Instance.players[i];
                // Skipped players leave gaps, so an entry's position in the menu need not match
                // its ordinal; the key bind carries the ordinal instead.
                if (!player.GetMayBeGivenResourcesOrShips())
                    continue;

                KeyBind keyBind = GiveResourcesContextMenuItemSet.GetKeyBindForTogglingGivingToPlayerNumber(i);

                this.MenuItems.Add(new KeyBindContextMenuItem(keyBind,
                                    (this.IsIndicated_ByPlayerOrdinal[i] ? "*" : "") + player.Name));
            }

            // One entry carries both the increase and decrease binds; its label is the localized
            // "Metal" plus ":" and the amount, such as "Metal:250".
            this.MenuItems.Add(new KeyBindContextMenuItem(KeyBind.ContextMenu_GiveResources_IncreaseMetal, KeyBind.ContextMenu_GiveResources_DecreaseMetal,
                                                          Language.Current.GetValue("Metal") + ":" + this.AmountOfMetalToGive));

            this.MenuItems.Add(new KeyBindContextMenuItem(KeyBind.ContextMenu_GiveResources_ExecuteGive,
                 KeyBindData.GetDataForBind(KeyBind.ContextMenu_GiveResources_ExecuteGive).Name));

            //Back:
            this.MenuItems.Add(new SwitchMenuContextMenuItem(TopLevelContextMenuItemSet.Instance, Language.Current.GetValue("ContextMenu_Back")));

            return true;
        }

        return false;
    }

    /// <summary>
    /// Maps ordinal 0 to 7 onto the ToggleGivingToPlayer1 to 8 binds (ordinal 2 gives Player3); any
    /// ordinal out of range gives KeyBind.None.
    /// </summary>
    private static KeyBind GetKeyBindForTogglingGivingToPlayerNumber(int PlayerNumber)
    {
        if (PlayerNumber < 0 || PlayerNumber >= 8)
            return KeyBind.None;

        switch (PlayerNumber)
        {
            case 0:
                return KeyBind.ContextMenu_GiveResources_ToggleGivingToPlayer1;
            case 1:
                return KeyBind.ContextMenu_GiveResources_ToggleGivingToPlayer2;
            case 2:
                return KeyBind.ContextMenu_GiveResources_ToggleGivingToPlayer3;
            case 3:
                return KeyBind.ContextMenu_GiveResources_ToggleGivingToPlayer4;
            case 4:
                return KeyBind.ContextMenu_GiveResources_ToggleGivingToPlayer5;
            case 5:
                return KeyBind.ContextMenu_GiveResources_ToggleGivingToPlayer6;
            case 6:
                return KeyBind.ContextMenu_GiveResources_ToggleGivingToPlayer7;
            case 7:
                return KeyBind.ContextMenu_GiveResources_ToggleGivingToPlayer8;
        }
        return KeyBind.None;
    }

    #endregion
}
