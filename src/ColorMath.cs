/*
 * Holds named colours, a table of border colours read by enum value, and packing of a colour into
 * one int. Textures are filled or masked pixel by pixel with SetPixel and uploaded with a single
 * Apply at the end. Solid 16 by 16 textures are cached by colour. Every LayerTextureIntoTexture
 * overload passes its defaults on to the last one, which blends each source pixel into the
 * destination according to the layer type.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named colours and pixel work on textures.
/// </summary>
public static class ColorMath
{
    public static Color White = new Color(1f, 1f, 1f, 1f);
    public static Color AlmostWhite = new Color(0.94f, 0.94f, 0.94f, 1f);
    public static Color LightestGray = new Color(0.85f, 0.85f, 0.85f, 1f);
    public static Color LightGreen = new Color(0.56f, 0.93f, 0.56f, 1f);
    public static Color LightViolet = new Color(0.8f, 0.6f, 1f, 1f);
    public static Color LightSkyBlue = new Color(0.53f, 0.81f, 0.98f, 1f);
    public static Color Red = new Color(1f, 0f, 0f, 1f);
    public static Color LightRed = new Color(1f, 0.5f, 0.5f, 1f);
    public static Color IndianRed = new Color(0.8f, 0.36f, 0.36f, 1f);
    public static Color Orange = new Color(1f, 0.65f, 0f, 1f);
    public static Color Yellow = new Color(1f, 1f, 0f, 1f);
    public static Color OrangeRed = new Color(1f, 0.27f, 0f, 1f);
    public static Color LightYellow = new Color(1f, 1f, 0.6f, 1f);

    /// <summary>
    /// Entry i belongs to the BorderColor value i, so a value past the last of these 14 entries
    /// throws.
    /// </summary>
    private static readonly Color[] borderColors =
    {
        new Color(0f, 0f, 0f, 1f), new Color(0.2f, 0.5f, 1f, 1f), new Color(0.2f, 0.8f, 0.2f, 1f), new Color(1f, 0.85f, 0.1f, 1f),
        new Color(0.7f, 0.3f, 1f, 1f), new Color(0.1f, 0.9f, 0.9f, 1f), new Color(1f, 0.5f, 0f, 1f), new Color(1f, 0.4f, 0.7f, 1f),
        new Color(0.6f, 0.4f, 0.2f, 1f), new Color(0.9f, 0.1f, 0.1f, 1f), new Color(0.6f, 0f, 0f, 1f), new Color(0.6f, 0.6f, 0.6f, 1f),
        new Color(1f, 1f, 1f, 1f), new Color(1f, 1f, 0f, 1f),
    };

    /// <summary>
    /// The key is the colour as passed, before its alpha is forced to 1, so colours that differ
    /// only in alpha get separate textures that look the same.
    /// </summary>
    private static readonly Dictionary<Color, Texture2D> solidTextures = new Dictionary<Color, Texture2D>();

    private static int ToByte(float Value)
    {
        // Math.Round rounds halves to even: 0.5 gives 127.5, which rounds to 128. Results outside
        // 0 to 255 are clamped.
        int result = (int)System.Math.Round(Value * 255f);
        return result < 0 ? 0 : result > 255 ? 255 : result;
    }

    /// <summary>
    /// r, g, b and a as bytes, r highest.
    /// </summary>
    public static int SerializeToInt(Color Color)
    {
        // Any r byte of 128 or more sets the sign bit: White packs to 0xFFFFFFFF, which is -1.
        return (ToByte(Color.r) << 24) | (ToByte(Color.g) << 16) | (ToByte(Color.b) << 8) | ToByte(Color.a);
    }

    /// <summary>
    /// The colour's r, g and b with an alpha of 0-255.
    /// </summary>
    public static Color FromARGB(int Alpha, Color Color)
    {
        // Alpha is not clamped, so 128 gives about 0.502 and 510 gives 2.
        return new Color(Color.r, Color.g, Color.b, Alpha / 255f);
    }

    public static Color FromAlphaAndColor(Color Color, float Alpha)
    {
        return new Color(Color.r, Color.g, Color.b, Alpha);
    }

    public static Color GetColorFromBorderColor(BorderColor Border)
    {
        return borderColors[(int)Border];
    }

    public static Texture2D CreateColoredTexture(int Width, int Height, Color Color, bool IsNonSim)
    {
        Texture2D texture = new Texture2D(Width, Height);
        for (int y = 0; y < Height; y++)
            for (int x = 0; x < Width; x++)
                texture.SetPixel(x, y, Color);
        // Apply runs once after all pixels are set, uploading the texture in a single step.
        texture.Apply();
        return texture;
    }

    /// <summary>
    /// The source's shape in the given colour: every pixel takes the colour, with the source
    /// pixel's alpha times the colour's alpha.
    /// </summary>
    public static Texture2D CreateTextureColorMask(Texture2D Source, Color Color, bool IsNonSim)
    {
        Texture2D mask = new Texture2D(Source.width, Source.height);
        for (int y = 0; y < Source.height; y++)
            for (int x = 0; x < Source.width; x++)
                mask.SetPixel(x, y, new Color(Color.r, Color.g, Color.b, Source.GetPixel(x, y).a * Color.a));
        mask.Apply();
        return mask;
    }

    public static Texture2D GetSolidColorTexture_SideLength16_Alpha1(Color Color)
    {
        Texture2D texture;
        if (!solidTextures.TryGetValue(Color, out texture))
        {
            texture = CreateColoredTexture(16, 16, FromAlphaAndColor(Color, 1f), false);
            solidTextures[Color] = texture;
        }
        return texture;
    }

    public static void LayerTextureIntoTexture(Texture2D Source, Texture2D Destination, TextureLayerType LayerType, float Unused, bool Apply, bool IsNonSim)
    {
        // These overloads place the source at the origin and use White as the mask colour.
        LayerTextureIntoTexture(Source, Destination, LayerType, Unused, Apply, 0, 0, White, IsNonSim);
    }

    public static void LayerTextureIntoTexture(Texture2D Source, Texture2D Destination, TextureLayerType LayerType, float Unused, bool Apply, Color MaskColor, bool IsNonSim)
    {
        LayerTextureIntoTexture(Source, Destination, LayerType, Unused, Apply, 0, 0, MaskColor, IsNonSim);
    }

    public static void LayerTextureIntoTexture(Texture2D Source, Texture2D Destination, TextureLayerType LayerType, float Unused, bool Apply, int X, int Y, bool IsNonSim)
    {
        LayerTextureIntoTexture(Source, Destination, LayerType, Unused, Apply, X, Y, White, IsNonSim);
    }

    /// <summary>
    /// Layers the source into the destination with its bottom-left corner at X, Y (pixels outside
    /// the destination are left out). CopyOver lays the source over the destination by the
    /// source's alpha (a half-clear pixel on a clear one keeps its colour); Diffuse multiplies
    /// the destination by the source, blended by the source's alpha; CopyOverColorMask lays the
    /// source's shape in MaskColor over the destination.
    /// </summary>
    public static void LayerTextureIntoTexture(Texture2D Source, Texture2D Destination, TextureLayerType LayerType, float Unused, bool Apply, int X, int Y, Color MaskColor, bool IsNonSim)
    {
        for (int sy = 0; sy < Source.height; sy++)
        {
            int dy = Y + sy;
            // The offset may be negative or overhang, so bounds are checked per row and per column
            // rather than clipped beforehand.
            if (dy < 0 || dy >= Destination.height)
                continue;
            for (int sx = 0; sx < Source.width; sx++)
            {
                int dx = X + sx;
                if (dx < 0 || dx >= Destination.width)
                    continue;
                Color s = Source.GetPixel(sx, sy);
                Color d = Destination.GetPixel(dx, dy);
                Color top;
                switch (LayerType)
                {
                    case TextureLayerType.Diffuse:
                        // Diffuse keeps the destination's alpha, and a white source leaves the
                        // destination's colour unchanged.
                        top = new Color(d.r * s.r, d.g * s.g, d.b * s.b, d.a);
                        break;
                    case TextureLayerType.CopyOverColorMask:
                        // The mask colour's alpha is ignored; the source adds only its alpha,
                        // through k.
                        top = new Color(MaskColor.r, MaskColor.g, MaskColor.b, 1f);
                        break;
                    default:
                        top = s;
                        break;
                }
                // a is the standard "over" alpha. Red at alpha 0.5 on a clear pixel gives a = 0.5
                // and k = 1, so the colour stays pure red; on an opaque pixel it gives a = 1 and k
                // = 0.5, an even mix.
                float a = LayerType == TextureLayerType.Diffuse ? d.a : d.a + (1f - d.a) * s.a;
                float k = LayerType == TextureLayerType.Diffuse ? s.a : a > 0f ? s.a / a : 0f;
                Destination.SetPixel(dx, dy, new Color(d.r + (top.r - d.r) * k, d.g + (top.g - d.g) * k, d.b + (top.b - d.b) * k, a));
            }
        }
        // Passing false lets a caller layer several sources and upload only once.
        if (Apply)
            Destination.Apply();
    }
}
