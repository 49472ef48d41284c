/*
 * Singleton for the top-level context menu. Refresh rebuilds the item list only when forced or
 * empty, and returns true only when it rebuilt. The list holds a give-resources keybind entry, a
 * galaxy-layout keybind entry only while the galaxy view shows, and a back entry.
 */
using System;
using System.Linq;

using UnityEngine;
using Zenmevel.Specs.BonusAndFootnoteSpecs;
using Zenmevel.Universal;

public class TopLevelContextMenuItemSet : ContextMenuItemSet<ContextMenuItem>
{
	/// <summary>
	/// Private, so Instance is the only object of this type.
	/// </summary>
	private TopLevelContextMenuItemSet()
	{
		this.InputContext = global::InputContext.ContextMenu_TopLevel;
	}

	public override bool Refresh( bool ForceFullRefresh )
	{
		// ShowGalaxyView is read only at rebuild, so a change to it shows only after a forced
		// refresh or after the list has been emptied.
		if (ForceFullRefresh || MenuItems.Count <= 0)
		{
			MenuItems.Clear();
			MenuItems.Add( new KeyBindContextMenuItem( KeyBind.ContextMenu_TopLevel_OpenGiveResourcesContextMenu,
				KeyBindData.GetDataForBind( KeyBind.ContextMenu_TopLevel_OpenGiveResourcesContextMenu ).Name ) );
			if (Game.Instance.ShowGalaxyView)
				MenuItems.Add( new KeyBindContextMenuItem( KeyBind.ContextMenu_TopLevel_OpenContextMenu_SwitchGalaxyLayout,
					KeyBindData.GetDataForBind( KeyBind.ContextMenu_TopLevel_OpenContextMenu_SwitchGalaxyLayout ).Name ) );

			MenuItems.Add( new SwitchMenuContextMenuItem( null, Language.Current.GetValue( "ContextMenu_Back" ) ) );
			return true;
		}
		return false;
	}

	public static readonly TopLevelContextMenuItemSet Instance = new TopLevelContextMenuItemSet();
}
