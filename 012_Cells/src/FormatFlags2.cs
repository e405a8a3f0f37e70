/*
 * Holds a set of formatting settings with fixed defaults, on top of base coder state that the
 * constructor seeds with fixed values. ToFlagMask turns a property id into a one-bit mask. HasFlag
 * and AddFlag test and set bits in Flags through GetFlagBit. CopyFrom copies the base state and
 * then the setting fields from another instance of this type.
 */
using System;

internal sealed class FormatFlags2 : CoderBase
{
	internal int Rotation;

	internal int Precision = 1;

	internal int Scale = -1;

	internal int Step = 1;

	internal int Radix = 8;

	internal int Pattern;

	internal byte Direction = 2;

	internal byte HorizontalAlign;

	internal byte VerticalAlign;

	internal char FillChar;

	internal int IndentLevel;

	internal byte BorderLeft;

	internal byte BorderRight;

	internal byte BorderTop;

	internal byte BorderBottom;

	internal string FontName;

	internal string NumberFormat;

	internal int Flags;

	internal int LastIndex = -1;

	internal FormatFlags2()
	{
		bgof = 746588187;
		bgok = 2;
		bgoh = -2147483643;
	}

	/// <summary>
	/// Each listed id maps to one bit position from 0 to 30, and no id maps to bit 19. The result
	/// is 1 shifted by that position, so id 14 gives 1 and id 38 gives 1 &lt;&lt; 20 = 1048576.
	/// </summary>
	internal static int ToFlagMask(PropertyId a)
	{
		int result = 0;
		switch (a)
		{
		case (PropertyId)14:
			result = 0;
			break;
		case (PropertyId)4:
			result = 1;
			break;
		case (PropertyId)3:
			result = 2;
			break;
		case (PropertyId)25:
			result = 3;
			break;
		case (PropertyId)1:
			result = 4;
			break;
		case (PropertyId)26:
			result = 5;
			break;
		case (PropertyId)27:
			result = 6;
			break;
		case (PropertyId)5:
			result = 7;
			break;
		case (PropertyId)8:
			result = 8;
			break;
		case (PropertyId)28:
			result = 9;
			break;
		case (PropertyId)29:
			result = 10;
			break;
		case (PropertyId)30:
			result = 11;
			break;
		case (PropertyId)31:
			result = 12;
			break;
		case (PropertyId)32:
			result = 13;
			break;
		case (PropertyId)33:
			result = 14;
			break;
		case (PropertyId)34:
			result = 15;
			break;
		case (PropertyId)35:
			result = 16;
			break;
		case (PropertyId)36:
			result = 17;
			break;
		case (PropertyId)37:
			result = 18;
			break;
		case (PropertyId)38:
			result = 20;
			break;
		case (PropertyId)39:
			result = 21;
			break;
		case (PropertyId)40:
			result = 22;
			break;
		case (PropertyId)16:
			result = 23;
			break;
		case (PropertyId)12:
			result = 24;
			break;
		case (PropertyId)2:
			result = 25;
			break;
		case (PropertyId)7:
			result = 26;
			break;
		case (PropertyId)15:
			result = 27;
			break;
		case (PropertyId)9:
			result = 28;
			break;
		case (PropertyId)0:
			result = 29;
			break;
		case (PropertyId)41:
			result = 30;
			break;
		// The ids in this group, and any id not listed, return 0 directly and so carry no bit.
		case (PropertyId)6:
		case (PropertyId)10:
		case (PropertyId)11:
		case (PropertyId)13:
		case (PropertyId)17:
		case (PropertyId)18:
		case (PropertyId)19:
		case (PropertyId)20:
		case (PropertyId)21:
		case (PropertyId)22:
		case (PropertyId)23:
		case (PropertyId)24:
		default:
			return 0;
		}
		return 1 << result;
	}

	private int GetFlagBit(PropertyId a)
	{
		// Only id 42 maps to a bit (bit 0), so for every other id HasFlag is false and AddFlag
		// changes nothing.
		if (a != (PropertyId)42)
		{
			return 0;
		}
		return 1;
	}

	internal bool HasFlag(PropertyId a)
	{
		return (Flags & GetFlagBit(a)) != 0;
	}

	internal void AddFlag(PropertyId a)
	{
		Flags |= GetFlagBit(a);
	}

	internal override void CopyFrom(CoderBase a, CopyContext b)
	{
		base.CopyFrom(a, b);
		// If the source is another CoderBase type, this cast throws after the base state has
		// already been copied. Flags is not copied and keeps this instance's value.
		FormatFlags2 source = (FormatFlags2)a;
		Rotation = source.Rotation;
		HorizontalAlign = source.HorizontalAlign;
		VerticalAlign = source.VerticalAlign;
		FillChar = source.FillChar;
		IndentLevel = source.IndentLevel;
		Precision = source.Precision;
		Scale = source.Scale;
		Step = source.Step;
		Radix = source.Radix;
		Pattern = source.Pattern;
		Direction = source.Direction;
		BorderLeft = source.BorderLeft;
		BorderRight = source.BorderRight;
		BorderTop = source.BorderTop;
		BorderBottom = source.BorderBottom;
		FontName = source.FontName;
		NumberFormat = source.NumberFormat;
		LastIndex = source.LastIndex;
	}
}
