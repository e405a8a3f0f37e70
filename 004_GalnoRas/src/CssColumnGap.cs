/*
 * Immutable value of a column-gap declaration. A kind byte selects normal, a length, or one of the
 * CSS-wide keywords, and the length is meaningful only for the length kind. Keyword values come
 * from the static instances and lengths come from FromLength. GetValueText turns the kind into
 * declaration text, which both serializers wrap. Equality and hashing combine the kind and the
 * length.
 */
using System;
using System.Diagnostics;
using System.IO;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;

internal struct CssColumnGap : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<CssColumnGap>
{
	public const string Name = "column-gap";

	/// <summary>
	/// 0 is normal, 1 is a length, 2 is inherit, 3 is initial and 4 is unset. default(CssColumnGap)
	/// has kind 0 and therefore equals Normal.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte kind;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Length length;

	private CssColumnGap(byte value)
	{
		kind = value;
		length = default(Length);
	}

	private CssColumnGap(Length value)
	{
		kind = 1;
		length = value;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CssColumnGap Normal = new CssColumnGap((byte)0);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CssColumnGap Inherit = new CssColumnGap((byte)2);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CssColumnGap Initial = new CssColumnGap((byte)3);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly CssColumnGap Unset = new CssColumnGap((byte)4);

	public string PropertyName()
	{
		return "column-gap";
	}

	public bool IsValid()
	{
		return false;
	}

	public CssValueKind ValueKind()
	{
		return CssValueKind.Normal;
	}

	public bool IsNormal()
	{
		return kind == 0;
	}

	/// <summary>
	/// Kinds 2 to 4 count as wide keywords, so Initial (3) gives true and a length (1) gives false.
	/// </summary>
	public bool IsCssWideKeyword()
	{
		if (kind < 2)
		{
			return false;
		}
		return kind <= 4;
	}

	public bool IsLength()
	{
		return kind == 1;
	}

	public Length GetLength()
	{
		if (!IsLength())
		{
			throw new InvalidOperationException("Current value is not a length-defined");
		}
		return length;
	}

	public string GetValueText()
	{
		switch (kind)
		{
		default:
			// Reached only for a kind outside 0 to 4, which no constructor here produces.
			throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", kind));
		case 0:
			return "normal";
		case 1:
			return length.SerializeDefault();
		case 2:
			return "inherit";
		case 3:
			return "initial";
		case 4:
			return "unset";
		}
	}

	public string ToCssString(IStringAttributes attributes)
	{
		return HtmlSerializer.FormatCssDeclaration("column-gap", GetValueText(), attributes);
	}

	public void WriteCss(IStringAttributes attributes, TextWriter writer)
	{
		HtmlSerializer.WriteCssDeclaration("column-gap", GetValueText(), attributes, writer);
	}

	public bool Equals(CssColumnGap other)
	{
		if (kind != other.kind)
		{
			return false;
		}
		// The keyword constructors store default(Length), so two equal keywords also compare equal
		// on the length.
		return length == other.length;
	}

	bool IEquatable<IValueItem>.Equals(IValueItem other)
	{
		// An IValueItem argument can only bind to Equals(object), so this returns true only when
		// other is a CssColumnGap with the same kind and length.
		return Equals(other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (!(obj is CssColumnGap))
		{
			return false;
		}
		return Equals((CssColumnGap)obj);
	}

	public override int GetHashCode()
	{
		return (kind.GetHashCode() * 397) ^ length.GetHashCode();
	}

	public static bool operator ==(CssColumnGap left, CssColumnGap right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(CssColumnGap left, CssColumnGap right)
	{
		return !left.Equals(right);
	}

	public static CssColumnGap FromLength(Length value)
	{
		// Only negative lengths are rejected, so a zero length is allowed.
		if (value.IsNegative)
		{
			throw new ArgumentOutOfRangeException("length", value.SerializeDefault(), "Length should be non-negative for the 'column-gap' declaration");
		}
		return new CssColumnGap(value);
	}
}
