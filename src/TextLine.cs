using System;
using UnityEngine;

/// <summary>
/// One line of text in a message list.
/// </summary>
public class TextLine
{
    public string Descriptor;
    public string DrawnText;
    public string AddedText = "";
    public Color InnerColor;
    public FontType DrawnFontType;
    public int MaxWidth;
    public bool IsNew = true;
    public bool IsDisplayUntilSet;
    public DateTime DisplayUntil;
    public int LastActualWidth;

    public TextLine(string Descriptor, string Text, FontType Font, Color Color, int MaxWidth)
    {
        this.Descriptor = Descriptor;
        this.DrawnText = Text;
        this.DrawnFontType = Font;
        this.InnerColor = Color;
        this.MaxWidth = MaxWidth;
    }

    public void SetDrawnText(string Text)
    {
        DrawnText = Text;
    }

    /// <summary>
    /// Measures the drawn and added text as they are now.
    /// </summary>
    public void SetLastActualWidth()
    {
        LastActualWidth = ZenmevelGUIManager.Instance.GetTextWidth(DrawnText + AddedText, DrawnFontType);
    }
}
