/// <summary>
/// Enumerations for rendering: the final shader kinds, the shader, where a draw is anchored, the
/// layer it goes to, how texture layers combine, and the border colours.
/// </summary>
public enum FinalShaderType
{
    Normal,
    DontDrawAtAll,
    Additive,
    AdditiveDouble,
    Experimental,
    InverseAdditive,
    HSV,
    HSVAdditive,
}

public enum ShaderType
{
    Normal,
}

public enum DrawFrom
{
    TopLeft,
    CenterScreen,
}

public enum DrawLayer
{
    Background,
    Foreground,
}

public enum TextureLayerType
{
    CopyOver,
    Diffuse,
    CopyOverColorMask,
}

/// <summary>
/// The 14 border colours; the values index arrays of length 14.
/// </summary>
public enum BorderColor
{
    Border,
    Player1,
    Player2,
    Player3,
    Player4,
    Player5,
    Player6,
    Player7,
    Player8,
    AI1,
    AI2,
    Neutral,
    Highlight,
    Selected,
}
