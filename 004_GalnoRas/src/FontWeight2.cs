/*
 * Represents the CSS font-weight value as a one-byte code that only the static instances set,
 * since the constructor is private. ValueText turns the code into CSS text, ToNumericValue turns
 * it into an absolute weight, and TryFromKeyword parses text back into one of the instances.
 * Serialization passes the property name and ValueText to HtmlSerializer. Equality and hashing
 * rest on the code alone.
 */
using System;
using System.Diagnostics;
using System.IO;

internal struct FontWeight2 : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<FontWeight2>
{
	public const string Name = "font-weight";
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte _value;
	private FontWeight2(byte value)
	{
		_value = value;
	}
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontWeight2 Weight100 = new FontWeight2(1);
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontWeight2 Weight200 = new FontWeight2(2);
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontWeight2 Weight300 = new FontWeight2(3);
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontWeight2 Normal = new FontWeight2(0);
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontWeight2 Weight500 = new FontWeight2(5);
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontWeight2 Weight600 = new FontWeight2(6);
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontWeight2 Bold = new FontWeight2(7);
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontWeight2 Weight800 = new FontWeight2(8);
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontWeight2 Weight900 = new FontWeight2(9);
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontWeight2 Lighter = new FontWeight2(10);
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontWeight2 Bolder = new FontWeight2(11);
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontWeight2 Inherit = new FontWeight2(12);
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontWeight2 Initial = new FontWeight2(13);
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontWeight2 Unset = new FontWeight2(14);
	public string PropertyName
	{
		get
		{
			return Name;
		}
	}
	public bool IsValid
	{
		get
		{
			return true;
		}
	}
	public CssValueKind ValueKind
	{
		get
		{
			return CssValueKind.FontWeight;
		}
	}
	public string ValueText
	{
		get
		{
			// Normal and Bold print as keywords and the other absolute codes as digits; a code
			// outside the switch, such as 4, throws.
			switch (_value)
			{
				case 0:
					return "normal";
				case 1:
					return "100";
				case 2:
					return "200";
				case 3:
					return "300";
				case 5:
					return "500";
				case 6:
					return "600";
				case 7:
					return "bold";
				case 8:
					return "800";
				case 9:
					return "900";
				case 10:
					return "lighter";
				case 11:
					return "bolder";
				case 12:
					return "inherit";
				case 13:
					return "initial";
				case 14:
					return "unset";
				default:
					throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", _value));
			}
		}
	}
	/// <summary>
	/// True for codes 0 to 9; for every code in that range that a static instance holds,
	/// ToNumericValue returns a number instead of throwing.
	/// </summary>
	public bool IsNumeric()
	{
		return _value <= 9;
	}
	/// <summary>
	/// Maps a code to its weight, so Normal gives 400 and Bold 700; relative and global values
	/// throw with a message that quotes their ValueText.
	/// </summary>
	public ushort ToNumericValue()
	{
		switch (_value)
		{
			case 0:
				return 400;
			case 1:
				return 100;
			case 2:
				return 200;
			case 3:
				return 300;
			case 5:
				return 500;
			case 6:
				return 600;
			case 7:
				return 700;
			case 8:
				return 800;
			case 9:
				return 900;
			case 10:
			case 11:
				throw new InvalidOperationException("Current value '" + ValueText + "' is relative and cannot be converted to absolute numeric value");
			case 12:
			case 13:
			case 14:
				throw new InvalidOperationException("Current value '" + ValueText + "' is global and cannot be converted to absolute numeric value");
			default:
				throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", _value));
		}
	}
	public bool IsNormal
	{
		get
		{
			return _value == 0;
		}
	}
	public bool IsGlobal
	{
		get
		{
			// Codes 12 to 14 are Inherit, Initial and Unset.
			return _value >= 12 && _value <= 14;
		}
	}
	public string ToCssString(IStringAttributes attributes)
	{
		return HtmlSerializer.FormatCssDeclaration(Name, ValueText, attributes);
	}
	public void WriteCss(IStringAttributes attributes, TextWriter writer)
	{
		HtmlSerializer.WriteCssDeclaration(Name, ValueText, attributes, writer);
	}
	public bool Equals(FontWeight2 other)
	{
		return _value == other._value;
	}
	/// <summary>
	/// Boxes the argument and reuses Equals(object), so only another FontWeight2 with the same code
	/// counts as equal.
	/// </summary>
	bool IEquatable<IValueItem>.Equals(IValueItem other)
	{
		return Equals((object)other);
	}
	public override bool Equals(object obj)
	{
		if (Validator.IsNull(obj))
		{
			return false;
		}
		// Any other IValueItem type is unequal, even one with the same text.
		if (!(obj is FontWeight2))
		{
			return false;
		}
		return Equals((FontWeight2)obj);
	}
	public override int GetHashCode()
	{
		// Hashing only the code matches Equals, which compares nothing else.
		return _value.GetHashCode();
	}
	public static bool operator ==(FontWeight2 left, FontWeight2 right)
	{
		return left.Equals(right);
	}
	public static bool operator !=(FontWeight2 left, FontWeight2 right)
	{
		return !left.Equals(right);
	}
	public static FontWeight2? TryFromKeyword(string keyword)
	{
		if (TextDirectionAlt.IsNullOrEmpty(keyword))
		{
			return null;
		}
		// Lowercases and trims first, so " Bold " gives Bold; "400" and "normal" both give Normal,
		// and "700" gives Bold.
		switch (keyword.ToLowerInvariant().Trim())
		{
			case "normal":
			case "400":
				return Normal;
			case "100":
				return Weight100;
			case "200":
				return Weight200;
			case "300":
				return Weight300;
			case "500":
				return Weight500;
			case "600":
				return Weight600;
			case "bold":
			case "700":
				return Bold;
			case "800":
				return Weight800;
			case "900":
				return Weight900;
			case "lighter":
				return Lighter;
			case "bolder":
				return Bolder;
			// The keywords inherit, initial and unset land here as well and give null.
			default:
				return null;
		}
	}
}
