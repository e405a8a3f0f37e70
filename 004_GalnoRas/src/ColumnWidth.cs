/*
 * Holds a CSS column-width value as a byte code plus a Length that only code 1 uses. The codes are
 * 0 auto, 1 length, 2 inherit, 3 initial and 4 unset. The static keyword instances and FromLength
 * are the only ways to build a value. SerializeValue maps the code to text, and ToCssString and
 * WriteCss wrap that text with the property name.
 */
using System;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using System.IO;
using System.Diagnostics;

internal struct ColumnWidth : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<ColumnWidth>
{
	public const string Name = "column-width";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte code;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly Length length;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ColumnWidth Auto = new ColumnWidth((byte)0);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ColumnWidth Inherit = new ColumnWidth((byte)2);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ColumnWidth Initial = new ColumnWidth((byte)3);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly ColumnWidth Unset = new ColumnWidth((byte)4);

	public string PropertyName() => "column-width";

	public bool IsValid() => false;

	public CssValueKind ValueKind() => CssValueKind.Simple;

	public bool IsDefault() => code == 0;

	public bool IsCssWideKeyword()
	{
		// Codes 2 to 4 form the CSS-wide keywords: inherit, initial and unset.
		if (code >= 2)
		{
			return code <= 4;
		}
		return false;
	}

	public bool IsLength()
	{
		return code == 1;
	}

	public Length AsLength()
	{
		if (!IsLength())
		{
			throw new InvalidOperationException("Current value is not a length-defined");
		}
		return length;
	}

	private ColumnWidth(byte code)
	{
		this.code = code;
		// Keyword instances carry a default Length so that Equals and GetHashCode, which also read
		// length, give the same result for equal keywords.
		length = default(Length);
	}

	private ColumnWidth(Length length)
	{
		code = 1;
		this.length = length;
	}

	public string SerializeValue()
	{
		// Any code outside 0 to 4 throws instead of producing text.
		return code switch
		{
			0 => "auto", 
			1 => length.SerializeDefault(), 
			2 => "inherit", 
			3 => "initial", 
			4 => "unset", 
			_ => throw new InvalidOperationException($"Unexpected value '{code}' has occurred"), 
		};
	}

	public string ToCssString(IStringAttributes opts)
	{
		return HtmlSerializer.FormatCssDeclaration("column-width", SerializeValue(), opts);
	}

	public void WriteCss(IStringAttributes opts, TextWriter writer)
	{
		HtmlSerializer.WriteCssDeclaration("column-width", SerializeValue(), opts, writer);
	}

	public bool Equals(ColumnWidth other)
	{
		if (code != other.code)
		{
			return false;
		}
		return length == other.length;
	}

	bool IEquatable<IValueItem>.Equals(IValueItem other)
	{
		// This boxes the other value, so it returns true only when that value is a ColumnWidth
		// with equal code and length.
		return Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (!(obj is ColumnWidth))
		{
			return false;
		}
		return Equals((ColumnWidth)obj);
	}

	public override int GetHashCode()
	{
		// The multiplier spreads the code before the XOR. For example, Auto and Inherit differ in
		// the code term while their lengths hash the same.
		return code.GetHashCode() * 397 ^ length.GetHashCode();
	}

	public static bool operator ==(ColumnWidth a, ColumnWidth b)
	{
		return a.Equals(b);
	}

	public static bool operator !=(ColumnWidth a, ColumnWidth b)
	{
		return !a.Equals(b);
	}

	public static ColumnWidth FromLength(Length length)
	{
		// Zero or negative lengths are rejected, so code 1 always carries a strictly positive
		// length.
		if (!length.IsPositive)
		{
			throw new ArgumentOutOfRangeException("length", length.SerializeDefault(), "Length should be strictly positive for the 'column-width' declaration");
		}
		return new ColumnWidth(length);
	}
}
