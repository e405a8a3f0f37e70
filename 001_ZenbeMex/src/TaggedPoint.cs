/*
 * Immutable value that pairs a float coordinate pair with a PointTag. Equality compares x, y and
 * tag, and the hash combines the same three values so equal points hash alike. ToString formats
 * all three through a format string from the table.
 */
using System;
using System.Diagnostics;

internal readonly struct TaggedPoint : IEquatable<TaggedPoint>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly float x;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly float y;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly PointTag tag;

    public TaggedPoint(float x, float y, PointTag tag)
    {
        this.x = x;
        this.y = y;
        this.tag = tag;
    }

    public float GetX()
    {
        return x;
    }

    public float GetY()
    {
        return y;
    }

    public PointTag GetTag()
    {
        return tag;
    }

    public static bool operator ==(TaggedPoint left, TaggedPoint right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(TaggedPoint left, TaggedPoint right)
    {
        return !left.Equals(right);
    }

    public bool Equals(TaggedPoint other)
    {
        // Float == is exact, so tiny rounding differences make points unequal. A NaN coordinate
        // makes a point unequal even to itself.
        return GetX() == other.GetX() && GetY() == other.GetY() && GetTag() == other.GetTag();
    }

    public override bool Equals(object obj)
    {
        // Null, and boxed values of any other type, return false.
        if (obj is TaggedPoint)
        {
            TaggedPoint other = (TaggedPoint)obj;
            return Equals(other);
        }
        return false;
    }

    public override int GetHashCode()
    {
        return HashHelper.Combine<float, float, PointTag>(GetX(), GetY(), GetTag());
    }

    public override string ToString()
    {
        return string.Format(StringTable.Get(1246194067), GetX(), GetY(), GetTag());
    }
}
