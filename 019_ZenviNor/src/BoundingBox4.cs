/*
 * Holds an immutable box as a minimum corner and a maximum corner, each a Span2, and compares
 * boxes by value. Equals checks both corners with Span2.Equals, GetHashCode combines the same two
 * corners, and == and != call Equals, so all four agree. Neither constructor checks that the
 * minimum lies below the maximum.
 */
using System;

internal readonly struct BoundingBox4
{
    private readonly Span2 minimum;
    private readonly Span2 maximum;

    internal BoundingBox4(Span2 min, Span2 max)
    {
        minimum = min;
        maximum = max;
    }

    /// <summary>
    /// The four doubles become the two corners as given; a minX larger than maxX is stored
    /// unchanged.
    /// </summary>
    internal BoundingBox4(double minX, double minY, double maxX, double maxY)
    {
        minimum = new Span2(minX, minY);
        maximum = new Span2(maxX, maxY);
    }

    internal Span2 GetMinimum()
    {
        return minimum;
    }

    internal Span2 GetMaximum()
    {
        return maximum;
    }

    /// <summary>
    /// Lets a caller write var (min, max) = box to get both corners at once.
    /// </summary>
    internal void Deconstruct(out Span2 min, out Span2 max)
    {
        min = GetMinimum();
        max = GetMaximum();
    }

    public override bool Equals(object obj)
    {
        // Null or any other type gives false before the cast runs.
        if (obj is BoundingBox4)
        {
            BoundingBox4 other = (BoundingBox4)obj;
            return GetMinimum().Equals((object)other.GetMinimum()) && GetMaximum().Equals((object)other.GetMaximum());
        }
        return false;
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(GetMinimum(), GetMaximum());
    }

    public static bool operator ==(BoundingBox4 value1, BoundingBox4 value2)
    {
        return value1.Equals(value2);
    }

    public static bool operator !=(BoundingBox4 value1, BoundingBox4 value2)
    {
        return !value1.Equals(value2);
    }
}
