/*
 * Stores a location and a VertexKind style, with Simple as the default when only a location is
 * given. Two segments are equal when both style and location match. GetHashCode combines the same
 * two values, so equal segments hash alike. ProviderException below only passes a fixed dotted
 * identifier to its base.
 */
using System.Drawing;

/// <summary>
/// Synthetic command associated with a path segment
/// </summary>
internal sealed class PointSegment
{
    private VertexKind style;
    private PointF location;

    #region Constructors

    internal PointSegment(PointF location) : this(location, VertexKind.Simple) { }

    internal PointSegment(PointF location, VertexKind style)
    {
        SetLocation(location);
        SetStyle(style);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Returns smoothing information for the segment
    /// </summary>
    internal VertexKind GetStyle()
    {
        return style;
    }

    internal void SetStyle(VertexKind value)
    {
        style = value;
    }

    /// <summary>
    /// Returns XY coordinates of the segment
    /// </summary>
    internal PointF GetLocation()
    {
        return location;
    }
    internal void SetLocation(PointF value)
    {
        location = value;
    }
    #endregion

    #region Methods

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

        if (other.GetType() != typeof(PointSegment))
        {
            return false;
        }

        return IsSameAs((PointSegment)other);
    }

    public bool IsSameAs(PointSegment other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // style is compared through object.Equals and location with PointF ==, which matches X and
        // Y exactly with no tolerance.
        return Equals(other.style, style) && other.location == location;
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // unchecked lets style*397 wrap on overflow before it is XORed with the location hash.
            return (((int)style)*397) ^ location.GetHashCode();
        }
    }
    public override string ToString()
    {
        return style + " " + location.X + ", " + location.Y + StringTable2.Lookup(-2076769271);
    }
    #endregion
}

#region Field


internal sealed class ProviderException : FormatDescriptorBase
{
    internal ProviderException() : base("1.3.6.1.5.5.7.48.3")
    {
    }
}

#endregion
