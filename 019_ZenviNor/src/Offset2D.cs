#pragma warning disable CS0659, CS0661, CS0660, CS0649, CS1591, CS0169

using System;

/// <summary>
/// Struct Point used for coordinates.
/// </summary>
public struct Offset2D : IEquatable<Offset2D>
{
    /// <summary>
    /// Default value, (0, 0).
    /// </summary>
    public static readonly Offset2D Empty;

    private float x;

    private float y;

    public Offset2D(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public bool IsZero()
    {
        return this.x == 0f && this.y == 0f;
    }

    public float GetX()
    {
        return x;
    }
    public void SetX(float x)
    {
        this.x = x;
    }

    public float GetY()
    {
        return y;
    }
    public void SetY(float y)
    {
        this.y = y;
    }

    public static Offset2D operator +(Offset2D offset, PixelPoint point)
    {
        return Add(offset, point);
    }

    public static Offset2D operator -(Offset2D offset, PixelPoint point)
    {
        return Subtract(offset, point);
    }

    public static Offset2D operator +(Offset2D offset, FloatPoint point)
    {
        return Add(offset, point);
    }

    public static Offset2D operator -(Offset2D offset, FloatPoint point)
    {
        return Subtract(offset, point);
    }

    /// <summary>
    /// Exact float comparison; 0f and -0f are equal, NaN never equals itself.
    /// </summary>
    public static bool operator ==(Offset2D x, Offset2D y)
    {
        return x.GetX() == y.GetX() &&
               x.GetY() == y.GetY();
    }

    public static bool operator !=(Offset2D x, Offset2D y)
    {
        return !(x == y);
    }

    /// <summary>
    /// Example: (1, 2) + (3, 4) = (4, 6).
    /// </summary>
    public static Offset2D Add(Offset2D offset, PixelPoint point)
    {
        return new Offset2D(
            offset.GetX() + point.GetX(),
            offset.GetY() + point.GetY());
    }

    public static Offset2D Subtract(Offset2D offset, PixelPoint point)
    {
        return new Offset2D(
            offset.GetX() - point.GetX(),
            offset.GetY() - point.GetY());
    }

    public static Offset2D Add(Offset2D offset, FloatPoint point)
    {
        return new Offset2D(
            offset.GetX() + point.GetX(),
            offset.GetY() + point.GetY());
    }

    public static Offset2D Subtract(Offset2D offset, FloatPoint point)
    {
        return new Offset2D(
            offset.GetX() - point.GetX(),
            offset.GetY() - point.GetY());
    }

    /// <summary>
    /// Gets is the points are equal to others point.
    /// </summary>
    /// <param name="obj">Other object.</param>
    /// <returns>Returns the object is point and equal it to the current point.</returns>
    public override bool Equals(object obj)
    {
        if (obj is Offset2D)
        {
            return this.Equals((Offset2D)obj);
        }

        return false;
    }

    /// <summary>
    /// Keeps to the == operator except for signed zero: 0f and -0f compare equal but may hash
    /// differently.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked // Overflow is fine, just wrap
        {
            int hash = 17;
            hash = hash * 31 + this.x.GetHashCode();
            hash = hash * 31 + this.y.GetHashCode();
            return hash;
        }
    }

    /// <summary>
    /// Gets the string value of the point.
    /// </summary>
    /// <returns>String value of the points.</returns>
    public override string ToString()
    {
        return "(x=" + this.x + "; y=" + this.y + ")";
    }

    /// <summary>
    /// Gets is the points are equal to others point.
    /// </summary>
    /// <param name="other">Other object.</param>
    /// <returns>Returns the object is point and equal it to the current point.</returns>
    public bool Equals(Offset2D other)
    {
        return this == other;
    }
}
