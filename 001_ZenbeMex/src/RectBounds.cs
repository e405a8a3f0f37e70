/*
 * Axis-aligned rectangle stored as two corner coordinates that need not be ordered, so width,
 * height and containment all work when a start value exceeds its end value. Equality compares all
 * four fields, and GetHashCode combines the same four. OffsetBy returns a moved copy, while Move
 * changes this value in place.
 */
using System;
using System.Diagnostics;

internal struct RectBounds : IEquatable<RectBounds>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public double startX;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public double endX;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public double startY;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public double endY;

    public RectBounds(Vector2 start, Vector2 end)
    {
        startX = start.X;
        startY = start.Y;
        endX = end.X;
        endY = end.Y;
    }

    public RectBounds(double startX, double startY, double endX, double endY)
    {
        this.startX = startX;
        this.startY = startY;
        this.endX = endX;
        this.endY = endY;
    }

    /// <summary>
    /// Read once from the current culture when the type is initialized; later culture changes do
    /// not affect ToString.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static string listSeparator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;

    /// <summary>
    /// The first argument becomes startY and the second becomes startX.
    /// </summary>
    public static RectBounds FromSwappedXY(double first, double second, double endX, double endY)
    {
        return new RectBounds(second, first, endX, endY);
    }

    public static RectBounds FromPositionAndSize(double x, double y, double width, double height)
    {
        return new RectBounds(x, y, x + width, y + height);
    }

    /// <summary>
    /// The second vector is a size, not an end corner; for example, position (1, 2) with size (3,
    /// 4) gives the end point (4, 6).
    /// </summary>
    public static RectBounds FromPoints(Vector2 position, Vector2 size)
    {
        return FromPositionAndSize(position.X, position.Y, size.X, size.Y);
    }

    /// <summary>
    /// Gets the width of the rectangle.
    /// </summary>
    public double GetWidth()
    {
        return Math.Abs(endX - startX);
    }

    /// <summary>
    /// Gets the height of the rectangle.
    /// </summary>
    public double GetHeight()
    {
        return Math.Abs(endY - startY);
    }

    public bool Contains(Vector2 point)
    {
        return this.ContainsWithEdges(point, true);
    }

    /// <summary>
    /// Both edges count as inside when includeEdges is true, whether the bounds are ordered or
    /// reversed. With startX 0 and endX 10, x = 10 is inside with edges (10 &gt;= 0 differs from 10
    /// &gt; 10) and outside without them (10 &gt; 0 equals 10 &gt;= 10).
    /// </summary>
    public bool ContainsWithEdges(Vector2 point, bool includeEdges)
    {
        // We use a negated positive-ness comparison in order to correctly return false if a NaN is compared against
        bool horizontal = (includeEdges == startX <= endX)
            ? !((point.X >= startX) == (point.X > endX))
            : !((point.X > startX) == (point.X >= endX));
        bool vertical = (includeEdges == startY <= endY)
            ? !((point.Y >= startY) == (point.Y > endY))
            : !((point.Y > startY) == (point.Y >= endY));

        return horizontal && vertical;
    }

    public RectBounds OffsetBy(Vector2 offset)
    {
        return new RectBounds(startX + offset.X, startY + offset.Y, endX + offset.X, endY + offset.Y);
    }

    /// <summary>
    /// Because this is a struct, calling Move on a copy changes only that copy.
    /// </summary>
    public void Move(Vector2 offset)
    {
        startX += offset.X;
        endX += offset.X;
        startY += offset.Y;
        endY += offset.Y;
    }

    public static bool operator ==(RectBounds a, RectBounds b)
    {
        // The comparison uses double equality, so a rectangle with a NaN coordinate is not equal
        // to itself.
        return a.endY == b.endY && a.startY == b.startY && a.startX == b.startX && a.endX == b.endX;
    }

    public static bool operator !=(RectBounds a, RectBounds b)
    {
        return !(a == b);
    }

    public bool Equals(RectBounds other)
    {
        return this == other;
    }

    public override bool Equals(object obj)
    {
        return (obj is RectBounds) && Equals((RectBounds)obj);
    }

    public override int GetHashCode()
    {
        int hashCode = this.startX.GetHashCode();
        hashCode = (hashCode * 397) ^ this.endX.GetHashCode();
        hashCode = (hashCode * 397) ^ this.startY.GetHashCode();
        hashCode = (hashCode * 397) ^ this.endY.GetHashCode();
        return hashCode;
    }

    public override string ToString()
    {
        return string.Format(
            StringTable.Get(1247507260),
            startX,
            startY,
            endX,
            endY,
            listSeparator);
    }
}
