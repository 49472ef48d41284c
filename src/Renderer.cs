using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stand-in for the renderer (drawing with the graphics card is not part of this program). Each
/// GetNextMat call returns a material for the texture whose name tells the kind it was made for,
/// and counts it; the Last* counters are the counts of the last finished frame.
/// </summary>
public static class DelayedRenderer
{
    public static int LastIndirect_RendererCount;
    public static int LastIndirect_TextCount;
    public static int LastExtraDrawCallCount;
    public static int LastDirect_RendererCount;
    public static int LastDirect_TextCount;
    public static int LastDirect_MaterialSetCount;
    public static int LastIndirect_Batches;
    public static int LastIndirect_BatchItems;
    public static int LastDirect_Batches;
    public static int LastDirect_BatchItems;

    public static int Indirect_RendererCount;
    public static int Direct_RendererCount;
    public static int Direct_MaterialSetCount;
    public static int Direct_TextCount;

    private static Material Make(string Kind, int ID, Texture2D Texture, bool IsDirect)
    {
        if (IsDirect)
        {
            Direct_RendererCount++;
            Direct_MaterialSetCount++;
        }
        else
            Indirect_RendererCount++;
        Material material = new Material();
        material.name = Kind + " " + ID;
        material.mainTexture = Texture;
        return material;
    }

    public static Material GetNextMatAdditive(int ID, Texture2D Texture) { return Make("Additive", ID, Texture, false); }
    public static Material GetNextMatAdditiveDouble(int ID, Texture2D Texture) { return Make("AdditiveDouble", ID, Texture, false); }
    public static Material GetNextMatExperimental(int ID, Texture2D Texture) { return Make("Experimental", ID, Texture, false); }
    public static Material GetNextMatInverseAdditive(int ID, Texture2D Texture) { return Make("InverseAdditive", ID, Texture, false); }
    public static Material GetNextMatHSV(int ID, Texture2D Texture) { return Make("HSV", ID, Texture, false); }
    public static Material GetNextMatHSVAdditive(int ID, Texture2D Texture) { return Make("HSVAdditive", ID, Texture, false); }
    public static Material GetNextMatNormalImmediate(int ID, Texture2D Texture) { return Make("NormalImmediate", ID, Texture, true); }
    public static Material GetNextMatNormalDelayed(int ID, Texture2D Texture) { return Make("NormalDelayed", ID, Texture, false); }

    /// <summary>
    /// Ends a frame: this frame's counts become the Last* counts.
    /// </summary>
    public static void EndFrame()
    {
        LastIndirect_RendererCount = Indirect_RendererCount;
        LastDirect_RendererCount = Direct_RendererCount;
        LastDirect_MaterialSetCount = Direct_MaterialSetCount;
        LastDirect_TextCount = Direct_TextCount;
        Direct_TextCount = 0;
        Indirect_RendererCount = 0;
        Direct_RendererCount = 0;
        Direct_MaterialSetCount = 0;
    }
}

/// <summary>
/// Stand-in for the renderer: draw calls are recorded in Draws, not drawn.
/// </summary>
public class UnityRenderer
{
    public readonly List<string> Draws = new List<string>();

    public void DrawImage(GameImageIndexer Image, int X, int Y, Color Color, ShaderType Shader, float RotationDegrees, DrawFrom From, DrawLayer Layer)
    {
        Game.Instance.GetMaterial(Image.Image, FinalShaderType.Normal, false);
        Draws.Add("image " + Image.Image.id + " cell " + Image.CellIndex + " at " + X + "," + Y + " " + Color);
    }

    public void DrawGUIImage(GameImage Image, float X, float Y)
    {
        Game.Instance.GetMaterial(Image, FinalShaderType.Normal, true);
        Draws.Add("gui image " + Image.id + " at " + X + "," + Y);
    }
}
