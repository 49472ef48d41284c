/*
 * Holds one alert line and measures its text width only once, in the base constructor, using the
 * default LightNormal font. The other constructors chain into that one and then add a click
 * action, a hover action, target and source images with their colours, or a single fleet ship
 * type. Changing Message or MessageFont later leaves MessageWidth unchanged.
 */
using System;
using UnityEngine;

/// <summary>
/// One line of the alerts window: a message, its colour and what a click or hover does.
/// </summary>
public class IncomingWaveInfo
{
    public string Message;
    /// <summary>
    /// Field initializers run before the constructor body, so GetTextWidth measures with this font.
    /// </summary>
    public FontType MessageFont = FontType.LightNormal;
    public Color MessageColor;
    public Planet Planet;
    public Action ClickDelegate;
    public Action MouseoverDelegate;
    public ForegroundObjectType WaveSingleFleetShipType = ForegroundObjectType.None;
    public int MessageWidth;

    public GameImage TargetImage;
    public GameImage TargetBorderImage;
    public Color TargetColor;
    public GameImage SourceImage;
    public GameImage SourceBorderImage;
    public Color SourceColor;

    public IncomingWaveInfo(string Message, Color MessageColor, Planet Planet)
    {
        this.Message = Message;
        this.MessageColor = MessageColor;
        this.Planet = Planet;
        this.MessageWidth = ZenmevelGUIManager.Instance.GetTextWidth(Message, MessageFont);
    }

    public IncomingWaveInfo(string Message, Color MessageColor, Action ClickDelegate)
        : this(Message, MessageColor, (Planet)null)
    {
        this.ClickDelegate = ClickDelegate;
    }

    public IncomingWaveInfo(string Message, Color MessageColor, Planet Planet, Action MouseoverDelegate)
        : this(Message, MessageColor, Planet)
    {
        this.MouseoverDelegate = MouseoverDelegate;
    }

    public IncomingWaveInfo(string Message, GameImage TargetImage, GameImage TargetBorderImage, Color TargetColor,
        GameImage SourceImage, GameImage SourceBorderImage, Color SourceColor, Planet Planet, Color MessageColor)
        : this(Message, MessageColor, Planet)
    {
        this.TargetImage = TargetImage;
        this.TargetBorderImage = TargetBorderImage;
        this.TargetColor = TargetColor;
        this.SourceImage = SourceImage;
        this.SourceBorderImage = SourceBorderImage;
        this.SourceColor = SourceColor;
    }

    public IncomingWaveInfo(string Message, GameImage TargetImage, GameImage TargetBorderImage, Color TargetColor,
        GameImage SourceImage, GameImage SourceBorderImage, Color SourceColor, Planet Planet, Color MessageColor, ForegroundObjectType WaveSingleFleetShipType)
        : this(Message, TargetImage, TargetBorderImage, TargetColor, SourceImage, SourceBorderImage, SourceColor, Planet, MessageColor)
    {
        this.WaveSingleFleetShipType = WaveSingleFleetShipType;
    }
}
