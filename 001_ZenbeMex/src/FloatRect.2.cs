/*
 * Axis-aligned rectangle value stored as a top-left location plus a size pair. X, Y, Width and
 * Height are read and written through those two fields, and Right and Bottom are derived by adding
 * the size to the location. Each single-coordinate setter rebuilds the whole location or size and
 * carries the other component over unchanged. Equality compares location and size componentwise,
 * and both operators delegate to Equals.
 */
using System;

internal struct FloatRect : IEquatable<FloatRect>
{
    /// <summary>
    /// Calling this() first gives every field a default value, which lets the constructor call the
    /// instance setters.
    /// </summary>
    public FloatRect(FloatVector2 location, NonNegativePair size) : this()
    {
        Location(location);
        Size(size);
    }

    public FloatRect(float x, float y, float width, float height)
        : this(new FloatVector2(x, y), new NonNegativePair(width, height))
    {
    }

    public float X()
    {
        return Location().GetX();
    }

    /// <summary>
    /// Rebuilds the location from the new X and the current Y, so Y is kept.
    /// </summary>
    public void X(float value)
    {
        Location(new FloatVector2(value, Y()));
    }

    public float Y()
    {
        return Location().GetY();
    }

    public void Y(float value)
    {
        Location(new FloatVector2(X(), value));
    }

    public float Width()
    {
        return Size().GetX();
    }

    public void Width(float value)
    {
        Size(new NonNegativePair(value, Height()));
    }

    public float Height()
    {
        return Size().GetY();
    }

    public void Height(float value)
    {
        Size(new NonNegativePair(Width(), value));
    }

    public FloatVector2 Location()
    {
        return location;
    }

    public void Location(FloatVector2 value)
    {
        location = value;
    }

    public NonNegativePair Size()
    {
        return size;
    }

    public void Size(NonNegativePair value)
    {
        size = value;
    }

    public float Top()
    {
        return Y();
    }

    public float Right()
    {
        return X() + Width();
    }

    public float Bottom()
    {
        return Y() + Height();
    }

    public float Left()
    {
        return X();
    }

    public bool HasArea()
    {
        if (Location().IsZero()) return Size().IsZero();
        return false;
    }

    /// <summary>
    /// Converts edges to a size by subtraction: x=2, right=10, y=1 and bottom=5 give a width of 8
    /// and a height of 4.
    /// </summary>
    public static FloatRect FromLTRB(float x, float y, float right, float bottom)
    {
        return new FloatRect(new FloatVector2(x, y), new NonNegativePair(right - x, bottom - y));
    }

    /// <summary>
    /// Half-open test where the left and top edges count as inside but the right and bottom edges
    /// do not. For a rectangle at 0,0 of size 10 by 10, the point 0,5 is inside while 10,5 is
    /// outside.
    /// </summary>
    public bool Contains(FloatVector2 point)
    {
        return point.GetX() >= this.Left() && point.GetX() < this.Right() &&
               point.GetY() >= this.Top() && point.GetY() < this.Bottom();
    }

    public bool Contains(FloatRect other)
    {
        // The edges of other are compared inclusively, so a rectangle contains itself.
        return other.Left() >= this.Left() && other.Right() <= this.Right() &&
               other.Top() >= this.Top() && other.Bottom() <= this.Bottom();
    }

    public static bool operator ==(FloatRect left, FloatRect right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(FloatRect left, FloatRect right)
    {
        return !left.Equals(right);
    }

    public override bool Equals(object obj)
    {
        return obj is FloatRect && Equals((FloatRect) obj);
    }

    public override int GetHashCode()
    {
        return Location().GetHashCode() & Size().GetHashCode();
    }

    public override string ToString()
    {
        // Formats the top-left location together with location plus size, which is the opposite
        // corner.
        return string.Format(StringTable2.Lookup(-2077901626), Location(), Location() + Size());
    }

    public bool Equals(FloatRect other)
    {
        return Location().Equals(other.Location()) && Size().Equals(other.Size());
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private FloatVector2 location;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private NonNegativePair size;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly FloatRect Empty = new FloatRect { };

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly FloatRect Unbounded = new FloatRect { };
}
