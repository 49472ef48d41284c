/*
 * Describes what a GUI row draws: main and secondary text, each with colour, font and offset, and
 * bottom, middle and top image layers with tints. GetNextFree returns a new value with every field
 * set to its default, and callers overwrite only the fields they need.
 * GetTextureByColorAndSideLength builds a tinted square copy of a texture once for each texture,
 * colour and size, then returns that cached copy on later calls.
 */
using System.Collections.Generic;

using UnityEngine;

public struct ZenmevelGUIContent
{
    public string Text;
    public UnityEngine.Color TextMainColor;
    public FontType TextFont;
    public ZenmevelPoint TextOffset;

    public string SecondaryText;
    public UnityEngine.Color SecondaryTextMainColor;
    public FontType SecondaryTextFont;
    public ZenmevelPoint SecondaryTextOffset;

    public Texture2D BottomImage;
    public UnityEngine.Color BottomImageDiffuseColor;
    public ZenmevelPoint BottomImageOffset;

    public Texture2D MiddleImage;
    public UnityEngine.Color MiddleImageDiffuseColor;
    
    public Texture2D TopImage;
    public UnityEngine.Color TopImageDiffuseColor;


    public static ZenmevelGUIContent GetNextFree()
    {
        // As a struct local, every field has to be assigned before the value is returned, which is
        // why every field is set here explicitly.
        ZenmevelGUIContent returnVal;
        
        returnVal.Text = "";
        returnVal.TextMainColor = ColorMath.AlmostWhite;
        returnVal.TextFont = FontType.LightNormal;
        returnVal.TextOffset = ZenmevelPoint.ZeroZeroInstance;

        // The secondary text defaults to null, unlike the main text, which defaults to an empty
        // string.
        returnVal.SecondaryText = null;
        returnVal.SecondaryTextMainColor = ColorMath.AlmostWhite;
        returnVal.SecondaryTextFont = FontType.LightNormal;
        returnVal.SecondaryTextOffset = ZenmevelPoint.ZeroZeroInstance;

        returnVal.BottomImage = null;
        returnVal.BottomImageDiffuseColor = ColorMath.White;
        returnVal.BottomImageOffset = ZenmevelPoint.ZeroZeroInstance;

        returnVal.MiddleImage = null;
        returnVal.MiddleImageDiffuseColor = ColorMath.White;

        returnVal.TopImage = null;
        returnVal.TopImageDiffuseColor = ColorMath.White;   //No offset--top image is there to decorate

        return returnVal;
    }

    public static ZenmevelGUIContent GetNextFree(string Text)
    {
        ZenmevelGUIContent content = GetNextFree();
        content.Text = Text;
        return content;
    }

    /// <summary>
    /// Cache of tinted masks scaled to a square of the side length, keyed by source texture, then
    /// color, then side length; entries are never removed.
    /// </summary>
    private static readonly Dictionary<Texture2D, Dictionary<Color, Dictionary<int, Texture2D>>> texturesByColorAndSideLength = new Dictionary<Texture2D, Dictionary<Color, Dictionary<int, Texture2D>>>();

    /// <summary>
    /// A null texture returns null before the cache is touched; otherwise the nested dictionaries
    /// are created on demand at each level.
    /// </summary>
    public static Texture2D GetTextureByColorAndSideLength(Texture2D Original, Color Color, int SideLength)
    {
        if (Original == null)
            return null;

        if (!texturesByColorAndSideLength.ContainsKey(Original))
            texturesByColorAndSideLength[Original] = new Dictionary<Color, Dictionary<int, Texture2D>>();
        Dictionary<Color, Dictionary<int, Texture2D>> byColor = texturesByColorAndSideLength[Original];

        // Colours are matched exactly as keys, so colours that differ even slightly each get their
        // own cached textures.
        if (!byColor.ContainsKey(Color))
            byColor[Color] = new Dictionary<int, Texture2D>();
        Dictionary<int, Texture2D> bySideLength = byColor[Color];

        if (!bySideLength.ContainsKey(SideLength))
        {
            // The mask is built from the requested colour combined with an alpha of 0.4.
            Texture2D mask = ColorMath.CreateTextureColorMask(Original, ColorMath.FromAlphaAndColor(Color, 0.4f), true);
            Texture2D sized = new Texture2D(SideLength, SideLength);
            // Nearest-neighbour resampling by integer division: with a 64-pixel-wide mask and a
            // side length of 32, column 5 reads mask column 10.
            for (int y = 0; y < SideLength; y++)
                for (int x = 0; x < SideLength; x++)
                    sized.SetPixel(x, y, mask.GetPixel(x * mask.width / SideLength, y * mask.height / SideLength));
            // Apply uploads the SetPixel changes to the texture before it is cached and returned.
            sized.Apply();
            bySideLength[SideLength] = sized;
        }

        return bySideLength[SideLength];
    }
}
