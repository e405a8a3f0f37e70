using System;
using System.Diagnostics;

/// <summary>
/// Stores a horizontal and a vertical value together with a rotation.
/// </summary>
internal readonly struct SamplePoint : IEquatable<SamplePoint>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly float horizontal;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly float vertical;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Rotation tag;

    public SamplePoint(float horizontal, float vertical, Rotation tag)
    {
        this.horizontal = horizontal;
        this.vertical = vertical;
        this.tag = tag;
    }

    /// <summary>
    /// Horizontal value.
    /// </summary>
    public float GetHorizontal()
    {
        return horizontal;
    }

    /// <summary>
    /// Vertical value.
    /// </summary>
    public float GetVertical()
    {
        return vertical;
    }

    /// <summary>
    /// Rotation.
    /// </summary>
    public Rotation GetTag()
    {
        return tag;
    }

    /// <summary>
    /// Compares two objects. The result specifies whether the values are equal.
    /// </summary>
    /// <param name="left">The first instance of <see cref="SamplePoint" />.</param>
    /// <param name="right">The second instance of <see cref="SamplePoint" /> is compared
    ///  with <paramref name="left" /> parameter.
    ///  </param>
    public static bool operator ==(SamplePoint left, SamplePoint right)
    {
        return left.Equals(right);
    }

    /// <summary>
    /// Compares two objects. The result specifies whether the values are not equal.
    /// </summary>
    /// <param name="left">The first instance of <see cref="SamplePoint" />.</param>
    /// <param name="right">The second instance of <see cref="SamplePoint" /> is compared
    ///  with <paramref name="left" /> parameter.
    ///  </param>
    public static bool operator !=(SamplePoint left, SamplePoint right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="other">An object to compare with this object.</param>
    public bool Equals(SamplePoint other)
    {
        // Exact float comparison; NaN components make a point unequal to itself.
        return GetHorizontal() == other.GetHorizontal() &&
               GetVertical() == other.GetVertical() &&
               GetTag() == other.GetTag();
    }

    /// <summary>
    /// Determines whether the specified <see cref="SamplePoint" />,
    ///  is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="SamplePoint" /> to
    ///  compare with this instance.</param>
    public override bool Equals(object obj)
    {
        if (obj is SamplePoint)
        {
            SamplePoint other = (SamplePoint)obj;
            return Equals(other);
        }

        return false;
    }

    /// <summary>
    /// Returns a hash code for this <see cref="SamplePoint" />.
    /// </summary>
    public override int GetHashCode()
    {
        // Hashes the same three values Equals compares, keeping equal points in the same bucket.
        return HashCombiner3.Combine(GetHorizontal(), GetVertical(), GetTag());
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    public override string ToString()
    {
        return string.Format(StringTable2.Lookup(-2077863706),
            GetHorizontal(), GetVertical(), GetTag());
    }
}
