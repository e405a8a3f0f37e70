/*
 * Two-valued page orientation held in one byte, with Portrait as 0 and Landscape as 1; the names
 * and equality come from that byte alone.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Represents a page orientation.
/// </summary>
internal struct PageOrientation2 : IOrientation, INamed, IEquatable<INamed>, IEquatable<PageOrientation2>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte value;

    /// <summary>
    /// Private, so the only instances are the two named fields and default(PageOrientation2), whose
    /// value 0 compares equal to Portrait.
    /// </summary>
    private PageOrientation2(byte value)
    {
        this.value = value;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly PageOrientation2 Portrait = new PageOrientation2(0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly PageOrientation2 Landscape = new PageOrientation2(1);

    /// <summary>Gets the full name of the orientation.</summary>
    public string FullName => "orientation: " + ShortName;

    /// <summary>Gets the short name of the orientation.</summary>
    public string ShortName => value == 0 ? "portrait" : "landscape";

    public bool Equals(PageOrientation2 other)
    {
        return value == other.value;
    }

    /// <summary>
    /// Only another PageOrientation2 with the same byte is equal; any other INamed implementation
    /// is not, even if it has the same names.
    /// </summary>
    public bool Equals(INamed other)
    {
        if (other is PageOrientation2)
        {
            return Equals((PageOrientation2)other);
        }
        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (obj is PageOrientation2)
        {
            return Equals((PageOrientation2)obj);
        }
        return false;
    }

    public override int GetHashCode()
    {
        return value.GetHashCode();
    }
}
