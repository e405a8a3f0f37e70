/*
 * Holds a 2D point used as a key, with tolerance-based equality and ordering. X and Y match when
 * each differs by less than Geometry2.GetEpsilon(), and ordering sorts by X first, then Y. Flags,
 * an index and a coordinates array are carried along but never take part in comparison.
 */
using System;

internal class PointKey2 : IComparable<PointKey2>, IEquatable<PointKey2>
{
    private double[] coordinates;

    private int index;

    private double x;

    private double y;

    private int flags;

    internal PointKey2(double x, double y, int flags)
    {
        SetX(x);
        SetY(y);
        SetFlags(flags);
    }

    /// <summary>
    /// Copies flags, index and the coordinates array reference from source, so both keys share one
    /// array; source must not be null.
    /// </summary>
    internal PointKey2(double x, double y, PointKey2 source)
    {
        SetX(x);
        SetY(y);
        SetFlags(source.GetFlags());
        SetIndex(source.GetIndex());
        SetCoordinates(source.GetCoordinates());
    }

    internal double[] GetCoordinates()
    {
        return coordinates;
    }

    internal void SetCoordinates(double[] value)
    {
        coordinates = value;
    }

    internal int GetIndex()
    {
        return index;
    }

    internal void SetIndex(int value)
    {
        index = value;
    }

    /// <summary>
    /// Virtual, and Equals, CompareTo and GetHashCode all read coordinates through these getters,
    /// so an override changes how keys compare.
    /// </summary>
    internal virtual double GetX()
    {
        return x;
    }

    private void SetX(double value)
    {
        x = value;
    }

    internal virtual double GetY()
    {
        return y;
    }

    private void SetY(double value)
    {
        y = value;
    }

    internal int GetFlags()
    {
        return flags;
    }

    internal void SetFlags(int value)
    {
        flags = value;
    }

    /// <summary>
    /// object.Equals makes two nulls equal and one null unequal; otherwise the virtual Equals below
    /// decides.
    /// </summary>
    public static bool operator ==(PointKey2 left, PointKey2 right)
    {
        return object.Equals(left, right);
    }

    public static bool operator !=(PointKey2 left, PointKey2 right)
    {
        return !object.Equals(left, right);
    }

    public override bool Equals(object other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // Requires the exact same runtime type, so a derived instance never equals a base
        // PointKey2 with the same coordinates.
        if (other.GetType() != GetType())
        {
            return false;
        }

        return Equals((PointKey2)other);
    }

    public bool Equals(PointKey2 other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        return System.Math.Abs(GetX() - other.GetX()) < Geometry2.GetEpsilon() && System.Math
            .Abs(GetY() - other.GetY()) < Geometry2.GetEpsilon();
    }

    /// <summary>
    /// Points within epsilon on both axes return 0 through the == check, which routes to Equals.
    /// Otherwise X decides unless it is within epsilon, in which case Y does. Example: (1, 5)
    /// against (1 + epsilon/2, 3) returns 1, because X ties and 5 &gt; 3. other must not be null.
    /// </summary>
    public int CompareTo(PointKey2 other)
    {
        if (this == other)
        {
            return 0;
        }

        if (System.Math.Abs(GetX() - other.GetX()) < Geometry2.GetEpsilon())
        {
            if (System.Math.Abs(GetY() - other.GetY()) < Geometry2.GetEpsilon())
            {
                return 0;
            }

            if (GetY() < other.GetY())
            {
                return -1;
            }

            return 1;
        }

        if (GetX() < other.GetX())
        {
            return -1;
        }

        return 1;
    }

    public override int GetHashCode()
    {
        double value = GetX();
        int hash = value.GetHashCode();
        value = GetY();
        return hash ^ value.GetHashCode();
    }
}
