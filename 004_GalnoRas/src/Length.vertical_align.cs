/*
 * Represents the CSS vertical-align property as a small immutable value: a byte tag plus a length.
 * Tags 0–7 are the positional keywords, 8 means a length held in _length, and 9–11 are inherit,
 * initial and unset; StringValue, IsCssWideKeyword, IsLength and the equality members all read
 * this tag. Values come from the static instances, FromLength or TryFromKeyword, and ToCssString
 * and WriteCss pass the property name and StringValue to HtmlSerializer.
 */
using System;
using System.IO;

internal struct VerticalAlign : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<VerticalAlign>
{
	public const string Name = "vertical-align";
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly byte _keyword;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly GalnoRas.Editor.HtmlCss.Css.DataTypes.Length _length;
	/// <summary>
	/// Keyword values store UnitlessZero as their length, so two instances with the same keyword
	/// tag also match on the length field.
	/// </summary>
	private VerticalAlign(byte keyword)
	{
		_keyword = keyword;
		_length = GalnoRas.Editor.HtmlCss.Css.DataTypes.Length.UnitlessZero;
	}

	private VerticalAlign(GalnoRas.Editor.HtmlCss.Css.DataTypes.Length length)
	{
		// Tag 8 marks the length form, and GetLength and StringValue use _length only for this
		// tag.
		_keyword = 8;
		_length = length;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly VerticalAlign Baseline = new VerticalAlign(0);
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly VerticalAlign Sub = new VerticalAlign(1);
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly VerticalAlign Super = new VerticalAlign(2);
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly VerticalAlign TextTop = new VerticalAlign(3);
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly VerticalAlign TextBottom = new VerticalAlign(4);
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly VerticalAlign Middle = new VerticalAlign(5);
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly VerticalAlign Top = new VerticalAlign(6);
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly VerticalAlign Bottom = new VerticalAlign(7);
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly VerticalAlign Inherit = new VerticalAlign(9);
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly VerticalAlign Initial = new VerticalAlign(10);
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly VerticalAlign Unset = new VerticalAlign(11);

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
			return false;
		}
	}

	public CssValueKind ValueKind
	{
		get
		{
			return CssValueKind.Keyword;
		}
	}

	public bool IsDefault
	{
		get
		{
			return _keyword == 0;
		}
	}

	public bool IsCssWideKeyword
	{
		get
		{
			// CSS-wide keywords occupy tags 9 to 11; for example Inherit (9) gives true, while
			// Bottom (7) and a length (8) give false.
			if (_keyword < 9)
			{
				return false;
			}
			return _keyword <= 11;
		}
	}

	public bool IsLength()
	{
		return _keyword == 8;
	}

	/// <summary>
	/// Throws for every keyword tag, so callers check IsLength first.
	/// </summary>
	public GalnoRas.Editor.HtmlCss.Css.DataTypes.Length GetLength()
	{
		if (IsLength())
		{
			return _length;
		}
		throw new InvalidOperationException("Current value is not a length-defined");
	}

	public string StringValue
	{
		get
		{
			// Tag 8 serializes the stored length, every other tag from 0 to 11 maps to its keyword
			// text, and any tag outside that range throws.
			switch (_keyword)
			{
				case 0:
					{
						return "baseline";
					}

				case 1:
					{
						return "sub";
					}

				case 2:
					{
						return "super";
					}

				case 3:
					{
						return "text-top";
					}

				case 4:
					{
						return "text-bottom";
					}

				case 5:
					{
						return "middle";
					}

				case 6:
					{
						return "top";
					}

				case 7:
					{
						return "bottom";
					}

				case 8:
					{
						return _length.SerializeDefault();
					}

				case 9:
					{
						return "inherit";
					}

				case 10:
					{
						return "initial";
					}

				case 11:
					{
						return "unset";
					}

				default:
					{
						throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", _keyword));
					}
			}
		}
	}

	public string ToCssString(IStringAttributes attributes)
	{
		string name = Name;
		string text = StringValue;
		return HtmlSerializer.FormatCssDeclaration(name, text, attributes);
	}

	public void WriteCss(IStringAttributes attributes, TextWriter writer)
	{
		string name = Name;
		string text = StringValue;
		HtmlSerializer.WriteCssDeclaration(name, text, attributes, writer);
	}

	/// <summary>
	/// Compares the tag first, then the length; for keyword tags both lengths are UnitlessZero, so
	/// only the tag decides.
	/// </summary>
	public bool Equals(VerticalAlign other)
	{
		if (_keyword != other._keyword)
		{
			return false;
		}
		return _length == other._length;
	}

	bool IEquatable<IValueItem>.Equals(IValueItem other)
	{
		// Boxes the argument into the object overload, which returns false for null or for any
		// IValueItem that is not a VerticalAlign.
		return Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (obj is VerticalAlign other)
		{
			return Equals(other);
		}
		return false;
	}

	public override int GetHashCode()
	{
		// Multiplying the tag by 397 before the XOR spreads the tags apart; for Sub the tag part
		// is 397, which is then combined with the UnitlessZero hash.
		int num = _keyword.GetHashCode() * 397;
		int hashCode = _length.GetHashCode();
		return num ^ hashCode;
	}

	public static bool operator ==(VerticalAlign left, VerticalAlign right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(VerticalAlign left, VerticalAlign right)
	{
		return !left.Equals(right);
	}

	/// <summary>
	/// Any length is accepted and tagged 8, and no range check is made here.
	/// </summary>
	public static VerticalAlign FromLength(GalnoRas.Editor.HtmlCss.Css.DataTypes.Length length)
	{
		return new VerticalAlign(length);
	}

	public static VerticalAlign? TryFromKeyword(string keyword)
	{
		// Parses only the eight positional keywords, ignoring case, so "TOP" gives Top; null,
		// empty, inherit, initial, unset and length text all give null.
		if (TextDirectionAlt.IsNullOrEmpty(keyword))
		{
			return null;
		}
		if ("baseline".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return Baseline;
		}
		if ("sub".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return Sub;
		}
		if ("super".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return Super;
		}
		if ("text-top".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return TextTop;
		}
		if ("text-bottom".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return TextBottom;
		}
		if ("middle".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return Middle;
		}
		if ("top".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return Top;
		}
		if ("bottom".Equals(keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return Bottom;
		}
		return null;
	}
}
