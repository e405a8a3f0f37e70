/*
 * An immutable pair of CssLength2 values used as an x/y point. It gives the same value equality
 * through its typed, interface and object overloads, with a matching hash. Construction goes
 * through Create, which rejects unitless non-zero lengths, and Zero is the origin.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Immutable ordered pair of X and Y coordinates.
/// </summary>
internal struct CoordinatePoint : IEquatable<CoordinatePoint>, IEquatableText, IEquatable<IEquatableText>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 x;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 y;

    private CoordinatePoint(CssLength2 x, CssLength2 y)
    {
        this.x = x;
        this.y = y;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CoordinatePoint Zero = new CoordinatePoint(CssLength2.Zero, CssLength2.Zero);

    public CssLength2 X()
    {
        return this.x;
    }

    public CssLength2 Y()
    {
        return this.y;
    }

    /// <summary>
    /// Returns true only when both coordinates are zero, as with Zero.
    /// </summary>
    public bool HashKey()
    {
        return this.x.IsZero() && this.y.IsZero();
    }

    public override string ToString()
    {
        return this.x.ToString() + " " + this.y.ToString();
    }

    public bool Equals(CoordinatePoint other)
    {
        return this.x.Equals(other.x) && this.y.Equals(other.y);
    }

    /// <summary>
    /// Only a boxed CoordinatePoint can match. Any other IEquatableText, or null, gives false.
    /// </summary>
    public bool Equals(IEquatableText other)
    {
        if (other == null)
            return false;
        if (!(other is CoordinatePoint))
            return false;
        return this.Equals((CoordinatePoint)other);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if (!(obj is CoordinatePoint))
            return false;
        return this.Equals((CoordinatePoint)obj);
    }

    public override int GetHashCode()
    {
        // Multiplying the x hash by 397 before the XOR means swapped coordinates, such as (a, b)
        // and (b, a), usually hash differently.
        return (this.x.GetHashCode() * 397) ^ this.y.GetHashCode();
    }

    public static bool operator ==(CoordinatePoint left, CoordinatePoint right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(CoordinatePoint left, CoordinatePoint right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Throws ArgumentOutOfRangeException for a unitless non-zero length on either axis, checking x
    /// before y.
    /// </summary>
    public static CoordinatePoint Create(CssLength2 xCoordinate, CssLength2 yCoordinate)
    {
        if (xCoordinate.IsUnitlessNonZero())
            throw new ArgumentOutOfRangeException("xCoordinate", xCoordinate, "x-coordinate cannot be a unitless non-zero value");
        if (yCoordinate.IsUnitlessNonZero())
            throw new ArgumentOutOfRangeException("yCoordinate", yCoordinate, "y-coordinate cannot be a unitless non-zero value");
        return new CoordinatePoint(xCoordinate, yCoordinate);
    }
}
