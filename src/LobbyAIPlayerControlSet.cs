/*
 * Builds and runs one lobby row of dropdowns for an AI player: primary and secondary AI type,
 * difficulty, color and handicap. The constructor creates the selects in the parent window, and
 * every change callback goes to HandleChangeToAIPlayer. On the host, that method copies all the
 * selections onto Game.Instance.players[PlayerNumber] and broadcasts them. Initialize refills the
 * two type lists and keeps the earlier picks. The accessibility setters enable or disable the
 * selects, and the text and tooltip delegates hide values under LockAndDoNotShow.
 * UpdatePositionForPreRender runs each frame to lay out and show or hide the secondary select.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenmevel.Universal;

public class LobbyAIPlayerControlSet
{
	/// <summary>
	/// Index into Game.Instance.players that this row edits; 9 also gets special placement in
	/// UpdatePositionForPreRender.
	/// </summary>
	public readonly int PlayerNumber;

	private LobbySettingAccessibility accessibility_AIType;
	private LobbySettingAccessibility accessibility_AIDifficulty;
	private LobbySettingAccessibility accessibility_Handicap;

	/// <summary>
	/// The setter also enables both type selects only for Normal, so the secondary select shares
	/// the primary's lock state; it reads the select fields, so it can only be used after
	/// construction.
	/// </summary>
	public LobbySettingAccessibility Accessibility_AIType
	{
		get { return this.accessibility_AIType; }
		set {
			this.accessibility_AIType = value;
			this.PlayerAITypeSelect.IsEnabled = this.accessibility_AIType == LobbySettingAccessibility.Normal;
			this.PlayerSecondaryAITypeSelect.IsEnabled = this.accessibility_AIType == LobbySettingAccessibility.Normal;
		}
	}
	public LobbySettingAccessibility Accessibility_AIDifficulty
	{
		get { return this.accessibility_AIDifficulty; }
		set {
			this.accessibility_AIDifficulty = value;
			this.PlayerAIDifficultySelect.IsEnabled = this.accessibility_AIDifficulty == LobbySettingAccessibility.Normal;
		}
	}
	public LobbySettingAccessibility Accessibility_AIHandicap
	{
		get { return this.accessibility_Handicap; }
		set {
			this.accessibility_Handicap = value;
			this.PlayerHandicapSelect.IsEnabled = this.accessibility_Handicap == LobbySettingAccessibility.Normal;
		}
	}
	public readonly ZenmevelSingleSelectDropdown<AITypeData> PlayerAITypeSelect;
	public readonly ZenmevelSingleSelectDropdown<AITypeData> PlayerSecondaryAITypeSelect;
	public readonly ZenmevelSingleSelectDropdown<FInt> PlayerAIDifficultySelect;
	public readonly ZenmevelSingleSelectDropdown<Color> PlayerColorSelect;

	public readonly ZenmevelSingleSelectDropdown<int> PlayerHandicapSelect;

	public LobbyAIPlayerControlSet( AbstractZenmevelWindow ParentWindow, int PlayerNumber )
	{
		this.PlayerNumber = PlayerNumber;

		PlayerAITypeSelect = null;
		PlayerSecondaryAITypeSelect = null;
		PlayerAIDifficultySelect = null;
		PlayerColorSelect = null;
		PlayerHandicapSelect = null;
		// Backing fields are written directly, not through the properties, because the setters
		// touch selects that do not exist yet at this point.
		accessibility_AIType = LobbySettingAccessibility.Normal;
		accessibility_AIDifficulty = LobbySettingAccessibility.Normal;
		accessibility_Handicap = LobbySettingAccessibility.Normal;

		// The two type selects go into one vertical group so the secondary stacks under the
		// primary in the same column.
		ParentWindow.BeginVerticalGroupWithinRow();
		PlayerAITypeSelect = ParentWindow.AddSingleSelect<AITypeData>( 200, 26, null, (AITypeData Item, AITypeData OldItem ) =>
			{
				HandleChangeToAIPlayer();
			}, (AITypeData Item, bool IsForExpandedList ) =>
			{
				// Under LockAndDoNotShow the closed and expanded list show a hidden placeholder
				// instead of the AI name.
				if (Accessibility_AIType == LobbySettingAccessibility.LockAndDoNotShow)
					return Language.Current.GetValue( "HiddenByPreset_Inline" );
				else
					return Item.Name;
			});
		PlayerAITypeSelect.SetItemMouseoverDelegate( (AITypeData Item) =>
		{
			// A tooltip is added only when no dropdown is expanded or this one is, so hovering
			// here while another list is open adds nothing.
			if (ZenmevelGUIManager.Instance.ExpandedDropdown == null || ZenmevelGUIManager.Instance.ExpandedDropdown == this.PlayerAITypeSelect)
			{
				string text = "";
				// ShowButLock puts the lock notice and a blank line before the normal text;
				// LockAndDoNotShow gives only the hidden notice; Normal starts from an empty
				// string.
				switch( this.Accessibility_AIType )
				{
					case LobbySettingAccessibility.ShowButLock:
						text = Language.Current.GetValue( "LockedByPreset_Tooltip" ) + "\n\n";
						break;
					case LobbySettingAccessibility.LockAndDoNotShow:
						text = Language.Current.GetValue( "HiddenByPreset_Tooltip" );
						break;

				}
				// The type title, general description and the item's own description are skipped
				// when hidden, so the hidden notice stands alone.
				if (this.Accessibility_AIType != LobbySettingAccessibility.LockAndDoNotShow)
				{
					text +=
						Language.Current.GetValue( "TAIType" ) + "\n" +
						Language.Current.GetValue( "DAIType" ) + "\n" +
						Item.Description;
				}
				ZenmevelGUIManager.Instance.AddLineToNextTooltip( text, TooltipLinePriorityType.DropdownItem, ParentWindow.GetTooltipAnchorX(), ParentWindow.GetTooltipAnchorY() );
			}
		}
		);
		PlayerAITypeSelect.AmountToAddToPopupWidth = 100;

		// Unlike the primary select, this list holds a null entry at index 0 (see Initialize) that
		// means no secondary type.
		PlayerSecondaryAITypeSelect = ParentWindow.AddSingleSelect<AITypeData>( 200, 26, null, (AITypeData Item, AITypeData OldItem ) =>
		{
			HandleChangeToAIPlayer();
		}, (AITypeData Item, bool IsForExpandedList ) =>
		{
			// Null is tested first so the none entry still shows its own label even when the type
			// is hidden.
			if (Item == null)
				return Language.Current.GetValue( "AISecondaryType_None" );
			else if (Accessibility_AIType == LobbySettingAccessibility.LockAndDoNotShow)
				return Language.Current.GetValue( "HiddenByPreset_Inline" );
			else
				return Item.Name;
		} );
		PlayerSecondaryAITypeSelect.SetItemMouseoverDelegate( (AITypeData Item) =>
		{
			// No tooltip while the select is hidden or the splitting expansion option is off.
			if (this.PlayerSecondaryAITypeSelect.IsVisible == false)
				return;
			if (Game.Instance.Options.EnabledExpansions[ExpansionIndex.Option_IDSplittingAndStealing] == false)
				return;
			if (ZenmevelGUIManager.Instance.ExpandedDropdown == null || ZenmevelGUIManager.Instance.ExpandedDropdown == this.PlayerSecondaryAITypeSelect)
			{
				string text = "";
				// Uses the primary's Accessibility_AIType, since the secondary has no setting of
				// its own.
				switch (this.Accessibility_AIType)
				{
					case LobbySettingAccessibility.ShowButLock:
						text += Language.Current.GetValue( "LockedByPreset_Tooltip" ) + "\n\n";
						break;
					case LobbySettingAccessibility.LockAndDoNotShow:
						text += Language.Current.GetValue( "HiddenByPreset_Tooltip" );
						break;
				}
				if (this.Accessibility_AIType != LobbySettingAccessibility.LockAndDoNotShow)
				{
					text +=
						Language.Current.GetValue( "TAIType" ) + "\n" +
						Language.Current.GetValue( "SecondaryAIType" ) + "\n" +
						(Item == null ? "" : Item.Description);
				}
				ZenmevelGUIManager.Instance.AddLineToNextTooltip( text, TooltipLinePriorityType.DropdownItem, ParentWindow.GetTooltipAnchorX(), ParentWindow.GetTooltipAnchorY() );
			}
		}
		);
		PlayerSecondaryAITypeSelect.AmountToAddToPopupWidth = 100;
		ParentWindow.EndVerticalGroupWithinRow();

		// Items come from Configuration.ValidPlayerAIDifficulties, so no Initialize step refills
		// this list.
		PlayerAIDifficultySelect = ParentWindow.AddSingleSelect<FInt>( 90, 26, Configuration.ValidPlayerAIDifficulties, (FInt Item, FInt OldItem) =>
		{
			HandleChangeToAIPlayer();
		}, (FInt Item, bool IsForExpandedList) =>
		{
			if (Accessibility_AIDifficulty == LobbySettingAccessibility.LockAndDoNotShow)
				return Language.Current.GetValue( "HiddenByPreset_InlineShort" );
			else
				return Language.Current.GetValue( "AIDifficulty_" + Item.ToDoubleNonSim().ToString( "0.#" ) );
		} );
		PlayerAIDifficultySelect.SetItemMouseoverDelegate( (FInt Item) =>
		{
			if (ZenmevelGUIManager.Instance.ExpandedDropdown == null || ZenmevelGUIManager.Instance.ExpandedDropdown == this.PlayerAIDifficultySelect)
			{
				string text = "";
				switch( this.Accessibility_AIDifficulty )
				{
					case LobbySettingAccessibility.ShowButLock:
						text = Language.Current.GetValue( "LockedByPreset_Tooltip" ) + "\n\n";
						break;
					case LobbySettingAccessibility.LockAndDoNotShow:
						text = Language.Current.GetValue( "HiddenByPreset_Tooltip" );
						break;
				}
				if (this.Accessibility_AIDifficulty != LobbySettingAccessibility.LockAndDoNotShow)
				{
					text +=
						Language.Current.GetValue( "TAIDiff" ) + "\n" +
						Language.Current.GetValue( "DAIDiff" ) + "\n" +
						Language.Current.GetValue( "NAIDiff" );
				}
				ZenmevelGUIManager.Instance.AddLineToNextTooltip( text, TooltipLinePriorityType.DropdownItem, ParentWindow.GetTooltipAnchorX(), ParentWindow.GetTooltipAnchorY() );
			}
		}
		);
		PlayerAIDifficultySelect.AmountToAddToPopupWidth = 50;

		// Color items are drawn as a solid 16-pixel texture, not as text.
		PlayerColorSelect = ParentWindow.AddSingleSelect<Color>( 25, 26, Player.AvailableColors, (Color Item, Color OldItem ) =>
		{
			HandleChangeToAIPlayer();
		}, (Color Item, bool IsForExpandedList ) =>
		{
			return ColorMath.GetSolidColorTexture_SideLength16_Alpha1( Item );
		} );
		// Insets the swatch 3 pixels inside the 25-by-26 box.
		PlayerColorSelect.InternalContentDrawingOffsetX = 3;
		PlayerColorSelect.InternalContentDrawingOffsetY = 3;

		PlayerHandicapSelect = ParentWindow.AddSingleSelect<int>( 60, 26, Configuration.ValidPlayerHandicaps, (int Item, int OldItem) =>
		{
			HandleChangeToAIPlayer();
		}, (int Item, bool IsForExpandedList) =>
		{
			if (Accessibility_AIHandicap == LobbySettingAccessibility.LockAndDoNotShow)
				return Language.Current.GetValue( "HiddenByPreset_InlineShort" );
			else
				return Item.ToString() + "%";
		} );
		PlayerHandicapSelect.SetItemMouseoverDelegate( (int Item) =>
		{
			if (ZenmevelGUIManager.Instance.ExpandedDropdown == null || ZenmevelGUIManager.Instance.ExpandedDropdown == this.PlayerHandicapSelect)
			{
				string text = "";
				switch( this.Accessibility_AIHandicap )
				{
					case LobbySettingAccessibility.ShowButLock:
						text = Language.Current.GetValue( "LockedByPreset_Tooltip" ) + "\n\n";
						break;
					case LobbySettingAccessibility.LockAndDoNotShow:
						text = Language.Current.GetValue( "HiddenByPreset_Tooltip" );
						break;
				}
				if (this.Accessibility_AIHandicap != LobbySettingAccessibility.LockAndDoNotShow)
				{
					text +=
						Language.Current.GetValue( "THandicap" ) + "\n" +
						Language.Current.GetValue( "DHandicap" );
				}
				ZenmevelGUIManager.Instance.AddLineToNextTooltip( text, TooltipLinePriorityType.DropdownItem, ParentWindow.GetTooltipAnchorX(), ParentWindow.GetTooltipAnchorY() );
			}
		}
		);
	}

	/// <summary>
	/// Call after construction and whenever the available AI types may change; it can run again
	/// because it keeps the selections made so far.
	/// </summary>
	public void Initialize( bool IsFirstAIPlayer )
	{
		// The selections are captured before SetItems replaces the lists.
		AITypeData Selection1 = PlayerAITypeSelect.GetSelectedItem();
		AITypeData Selection2 = PlayerSecondaryAITypeSelect.GetSelectedItem();
		AITypeData.FillWorkingList( true, true, true, true, false, true, true, IsFirstAIPlayer );

		this.PlayerAITypeSelect.SetItems( AITypeData.WorkingList );
		if (Selection1 != null)
			this.PlayerAITypeSelect.SetSelectedItem( AITypeData.Dictionary[ (int)Selection1.AITypes[0] ] );
		// If nothing is selected (first call, or the old type could not be set) the select falls
		// back to BasicPlus.
		if (this.PlayerAITypeSelect.GetSelectedItem() == null)
			this.PlayerAITypeSelect.SetSelectedItem( AITypeData.Dictionary[(int)AIType.BasicPlus] );
		// ItemTextColors is keyed by list index, so the reused dictionary is cleared to drop
		// colors left from an earlier list.
		if (this.PlayerAITypeSelect.ItemTextColors == null)
			this.PlayerAITypeSelect.ItemTextColors = new Dictionary<int, Color>();
		else
			this.PlayerAITypeSelect.ItemTextColors.Clear();
		// Random types get light red and technologist types red; other indices get no entry.
		for (int i = 0; i < AITypeData.WorkingList.Count; i++)
		{
			if (AITypeData.WorkingList[i].IsRandom)
				this.PlayerAITypeSelect.ItemTextColors[i] = ColorMath.LightRed;
			else if (AITypeData.WorkingList[i].IsTechnologist)
				this.PlayerAITypeSelect.ItemTextColors[i] = ColorMath.Red;
		}

		// A null is put first as the none option, which shifts every real type up one index.
		List<AITypeData> list = new List<AITypeData>();
		list.Add( null );
		list.AddRange( AITypeData.WorkingList );
		this.PlayerSecondaryAITypeSelect.SetItems( list );
		if (Selection2 != null)
			this.PlayerSecondaryAITypeSelect.SetSelectedItem( AITypeData.Dictionary[ (int)Selection2.AITypes[0] ] );
		else
			this.PlayerSecondaryAITypeSelect.SetSelectedItem( null );
		if (this.PlayerSecondaryAITypeSelect.ItemTextColors == null)
			this.PlayerSecondaryAITypeSelect.ItemTextColors = new Dictionary<int, Color>();
		else
			this.PlayerSecondaryAITypeSelect.ItemTextColors.Clear();
		// The loop covers Count + 1 entries and reads WorkingList[i - 1]: with three types, index
		// 0 is the light yellow none entry and indices 1 to 3 match WorkingList[0] to [2].
		for (int i = 0; i < AITypeData.WorkingList.Count + 1; i++)
		{
			if (i == 0)
				this.PlayerSecondaryAITypeSelect.ItemTextColors[ i ] = ColorMath.LightYellow;
			else if (AITypeData.WorkingList[i - 1].IsRandom)
				this.PlayerSecondaryAITypeSelect.ItemTextColors[ i ] = ColorMath.LightRed;
			else if (AITypeData.WorkingList[i - 1].IsTechnologist)
				this.PlayerSecondaryAITypeSelect.ItemTextColors[ i ] = ColorMath.Red;
		}

	}

	/// <summary>
	/// Called by every select's change callback; it pushes the whole row's state at once, not only
	/// the field that changed.
	/// </summary>
	public void HandleChangeToAIPlayer()
	{
		// Only the host writes player state and broadcasts it; on other machines the selects
		// change nothing here.
		if (!Game.Instance.IsGameHostNonSim)
			return;
		Player player = Game.Instance.players[ this.PlayerNumber ];
		{
			AITypeData Selection = this.PlayerAITypeSelect.GetSelectedItem();
			if (Selection != null)
				player.AITypeData = Selection;
			else
			{
				// With no type selected the player gets Embarassing and the select is moved to its
				// first item.
				player.AITypeData = AITypeData.Dictionary[(int)AIType.Embarassing];
				this.PlayerAITypeSelect.SetSelectionToFirstItemIfCurrentlyNull();
			}
		}
		if (Game.Instance.Options.EnabledExpansions[ ExpansionIndex.Option_IDSplittingAndStealing ]) {
			AITypeData Selection = this.PlayerSecondaryAITypeSelect.GetSelectedItem();
			// A secondary pick replaces the player's data with a new combined AITypeData: the
			// primary's first type (set just above) then the secondary's first type. A null pick
			// leaves the single primary type.
			if (Selection != null)
			{
				List<AIType> types = new List<AIType>();
				types.Add( player.AITypeData.AITypes[0] );
				types.Add( Selection.AITypes[0] );
				player.AITypeData = new AITypeData( types );
			}
		}
		player.AIDifficulty = this.PlayerAIDifficultySelect.GetSelectedItem();
		player.Color = this.PlayerColorSelect.GetSelectedItem();
		player.HandicapInteger = this.PlayerHandicapSelect.GetSelectedItem();
		// The name is computed after type, difficulty, color and handicap are set, so it reflects
		// the new values.
		player.Name = player.ComputeAIPlayerName( false, false );

		// Each hide flag is true only under LockAndDoNotShow, carrying the lobby's hiding into
		// galaxy stats.
		player.HideAITypeOnGalaxyStats = Accessibility_AIType == LobbySettingAccessibility.LockAndDoNotShow;
		player.HideAIDifficultyOnGalaxyStats = Accessibility_AIDifficulty == LobbySettingAccessibility.LockAndDoNotShow;
		player.HideHandicapOnGalaxyStats = Accessibility_AIHandicap == LobbySettingAccessibility.LockAndDoNotShow;

		// Sent last so the update carries every field set above.
		Game.Instance.SendPlayerUpdate( this.PlayerNumber, -1, false );
	}

	public void UpdatePositionForPreRender()
	{
		bool idSplittingIsOn = Game.Instance.Options.EnabledExpansions[ ExpansionIndex.Option_IDSplittingAndStealing ];
		// Player 9 does not keep its own row position; it is stacked 2 pixels under control set
		// 0's type select, or under set 0's secondary select when splitting is on and that select
		// is visible.
		if (PlayerNumber == 9)
		{
			if (!idSplittingIsOn)
			{
				PlayerAITypeSelect.childBounds.y = LobbyPlayer.Instance.AIPlayerControlSets[0].PlayerAITypeSelect.childBounds.yMax + 2;
			}
			else
			{
				PlayerAITypeSelect.childBounds.y = LobbyPlayer.Instance.AIPlayerControlSets[0].PlayerSecondaryAITypeSelect.childBounds.yMax + 2;
			}
			// The other selects of player 9 are moved to the same y so the row stays level.
			PlayerAIDifficultySelect.childBounds.y = this.PlayerAITypeSelect.childBounds.y;
			PlayerColorSelect.childBounds.y = this.PlayerAITypeSelect.childBounds.y;
			PlayerHandicapSelect.childBounds.y = this.PlayerAITypeSelect.childBounds.y;
		}
		// Visibility follows the expansion option each frame, so turning it off hides the
		// secondary without rebuilding.
		this.PlayerSecondaryAITypeSelect.IsVisible = idSplittingIsOn;
		// The secondary select is enabled only when it is visible, this machine is the host and
		// the AI type is not locked.
		this.PlayerSecondaryAITypeSelect.IsEnabled = this.PlayerSecondaryAITypeSelect.IsVisible ? Game.Instance.IsGameHostNonSim && this.Accessibility_AIType == LobbySettingAccessibility.Normal : false;
		// Pins the secondary to the primary's x and 2 pixels under its bottom edge after any move
		// made above.
		this.PlayerSecondaryAITypeSelect.childBounds.x = PlayerAITypeSelect.childBounds.x;
		this.PlayerSecondaryAITypeSelect.childBounds.y = PlayerAITypeSelect.childBounds.yMax + 2;
	}
}
