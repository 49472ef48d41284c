// Working replacement for the maker's general library, written from its callers: integer
// points, rectangles and sizes, and a mutable pair.
public struct ZenmevelPoint
{
    public int X;
    public int Y;

    public static readonly ZenmevelPoint ZeroZeroInstance = Create(0, 0);

    public static ZenmevelPoint Create(int X, int Y)
    {
        ZenmevelPoint point;
        point.X = X;
        point.Y = Y;
        return point;
    }
}

public struct ZenmevelRectangle
{
    public int X;
    public int Y;
    public int Width;
    public int Height;

    public static ZenmevelRectangle Create(int X, int Y, int Width, int Height)
    {
        ZenmevelRectangle rectangle;
        rectangle.X = X;
        rectangle.Y = Y;
        rectangle.Width = Width;
        rectangle.Height = Height;
        return rectangle;
    }
}

public struct ZenmevelSize
{
    public int Width;
    public int Height;

    public static ZenmevelSize Create(int Width, int Height)
    {
        ZenmevelSize size;
        size.Width = Width;
        size.Height = Height;
        return size;
    }
}

public class RefPair<TLeft, TRight>
{
    public TLeft LeftItem;
    public TRight RightItem;

    public RefPair(TLeft LeftItem, TRight RightItem)
    {
        this.LeftItem = LeftItem;
        this.RightItem = RightItem;
    }
}
