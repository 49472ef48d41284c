/// <summary>
/// GUI enumerations whose members number from zero in declared order; CustomGUIStyle.MAX is the
/// count that sizes the skin's custom style array.
/// </summary>
public enum WindowOrderTier
{
    Bottom,
    Normal,
    Top,
}

public enum ClickType
{
    None,
    Left,
    Right,
}

public enum TooltipLinePriorityType
{
    Normal,
    DropdownItem,
}

public enum FontType
{
    LightNormal,
    LightNormalNowrap,
    ChatText,
}

public enum CustomGUIStyle
{
    AlertLine,
    MskEdge,
    MAX,
}

public enum InputContext
{
    None,
    ContextMenu_TopLevel,
    ContextMenu_GiveResources,
}

public enum LobbySettingAccessibility
{
    Normal,
    ShowButLock,
    LockAndDoNotShow,
}
