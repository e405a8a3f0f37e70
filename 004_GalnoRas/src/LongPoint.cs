/*
 * Holds an integer two-dimensional point whose ==, !=, AreEqual and Equals all compare X first and
 * then Y, so two points match only when both coordinates are equal.
 */
using System.Diagnostics;

struct LongPoint
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public long X;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public long Y;
    public LongPoint(long x, long y)
    {
        this.X = x;
        this.Y = y;
    }
    public LongPoint(double x, double y)
    {
        // The casts truncate toward zero, so (2.9, -2.9) becomes (2, -2).
        X = (long)x;
        Y = (long)y;
    }
    public LongPoint(LongPoint p)
    {
        X = p.X;
        Y = p.Y;
    }
    public static bool operator ==(LongPoint a, LongPoint b)
    {
        if(a.X!=b.X) return false;
        return (a.Y == b.Y);
    }
    public static bool operator !=(LongPoint a, LongPoint b)
    {
        if (a.X != b.X) return true;
        return !(a.Y==b.Y);
    }
    public static bool AreEqual(LongPoint a, LongPoint b)
    {
        if (a.X != b.X) return false;
        return (a.Y == b.Y);
    }
    public override bool Equals(object obj)
    {
        if (obj == null) return false;
        // Equality holds only for a boxed LongPoint; null or any other type gives false.
        if (obj is LongPoint)
        {
            LongPoint p = (LongPoint)obj;
            return (X == p.X) && (Y == p.Y);
        }
        return false;
    }
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
