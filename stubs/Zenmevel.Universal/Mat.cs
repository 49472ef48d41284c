using System;

// Working replacement for the maker's general library, written from its callers: fixed-point
// maths helpers.
public static class Mat
{
    public static readonly FInt Zero = 0;
    public static readonly FInt One = 1;

    public static FInt DegreesToRadiansF(int Degrees)
    {
        return FInt.FromRaw((long)Math.Round(Degrees * Math.PI / 180.0 * FInt.Scale));
    }

    public static FInt Sin(FInt Radians)
    {
        return FInt.FromRaw((long)Math.Round(Math.Sin(Radians.ToDoubleNonSim()) * FInt.Scale));
    }

    public static FInt Cos(FInt Radians)
    {
        return FInt.FromRaw((long)Math.Round(Math.Cos(Radians.ToDoubleNonSim()) * FInt.Scale));
    }

    /// <summary>
    /// A point at a random angle and a random distance in [MinDistance, MaxDistance) from Center.
    /// </summary>
    public static ZenmevelPoint GetRandomPointFromCircleCenter(Random Rand, ZenmevelPoint Center, int MinDistance, int MaxDistance, bool IsNonSim)
    {
        FInt angle = DegreesToRadiansF(Rand.Next(0, 360));
        int distance = Rand.Next(MinDistance, MaxDistance);
        return ZenmevelPoint.Create(Center.X + (distance * Cos(angle)).IntValue, Center.Y + (distance * Sin(angle)).IntValue);
    }
}
