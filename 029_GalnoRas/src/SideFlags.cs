/*
 * Stores a set of box sides as four bits of a byte: top 1, right 2, bottom 4, left 8, with All as
 * 15. The indexer tests one side, set operations and their operators combine masks, CountSides
 * counts the set bits, and ToString lists the sides present. Every result is built through the
 * private constructor, and Complement masks its result to the low four bits.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Side = GalnoRas.HtmlCss.Css.DataTypes.Side;

internal struct SideFlags : IEquatable<SideFlags>
{
    private SideFlags(byte flags)
    {
        this._flags = flags;
    }

    internal static readonly SideFlags None = new SideFlags(0);

    internal static readonly SideFlags Top = new SideFlags(1);

    internal static readonly SideFlags Right = new SideFlags(2);

    internal static readonly SideFlags Bottom = new SideFlags(4);

    internal static readonly SideFlags Left = new SideFlags(8);

    internal static readonly SideFlags All = new SideFlags(15);

    /// <summary>
    /// Parallel bit count: bits are summed in pairs, then in nibbles, and the multiply gathers the
    /// byte sums into the top byte. Example: flags 13 (top, bottom and left) are 1101 in binary;
    /// the steps give 9, then 3, and the result is 3.
    /// </summary>
    private static int CountBits(int value)
    {
        value = value - ((value >> 1) & 0x55555555);
        value = (value & 0x33333333) + ((value >> 2) & 0x33333333);
        return (((value + (value >> 4)) & 0xF0F0F0F) * 16843009) >> 24;
    }

    public bool Equals(SideFlags other)
    {
        return this._flags == other._flags;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        return obj is SideFlags && this.Equals((SideFlags)obj);
    }

    public override int GetHashCode()
    {
        return this._flags.GetHashCode();
    }

    public static bool operator ==(SideFlags lhs, SideFlags rhs)
    {
        return lhs._flags == rhs._flags;
    }

    public static bool operator !=(SideFlags lhs, SideFlags rhs)
    {
        return lhs._flags != rhs._flags;
    }

    /// <summary>
    /// IndexerName gives the indexer the name HasSide for languages that access it as a named
    /// property.
    /// </summary>
    [IndexerName("HasSide")]
    public bool this[Side side]
    {
        get
        {
            switch (side)
            {
            case Side.Top:
                return (this._flags & 1) == 1;
            case Side.Right:
                return (this._flags & 2) == 2;
            case Side.Bottom:
                return (this._flags & 4) == 4;
            case Side.Left:
                return (this._flags & 8) == 8;
            default:
                // Any value other than the four sides throws rather than returning false.
                throw new InvalidEnumArgumentException("side", (int)((byte)side), side.GetType());
            }
        }
    }

    public byte CountSides()
    {
        return (byte)SideFlags.CountBits((int)this._flags);
    }

    public bool HasAnySide()
    {
        return this._flags > 0;
    }

    public override string ToString()
    {
        if (!this.HasAnySide())
        {
            return "none";
        }
        string text = string.Empty;
        if (this[Side.Top])
        {
            text += "top, ";
        }
        if (this[Side.Right])
        {
            text += "right, ";
        }
        if (this[Side.Bottom])
        {
            text += "bottom, ";
        }
        if (this[Side.Left])
        {
            text += "left, ";
        }
        if (text == string.Empty)
        {
            return "none";
        }
        // The trailing ', ' is trimmed, so top plus left gives 'top, left'.
        return TextFlow.TrimSeparator(text, ", ", StringComparison.Ordinal);
    }

    public static SideFlags Union(SideFlags lhs, SideFlags rhs)
    {
        return new SideFlags((byte)(lhs._flags | rhs._flags));
    }

    public static SideFlags Difference(SideFlags lhs, SideFlags rhs)
    {
        // Clears the bits of rhs from lhs: All minus Top leaves 14 (right, bottom and left).
        return new SideFlags((byte)(lhs._flags & ~rhs._flags));
    }

    public static SideFlags Intersection(SideFlags lhs, SideFlags rhs)
    {
        return new SideFlags((byte)(lhs._flags & rhs._flags));
    }

    public static SideFlags Complement(SideFlags arg)
    {
        // Example: Top (1) complemented is 14; the mask with 15 stops the byte cast from keeping
        // bits 16 to 128 set by the bitwise not.
        return new SideFlags((byte)(~arg._flags & 15));
    }

    /// <summary>
    /// The operators map + to union, - to difference, * to intersection and ! to complement.
    /// </summary>
    public static SideFlags operator +(SideFlags lhs, SideFlags rhs)
    {
        return SideFlags.Union(lhs, rhs);
    }

    public static SideFlags operator -(SideFlags lhs, SideFlags rhs)
    {
        return SideFlags.Difference(lhs, rhs);
    }

    public static SideFlags operator *(SideFlags lhs, SideFlags rhs)
    {
        return SideFlags.Intersection(lhs, rhs);
    }

    public static SideFlags operator !(SideFlags arg)
    {
        return SideFlags.Complement(arg);
    }

    private readonly byte _flags;
}
