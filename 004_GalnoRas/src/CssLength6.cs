/*
 * Represents a value of the CSS width property as either a keyword (auto, inherit, initial, unset)
 * or a length, told apart by a kind byte. The keyword values are the static fields, and length
 * values come only through FromLength. GetValueString turns the kind into CSS text, and
 * ToCssString and WriteCss pass that text with the property name to HtmlSerializer. Equality,
 * hashing and the operators compare the kind and then the stored length.
 */
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal struct CssLength6 : ICssLengthValue, IValueItem, ICssValue, System.IEquatable<IValueItem>, System.IEquatable<CssLength6>
{
	public const string Name = "width";

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly byte kind;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly Length length;

	private CssLength6(byte kind)
	{
		this.kind = kind;
		length = Length.UnitlessZero;
	}

	private CssLength6(Length length)
	{
		// Kind 1 marks the length-bearing case that GetLength and GetValueString read the length
		// for.
		kind = 1;
		this.length = length;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly CssLength6 Auto = new CssLength6((byte)0);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly CssLength6 Inherit = new CssLength6((byte)2);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly CssLength6 Initial = new CssLength6((byte)3);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly CssLength6 Unset = new CssLength6((byte)4);

	[System.Runtime.CompilerServices.SpecialName]
	public string PropertyName()
	{
		return "width";
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsValid()
	{
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public CssValueKind GetValueKind()
	{
		return CssValueKind.Width;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsAuto()
	{
		return kind == 0;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsGlobalKeyword()
	{
		// Kinds 2 to 4 are the CSS-wide keywords; 0 (auto) and 1 (length) return false.
		if (kind >= 2)
		{
			return kind <= 4;
		}
		return false;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public bool IsZero()
	{
		// True for the length-holding kind, whatever the length is: a 5px value built by
		// FromLength also returns true here.
		return kind == 1;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public Length GetLength()
	{
		// Keywords hold no real length, so asking one for it throws instead of returning the
		// UnitlessZero placeholder.
		if (!IsZero())
		{
			throw new System.InvalidOperationException("Current value is not a length-defined");
		}
		return length;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetValueString()
	{
		switch (kind)
		{
		case 0:
			return "auto";
		case 1:
			return length.SerializeDefault();
		case 2:
			return "inherit";
		case 3:
			return "initial";
		case 4:
			return "unset";
		default:
			// Reached only for a kind above 4, which neither the static fields nor FromLength
			// produce.
			throw new System.InvalidOperationException($"Unexpected value '{kind}' has occurred");
		}
	}

	public string ToCssString(IStringAttributes attributes)
	{
		return HtmlSerializer.FormatCssDeclaration(Name, GetValueString(), attributes);
	}

	public void WriteCss(IStringAttributes n, System.IO.TextWriter w)
	{
		HtmlSerializer.WriteCssDeclaration(Name, GetValueString(), n, w);
	}

	public bool Equals(CssLength6 other)
	{
		if (kind != other.kind)
		{
			return false;
		}
		return length == other.length;
	}

	bool System.IEquatable<IValueItem>.Equals(IValueItem other)
	{
		// Goes through the object overload, so a null or an IValueItem of any other type compares
		// unequal.
		return Equals((object?)other);
	}

	public override bool Equals(object? obj)
	{
		if (obj != null)
		{
			if (obj is CssLength6 other)
			{
				return Equals(other);
			}
			return false;
		}
		return false;
	}

	public override int GetHashCode()
	{
		// Multiplying by 397 spreads the kind's bits before the XOR with the length hash; values
		// that Equals treats as equal hash the same.
		return (kind.GetHashCode() * 397) ^ length.GetHashCode();
	}

	public static bool operator ==(CssLength6 left, CssLength6 right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(CssLength6 left, CssLength6 right)
	{
		return !left.Equals(right);
	}

	public static CssLength6 FromLength(Length l)
	{
		// A length with no unit type is refused, so every value built here carries a unit.
		if (l.UnitType == LengthUnitType.None)
		{
			throw new System.ArgumentOutOfRangeException("length");
		}
		return new CssLength6(l);
	}
}
