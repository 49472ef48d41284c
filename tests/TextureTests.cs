/*
 * Checks image handling: far-zoom icons built from a colour, a border, an icon and an optional
 * overlay, with their per-colour GUI textures and shared 4x4 atlas of cells; the cache that
 * returns an existing icon; the material picked for a shader type; tinted GUI textures; and how a
 * toggle takes a click. Pixels are compared as their RGBA strings, and draws as the text lines the
 * renderer records in Draws.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TextureTests
{
    private static readonly Color Orange = new Color(1f, 0.5f, 0f, 1f);

    // A 4x4 grey icon whose top-right pixel is half clear, and a border that is only its bottom row.
    private static GameImage Icon()
    {
        Texture2D icon = ColorMath.CreateColoredTexture(4, 4, new Color(0.5f, 0.5f, 0.5f, 1f), false);
        icon.SetPixel(3, 3, new Color(1f, 1f, 1f, 0.5f));
        return new GameImage(icon);
    }

    private static GameImage Border()
    {
        Texture2D border = ColorMath.CreateColoredTexture(4, 4, new Color(0, 0, 0, 0), false);
        ColorMath.LayerTextureIntoTexture(ColorMath.CreateColoredTexture(4, 1, ColorMath.White, false), border, TextureLayerType.CopyOver, 0f, true, false);
        return new GameImage(border);
    }

    /// <summary>
    /// GetPixel's ToString gives text like RGBA(0.5, 0.25, 0, 1), so colours are compared as text
    /// with its rounding.
    /// </summary>
    private static string Px(Texture2D Texture, int X, int Y)
    {
        return Texture.GetPixel(X, Y).ToString();
    }

    [Fact]
    public void FarZoomIconShowsIconMaskAndBorderInGuiTextureAndAtlasCell()
    {
        TestGame.Start();
        List<string> draws = Game.Instance.renderer.Draws;
        GameImage border = Border();
        FarZoomIcon icon = FarZoomIcon.GetFarZoomIcon(Orange, border, Icon(), null, 0);

        TestGame.Frames(1);
        icon.RenderGUI(10, 20, BorderColor.Player5);
        TestGame.Frames(1);
        Texture2D gui = icon.BorderColorTexturesForGUI[(int)BorderColor.Player5].Texture;
        // Player5 is index 5 in the per-colour GUI textures, and the last recorded draw is that
        // texture at the given point.
        Assert.Equal("gui image " + icon.BorderColorTexturesForGUI[5].id + " at 10,20", draws.Last());
        Assert.Equal(1, DelayedRenderer.LastDirect_RendererCount);
        // Grey 0.5 times the orange mask 1, 0.5, 0 gives 0.5, 0.25, 0 at full alpha.
        Assert.Equal("RGBA(0.5, 0.25, 0, 1)", Px(gui, 1, 2));    // icon times its colour mask
        Assert.Equal("RGBA(1, 0.75, 0.5, 0.5)", Px(gui, 3, 3));  // half-clear pixel keeps its colour, half tinted
        Assert.Equal("RGBA(0.1, 0.9, 0.9, 1)", Px(gui, 2, 0));   // border row in Player5's colour

        // Player5 is colour 5: row 1, column 1 of the 4x4 atlas, rows filled from the top down.
        icon.Render(Game.Instance.renderer, 100, 50, BorderColor.Player5, 255, 0f, ColorMath.White, DrawLayer.Foreground);
        // Cells are 4x4, so cell 5 spans x 4 to 7 and, counting rows from the top of the 16-high
        // texture, y 8 to 11; GUI pixel 1,2 lands at 5,10, 3,3 at 7,11 and 2,0 at 6,8.
        GameImageIndexer cell = icon.BorderColorTexturesBase[5];
        Texture2D atlas = cell.Image.Texture;
        Assert.Equal("image " + cell.Image.id + " cell 5 at 100,50 RGBA(1, 1, 1, 1)", draws.Last());
        Assert.Equal(16, atlas.height);
        Assert.Equal(Px(gui, 1, 2), Px(atlas, 5, 10));
        Assert.Equal(Px(gui, 3, 3), Px(atlas, 7, 11));
        Assert.Equal(Px(gui, 2, 0), Px(atlas, 6, 8));
        // Pixel 1,13 lies in cell 0, which no render has filled yet, so it is still clear.
        Assert.Equal("RGBA(0, 0, 0, 0)", Px(atlas, 1, 13));
        // Rendering with the Border colour fills cell 0 of the same atlas; its border row, here
        // pixel 1,12, comes out black.
        icon.Render(Game.Instance.renderer, 0, 0, BorderColor.Border, 255, 0f, ColorMath.White, DrawLayer.Foreground);
        Assert.Same(atlas, icon.BorderColorTexturesBase[0].Image.Texture);
        Assert.Equal("RGBA(0.5, 0.25, 0, 1)", Px(atlas, 1, 13));
        Assert.Equal("RGBA(0, 0, 0, 1)", Px(atlas, 1, 12));

        // The same colour, border and icon instances return the cached icon.
        Assert.Same(icon, FarZoomIcon.GetFarZoomIcon(Orange, border, icon.IconImage, null, 0));
    }

    [Fact]
    public void FarZoomIconCacheKeyUsesColourImagesAndNonZeroOffsetOnly()
    {
        GameImage border = Border(), image = Icon(), overlay = Icon();
        FarZoomIcon icon = FarZoomIcon.GetFarZoomIcon(Orange, border, image, overlay, 0);

        // Each call changes one argument: both non-zero offsets, another colour, fresh border and
        // icon instances with the same pixels, and a dropped overlay each give a new icon, so
        // images count by instance, not by content.
        Assert.NotSame(icon, FarZoomIcon.GetFarZoomIcon(Orange, border, image, overlay, -3));
        Assert.NotSame(icon, FarZoomIcon.GetFarZoomIcon(Orange, border, image, overlay, 2));
        Assert.NotSame(icon, FarZoomIcon.GetFarZoomIcon(ColorMath.Red, border, image, overlay, 0));
        Assert.NotSame(icon, FarZoomIcon.GetFarZoomIcon(Orange, Border(), image, overlay, 0));
        Assert.NotSame(icon, FarZoomIcon.GetFarZoomIcon(Orange, border, Icon(), overlay, 0));
        Assert.NotSame(icon, FarZoomIcon.GetFarZoomIcon(Orange, border, image, null, 0));
    }

    [Fact]
    public void FarZoomIconDrawsNothingUntilReadyAndFadeBelow255ReplacesAlpha()
    {
        TestGame.Start();
        List<string> draws = Game.Instance.renderer.Draws;
        // An image with no texture yet; SetTexture fills it later.
        GameImage image = new GameImage((Texture2D)null);
        FarZoomIcon icon = FarZoomIcon.GetFarZoomIcon(Orange, Border(), image, null, 0);
        int count = draws.Count;

        icon.Render(Game.Instance.renderer, 0, 0, BorderColor.AI1, 100, 0f, ColorMath.White, DrawLayer.Foreground);
        icon.RenderGUI(0, 0, BorderColor.AI1);
        // Neither render call records a draw while the icon image has no texture.
        Assert.Equal(count, draws.Count);

        image.SetTexture(Icon().Texture);
        Color grey = new Color(0.5f, 0.5f, 0.5f, 1f);
        // A fade of 100 replaces the tint's alpha of 1 with 100/255, printed as 0.392.
        icon.Render(Game.Instance.renderer, 0, 0, BorderColor.AI1, 100, 0f, grey, DrawLayer.Foreground);
        Assert.EndsWith("RGBA(0.5, 0.5, 0.5, 0.392)", draws.Last());
        // At 255 the tint's own alpha is kept.
        icon.Render(Game.Instance.renderer, 0, 0, BorderColor.AI1, 255, 0f, grey, DrawLayer.Foreground);
        Assert.EndsWith("RGBA(0.5, 0.5, 0.5, 1)", draws.Last());
    }

    // An image whose file failed to load: it has no texture.
    private class FailedImage : IGameImage
    {
        public int ID => 0;
        public int SpriteHalfWidth => 0;
        public int SpriteWidth => 0;
        public bool IsTextureReady => false;
        public bool HasFailedToLoad => true;
        public void CheckIfNeedsToLoad() { }
        public Texture2D GetTexture() => null;
    }

    [Fact]
    public void FarZoomIconDrawsWithoutBorderAndWithAnOverlayThatFailedToLoad()
    {
        TestGame.Start();
        List<string> draws = Game.Instance.renderer.Draws;
        GameImage image = Icon();
        // One icon has no border, the other a border and an overlay that failed to load; both must
        // still draw their GUI texture and atlas cell.
        foreach (FarZoomIcon icon in new[] { FarZoomIcon.GetFarZoomIcon(Orange, null, image, null, 0), FarZoomIcon.GetFarZoomIcon(Orange, Border(), image, new FailedImage(), 0) })
        {
            icon.RenderGUI(0, 0, BorderColor.AI1);
            Assert.Equal("gui image " + icon.BorderColorTexturesForGUI[(int)BorderColor.AI1].id + " at 0,0", draws.Last());
            icon.Render(Game.Instance.renderer, 0, 0, BorderColor.AI1, 255, 0f, ColorMath.White, DrawLayer.Foreground);
            Assert.StartsWith("image " + icon.BorderColorTexturesBase[(int)BorderColor.AI1].Image.id + " cell", draws.Last());
        }
    }

    [Fact]
    public void GetMaterialPicksKindByShaderTypeArgumentAndSetting()
    {
        TestGame.Start();
        GameImage image = Icon();
        // Materials are named by kind and image id, so the name tells which kind was picked.
        string Kind(FinalShaderType Type, bool Immediate) => Game.Instance.GetMaterial(image, Type, Immediate).name;

        Assert.Equal("HSVAdditive " + image.id, Kind(FinalShaderType.HSVAdditive, true));
        Assert.Equal("Additive " + image.id, Kind(FinalShaderType.Additive, false));
        Assert.Equal("InverseAdditive " + image.id, Kind(FinalShaderType.InverseAdditive, false));
        Assert.Equal("NormalDelayed " + image.id, Kind(FinalShaderType.Normal, false));
        // DontDrawAtAll still gets the normal immediate material when immediate is asked for.
        Assert.Equal("NormalImmediate " + image.id, Kind(FinalShaderType.DontDrawAtAll, true));
        Assert.Same(image.Texture, Game.Instance.GetMaterial(image, FinalShaderType.HSV, false).mainTexture);
        // An image with no texture gets no material.
        Assert.Null(Game.Instance.GetMaterial(new GameImage((Texture2D)null), FinalShaderType.Normal, true));

        // With OnlyDoDirectDraws on, a delayed request gets the immediate material; with
        // GameSettings null it is delayed again.
        Game.Instance.GameSettings.OnlyDoDirectDraws = true;
        Assert.Equal("NormalImmediate " + image.id, Kind(FinalShaderType.Normal, false));
        Game.Instance.GameSettings = null;
        Assert.Equal("NormalDelayed " + image.id, Kind(FinalShaderType.Normal, false));
        TestGame.Start();
    }

    [Fact]
    public void TintedTextureIsMadeOncePerTextureColourAndSide()
    {
        Texture2D original = Icon().Texture;
        // The result is cached by texture instance, colour and side length.
        Texture2D tinted = ZenmevelGUIContent.GetTextureByColorAndSideLength(original, Orange, 16);

        Assert.Same(tinted, ZenmevelGUIContent.GetTextureByColorAndSideLength(original, Orange, 16));
        Assert.NotSame(tinted, ZenmevelGUIContent.GetTextureByColorAndSideLength(original, Orange, 8));
        Assert.NotSame(tinted, ZenmevelGUIContent.GetTextureByColorAndSideLength(original, ColorMath.Red, 16));
        Assert.NotSame(tinted, ZenmevelGUIContent.GetTextureByColorAndSideLength(Icon().Texture, Orange, 16));
        Assert.Null(ZenmevelGUIContent.GetTextureByColorAndSideLength(null, Orange, 16));
        // Pixels take the tint's colour; corner 15,15, drawn from the source's half-clear
        // top-right pixel, has half the alpha of corner 0,0.
        Assert.Equal("RGBA(1, 0.5, 0, 0.4)", Px(tinted, 0, 0));
        Assert.Equal("RGBA(1, 0.5, 0, 0.2)", Px(tinted, 15, 15));
    }

    [Theory]
    [InlineData(true, true, true)]
    [InlineData(true, false, false)]
    [InlineData(false, true, false)]
    public void ToggleClickFlipsUnlessVetoedOrDisabled(bool Enabled, bool Allow, bool Expected)
    {
        TestGame.Start();
        ZenmevelToggle toggle = new ZenmevelToggle();
        toggle.childBounds = new Rect(0, 0, 100, 20);
        toggle.IsEnabled = Enabled;
        toggle.SetLabelText("Fast ships");
        List<bool> asked = new List<bool>();
        toggle.SetChangedDelegate(NewValue => { asked.Add(NewValue); return Allow; });

        // One hand-made frame: the release is read while only the toggle renders, then the input
        // frame ends.
        Input.SetMousePosition(15, 15);
        Input.ReleaseMouseButton(0);
        GUI.BeginFrame();
        toggle.Render(new Rect(10, 10, 300, 300), Vector2.zero, Input.mousePosition);
        Input.EndFrame();

        Assert.Equal(Expected, toggle.GetIsOn());
        // The delegate is asked with the proposed new value only when the toggle is enabled, and
        // its answer decides whether the flip is kept.
        Assert.Equal(Enabled ? new[] { true } : new bool[0], asked);
        // The label sits at 30,17 and is 80 wide: 20 right and 7 down from the render rect's 10,10
        // corner, and the toggle's 100 width less 20.
        Assert.Equal(new Rect(30, 17, 80, 20).ToString(), TestGame.Find("Fast ships").Value.Rect.ToString());
    }
}
