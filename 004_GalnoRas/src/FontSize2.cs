/*
 * Represents a CSS font-size value in one byte: codes 0 to 8 are the keywords, exposed as static
 * instances, and code 9 marks an explicit CssLength2 held in lengthValue. Instances come from the
 * statics, from FromLength after it rejects unitless or negative lengths, or from TryParse, which
 * recognizes keyword text only. Status turns the value back into CSS text. Equality and hashing
 * use both the code and the length.
 */
using System;
using System.Diagnostics;

internal struct FontSize2 : IEquatable<FontSize2>, IStatusSource
{
	/// <summary>
	/// Codes: 0 medium, 1 to 6 xx-small, x-small, small, large, x-large, xx-large, 7 larger, 8
	/// smaller, 9 a length.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte choice;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly CssLength2 lengthValue;

	private FontSize2(byte sizeChoise)
	{
		choice = sizeChoise;
		// Every keyword instance carries CssLength2.aasc, so comparing two keyword values comes
		// down to their codes.
		lengthValue = CssLength2.aasc;
	}

	private FontSize2(CssLength2 length)
	{
		choice = 9;
		lengthValue = length;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontSize2 Medium = new FontSize2((byte)0);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontSize2 XxSmall = new FontSize2((byte)1);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontSize2 XSmall = new FontSize2((byte)2);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontSize2 Small = new FontSize2((byte)3);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontSize2 Large = new FontSize2((byte)4);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontSize2 XLarge = new FontSize2((byte)5);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontSize2 XxLarge = new FontSize2((byte)6);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontSize2 Larger = new FontSize2((byte)7);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontSize2 Smaller = new FontSize2((byte)8);

	public CssProperty Progress()
	{
		return CssProperty.FontSize;
	}

	/// <summary>
	/// True only for code 0, medium; a default-initialized FontSize2 also has code 0.
	/// </summary>
	public bool IsBusy()
	{
		return choice == 0;
	}

	public string Status()
	{
		switch (choice)
		{
			default:
				// Reached for any code above 9.
				throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", choice));
			case 0:
				return "medium";
			case 1:
				return "xx-small";
			case 2:
				return "x-small";
			case 3:
				return "small";
			case 4:
				return "large";
			case 5:
				return "x-large";
			case 6:
				return "xx-large";
			case 7:
				return "larger";
			case 8:
				return "smaller";
			case 9:
				return lengthValue.ToString();
		}
	}

	public bool IsLength()
	{
		return choice == 9;
	}

	public CssLength2 GetLength()
	{
		if (!IsLength())
		{
			throw new InvalidOperationException("This instance of the 'font-size' property is not a length-defined");
		}
		return lengthValue;
	}

	public bool IsAbsoluteKeyword()
	{
		// Codes 0 to 6, so medium counts as absolute along with the six sized keywords.
		return choice <= 6;
	}

	public bool IsRelative()
	{
		// True only for codes 7 and 8, larger and smaller.
		if (choice != 7)
		{
			return choice == 8;
		}
		return true;
	}

	public bool Equals(FontSize2 other)
	{
		if (choice != other.choice)
		{
			return false;
		}
		return lengthValue == other.lengthValue;
	}

	public override bool Equals(object obj)
	{
		// Null or any other type gives false before the unboxing cast below.
		if (ValueValidator.IsNull(obj))
		{
			return false;
		}
		if (!(obj is FontSize2))
		{
			return false;
		}
		return Equals((FontSize2)obj);
	}

	public override int GetHashCode()
	{
		// Mixes the code, scaled by 397, with the length hash; for code 2 the left side is 794
		// before the XOR.
		return (choice.GetHashCode() * 397) ^ lengthValue.GetHashCode();
	}

	public static bool operator ==(FontSize2 left, FontSize2 right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(FontSize2 left, FontSize2 right)
	{
		return !left.Equals(right);
	}

	public static FontSize2 FromLength(CssLength2 length)
	{
		// Rejects a length whose aasi() is 0 when cast to byte, reported as unitless, and one for
		// which aass() is true, reported as negative; either throws before any instance exists.
		if ((byte)length.aasi() == 0)
		{
			throw new ArgumentOutOfRangeException("length", length, "Font size value cannot be unitless");
		}
		if (length.aass())
		{
			throw new ArgumentOutOfRangeException("length", length, "Font size value cannot be negative");
		}
		return new FontSize2(length);
	}

	public static bool TryParse(string value, out FontSize2 keyword)
	{
		// Comparisons are ordinal and ignore case, so MEDIUM matches; null, or length text such as
		// 12px, falls through every test.
		if ("medium".Equals(value, StringComparison.OrdinalIgnoreCase))
		{
			keyword = Medium;
			return true;
		}
		if ("xx-small".Equals(value, StringComparison.OrdinalIgnoreCase))
		{
			keyword = XxSmall;
			return true;
		}
		if ("x-small".Equals(value, StringComparison.OrdinalIgnoreCase))
		{
			keyword = XSmall;
			return true;
		}
		if ("small".Equals(value, StringComparison.OrdinalIgnoreCase))
		{
			keyword = Small;
			return true;
		}
		if ("large".Equals(value, StringComparison.OrdinalIgnoreCase))
		{
			keyword = Large;
			return true;
		}
		if ("x-large".Equals(value, StringComparison.OrdinalIgnoreCase))
		{
			keyword = XLarge;
			return true;
		}
		if ("xx-large".Equals(value, StringComparison.OrdinalIgnoreCase))
		{
			keyword = XxLarge;
			return true;
		}
		if ("larger".Equals(value, StringComparison.OrdinalIgnoreCase))
		{
			keyword = Larger;
			return true;
		}
		if ("smaller".Equals(value, StringComparison.OrdinalIgnoreCase))
		{
			keyword = Smaller;
			return true;
		}
		// On failure the out value is Medium, not a length.
		keyword = Medium;
		return false;
	}
}
