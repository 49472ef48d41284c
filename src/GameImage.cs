using UnityEngine;

/// <summary>
/// An image the game draws. Images are made from textures made in code; art files are not part
/// of this program, so an image named after a file is a blank placeholder that counts as ready.
/// </summary>
public interface IGameImage
{
    int ID { get; }
    int SpriteHalfWidth { get; }
    int SpriteWidth { get; }
    bool IsTextureReady { get; }
    bool HasFailedToLoad { get; }
    void CheckIfNeedsToLoad();
    Texture2D GetTexture();
}

public class GameImage : IGameImage
{
    private const int PlaceholderSize = 16;
    private static int lastID;

    public readonly int id;
    public readonly string Name;
    public Texture2D Texture;

    public GameImage(Texture2D Texture)
    {
        this.id = ++lastID;
        this.Texture = Texture;
    }

    public GameImage(string Name)
        : this(ColorMath.CreateColoredTexture(PlaceholderSize, PlaceholderSize, new Color(0, 0, 0, 0), false))
    {
        this.Name = Name;
    }

    public int ID { get { return id; } }
    public int SpriteWidth { get { return Texture == null ? 0 : Texture.width; } }
    public int SpriteHalfWidth { get { return SpriteWidth / 2; } }
    public bool IsTextureReady { get { return Texture != null; } }
    public bool HasFailedToLoad { get { return false; } }

    public void CheckIfNeedsToLoad()
    {
    }

    public Texture2D GetTexture()
    {
        return Texture;
    }

    public void SetTexture(Texture2D Texture)
    {
        this.Texture = Texture;
    }
}

/// <summary>
/// One cell of an atlas image: cells of CellSize pixels, counted from the top left, row by row,
/// four to a row.
/// </summary>
public class GameImageIndexer
{
    public readonly GameImage Image;
    public readonly int CellSize;
    public readonly int CellIndex;

    public GameImageIndexer(GameImage Image, int CellSize, int CellIndex)
    {
        this.Image = Image;
        this.CellSize = CellSize;
        this.CellIndex = CellIndex;
    }
}
