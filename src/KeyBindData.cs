/*
 * On the first lookup, builds one entry for every KeyBind below MAX, each with its default key and
 * a display name. Later lookups return the cached entry. A name falls back to the enum name when
 * no language is loaded at build time, and it keeps that name afterwards.
 */
using UnityEngine;

/// <summary>
/// A key bind's display name and the key that holds it down.
/// </summary>
public class KeyBindData
{
    public readonly KeyBind Bind;
    public readonly string Name;
    public KeyCode Key;

    private static KeyBindData[] all;

    private KeyBindData(KeyBind Bind, KeyCode Key)
    {
        this.Bind = Bind;
        this.Key = Key;
        this.Name = Language.Current != null ? Language.Current.GetValue("KeyBind_" + Bind) : Bind.ToString();
    }

    public static KeyBindData GetDataForBind(KeyBind Bind)
    {
        if (all == null)
        {
            KeyCode[] keys = new KeyCode[(int)KeyBind.MAX];
            keys[(int)KeyBind.ContextMenu_Open] = KeyCode.Tab;
            // Maps the eight KeyBind members that follow ToggleGivingToPlayer1 to keys 1 through
            // 8, so offset 2 maps to Alpha3. This relies on both enums being consecutive.
            for (int i = 0; i < 8; i++)
                keys[(int)KeyBind.ContextMenu_GiveResources_ToggleGivingToPlayer1 + i] = KeyCode.Alpha1 + i;
            keys[(int)KeyBind.ContextMenu_GiveResources_IncreaseMetal] = KeyCode.Equals;
            keys[(int)KeyBind.ContextMenu_GiveResources_DecreaseMetal] = KeyCode.Minus;
            keys[(int)KeyBind.ContextMenu_GiveResources_ExecuteGive] = KeyCode.Return;
            keys[(int)KeyBind.ContextMenu_TopLevel_OpenGiveResourcesContextMenu] = KeyCode.G;
            keys[(int)KeyBind.ContextMenu_TopLevel_OpenContextMenu_SwitchGalaxyLayout] = KeyCode.L;
            keys[(int)KeyBind.MultiSelect_Toggle] = KeyCode.LeftControl;
            keys[(int)KeyBind.MultiSelect_Range] = KeyCode.LeftShift;
            keys[(int)KeyBind.PopupID_Hide] = KeyCode.H;
            // Binds not set above keep the array default, KeyCode.None.
            all = new KeyBindData[(int)KeyBind.MAX];
            for (int i = 0; i < all.Length; i++)
                all[i] = new KeyBindData((KeyBind)i, keys[i]);
        }
        return all[(int)Bind];
    }
}
