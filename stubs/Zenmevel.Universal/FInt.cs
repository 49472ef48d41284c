using System;

// Working replacement for the maker's general library, written from its callers: a fixed-point
// number with six decimal places, so results are the same on every machine.
public struct FInt : IEquatable<FInt>, IComparable<FInt>
{
    public const long Scale = 1000000;

    public long RawValue;

    public static FInt FromRaw(long RawValue)
    {
        FInt result;
        result.RawValue = RawValue;
        return result;
    }

    public static implicit operator FInt(int Value)
    {
        return FromRaw(Value * Scale);
    }

    /// <summary>
    /// The whole part, truncated toward zero: 2.7 gives 2 and -2.7 gives -2.
    /// </summary>
    public int IntValue { get { return (int)(RawValue / Scale); } }

    public double ToDoubleNonSim()
    {
        return (double)RawValue / Scale;
    }

    public static FInt operator +(FInt a, FInt b) { return FromRaw(a.RawValue + b.RawValue); }
    public static FInt operator -(FInt a, FInt b) { return FromRaw(a.RawValue - b.RawValue); }
    public static FInt operator *(FInt a, FInt b) { return FromRaw((long)((Int128)a.RawValue * b.RawValue / Scale)); }
    public static FInt operator /(FInt a, FInt b) { return FromRaw((long)((Int128)a.RawValue * Scale / b.RawValue)); }
    public static bool operator <=(FInt a, FInt b) { return a.RawValue <= b.RawValue; }
    public static bool operator >=(FInt a, FInt b) { return a.RawValue >= b.RawValue; }
    public static bool operator <(FInt a, FInt b) { return a.RawValue < b.RawValue; }
    public static bool operator >(FInt a, FInt b) { return a.RawValue > b.RawValue; }
    public static bool operator ==(FInt a, FInt b) { return a.RawValue == b.RawValue; }
    public static bool operator !=(FInt a, FInt b) { return a.RawValue != b.RawValue; }

    public bool Equals(FInt other) { return RawValue == other.RawValue; }
    public override bool Equals(object obj) { return obj is FInt && Equals((FInt)obj); }
    public override int GetHashCode() { return RawValue.GetHashCode(); }
    public int CompareTo(FInt other) { return RawValue.CompareTo(other.RawValue); }

    public override string ToString()
    {
        return ToDoubleNonSim().ToString("0.######", System.Globalization.CultureInfo.InvariantCulture);
    }
}
