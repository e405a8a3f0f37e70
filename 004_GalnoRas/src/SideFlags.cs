/*
 * A four-bit set of box sides (Top 1, Right 2, Bottom 4, Left 8) kept in a byte, with set algebra
 * offered as named methods and as the +, -, * and ! operators. Values come only from the listed
 * constants or from those operations, and Complement masks to the low four bits, so the stored
 * byte stays within 0 to 15. Equality and hashing use that byte alone.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using GalnoRas.Viewer.HtmlCss.Css.DataTypes;

internal struct SideFlags : IEquatable<SideFlags>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte flags;

	private SideFlags(byte value)
	{
		flags = value;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly SideFlags None = new SideFlags(0);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly SideFlags Top = new SideFlags(1);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly SideFlags Right = new SideFlags(2);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly SideFlags Bottom = new SideFlags(4);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly SideFlags Left = new SideFlags(8);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static readonly SideFlags All = new SideFlags(15);

	private static int PopCount(int value)
	{
		// Parallel bit count: pairs are summed, then nibbles, and the multiply gathers the byte
		// sums into the top byte. For 15 (All) the result is 4, and for 5 (Top and Bottom) it is
		// 2.
		value -= (value >> 1) & 0x55555555;
		value = (value & 0x33333333) + ((value >> 2) & 0x33333333);
		return (((value + (value >> 4)) & 0xF0F0F0F) * 16843009) >> 24;
	}

	public bool Equals(SideFlags other)
	{
		return flags == other.flags;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (obj is SideFlags)
		{
			return Equals((SideFlags)obj);
		}
		return false;
	}

	public override int GetHashCode()
	{
		return flags.GetHashCode();
	}

	public static bool operator ==(SideFlags left, SideFlags right)
	{
		return left.flags == right.flags;
	}

	public static bool operator !=(SideFlags left, SideFlags right)
	{
		return !(left.flags == right.flags);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[IndexerName("HasSide")]
	public bool this[Side side]
	{
		get
		{
			// Each side tests its own bit. A Side value other than the four throws
			// InvalidEnumArgumentException.
			if (side == Side.Top)
			{
				return (flags & 1u) == 1;
			}
			if (side == Side.Right)
			{
				return (flags & 2u) == 2;
			}
			if (side == Side.Bottom)
			{
				return (flags & 4u) == 4;
			}
			if (side == Side.Left)
			{
				return (flags & 8u) == 8;
			}
			throw new InvalidEnumArgumentException("side", (int)side, side.GetType());
		}
	}

	public byte CountBits()
	{
		return (byte)PopCount(flags);
	}

	public bool HasAnyFlag()
	{
		return flags > 0;
	}

	public override string ToString()
	{
		// No bits gives "[empty]". Otherwise side names are appended in Top, Right, Bottom, Left
		// order, each followed by ", ", and the text is passed to TextDirectionHelper.bxcj with
		// that separator.
		if (!HasAnyFlag())
		{
			return "[empty]";
		}
		string text = "";
		if (this[Side.Top])
		{
			text += "Top, ";
		}
		if (this[Side.Right])
		{
			text += "Right, ";
		}
		if (this[Side.Bottom])
		{
			text += "Bottom, ";
		}
		if (this[Side.Left])
		{
			text += "Left, ";
		}
		if (text == "")
		{
			return "[empty]";
		}
		return TextDirectionHelper.bxcj(text, ", ", StringComparison.Ordinal);
	}

	public static SideFlags Union(SideFlags left, SideFlags right)
	{
		return new SideFlags((byte)(left.flags | right.flags));
	}

	public static SideFlags Difference(SideFlags left, SideFlags right)
	{
		// Clears the bits of right from left: All - Top gives 14, which is Right, Bottom and Left.
		return new SideFlags((byte)(left.flags & ~right.flags));
	}

	public static SideFlags Intersection(SideFlags left, SideFlags right)
	{
		return new SideFlags((byte)(left.flags & right.flags));
	}

	public static SideFlags Complement(SideFlags value)
	{
		// Masking with 0xF keeps the inverted byte to the four side bits, so !Top gives 14, not
		// 254.
		return new SideFlags((byte)(~value.flags & 0xF));
	}

	public static SideFlags operator +(SideFlags left, SideFlags right)
	{
		return Union(left, right);
	}

	public static SideFlags operator -(SideFlags left, SideFlags right)
	{
		return Difference(left, right);
	}

	public static SideFlags operator *(SideFlags left, SideFlags right)
	{
		return Intersection(left, right);
	}

	public static SideFlags operator !(SideFlags value)
	{
		return Complement(value);
	}
}
