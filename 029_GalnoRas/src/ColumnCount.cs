/*
 * Packs a CSS column count into one byte: 0 means auto, 1 to 100 are explicit counts and 101 to
 * 103 stand for the three global keywords exposed as Inherit, Initial and Unset. FromNumber is the
 * public way to build a numeric value and enforces the 1 to 100 range. CssText converts the byte
 * to text, and both Serialize overloads pass that text with the looked-up property name to
 * MarkupWriter. Equality and hashing use only the byte.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

internal struct ColumnCount : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<ColumnCount>
{
	public const string Name = "column-count";

	private readonly byte number;

	private ColumnCount(byte value)
	{
		number = value;
	}

	public static readonly ColumnCount Auto = new ColumnCount(0);

	public static readonly ColumnCount Inherit = new ColumnCount(101);

	public static readonly ColumnCount Initial = new ColumnCount(102);

	public static readonly ColumnCount Unset = new ColumnCount(103);

	[SpecialName]
	public string GetPropertyName()
	{
		return StringTable.Lookup(678576094);
	}

	[SpecialName]
	public bool HasContent()
	{
		return false;
	}

	[SpecialName]
	public ValueKind2 GetKind()
	{
		return ValueKind2.ColumnCount;
	}

	[SpecialName]
	public bool IsAuto()
	{
		return number == 0;
	}

	[SpecialName]
	public bool IsGlobalKeyword()
	{
		// Any byte of 101 or more counts as a keyword, not only the three defined codes.
		return number >= 101;
	}

	public bool IsNumeric()
	{
		return number >= 1 && number <= 100;
	}

	public byte GetNumber()
	{
		if (IsNumeric())
		{
			return number;
		}
		// Auto and the keywords carry no number, so asking for one throws.
		throw new InvalidOperationException(StringTable.Lookup(678576873));
	}

	[SpecialName]
	public string CssText()
	{
		if (IsAuto())
		{
			return StringTable.Lookup(678474246);
		}
		if (IsNumeric())
		{
			return number.ToString();
		}
		// Past the checks above the byte is 101 or more; each known keyword code maps to its own
		// looked-up text.
		switch (number)
		{
		case 101:
			return StringTable.Lookup(678468093);
		case 102:
			return StringTable.Lookup(678468047);
		case 103:
			return StringTable.Lookup(678467897);
		default:
			throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), number));
		}
	}

	public string Serialize(LayoutState state)
	{
		return MarkupWriter.RenderTag(StringTable.Lookup(678576094), CssText(), state);
	}

	public void Serialize(LayoutState state, TextWriter writer)
	{
		MarkupWriter.WriteTag(StringTable.Lookup(678576094), CssText(), state, writer);
	}

	public bool Equals(ColumnCount other)
	{
		return number == other.number;
	}

	bool IEquatable<ITextNode>.Equals(ITextNode other)
	{
		// The argument is compared as an object, so only another ColumnCount holding the same byte
		// is equal.
		return Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		return obj is ColumnCount && Equals((ColumnCount)obj);
	}

	public override int GetHashCode()
	{
		return number.GetHashCode();
	}

	public static bool operator ==(ColumnCount left, ColumnCount right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(ColumnCount left, ColumnCount right)
	{
		return !left.Equals(right);
	}

	public static ColumnCount FromNumber(byte value)
	{
		if (value < 1)
		{
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678576837), value, StringTable.Lookup(678576850));
		}
		if (value > 100)
		{
			// 101 is rejected even though it is a keyword code, so numeric and keyword values
			// never overlap.
			throw new ArgumentOutOfRangeException(StringTable.Lookup(678576708), value, StringTable.Lookup(678576721) + 100 + StringTable.Lookup(678576573));
		}
		return new ColumnCount(value);
	}
}
