/*
 * A value of the CSS widows property held in one short. Positive numbers are line counts, and -1,
 * -2 and -3 stand for inherit, initial and unset. Zero and 2 are both treated as the default of
 * two lines. Create accepts only positive counts, so the keywords come only from the static
 * fields. Equality and hashing compare the stored number alone.
 */
using System;
using System.Diagnostics;
using System.IO;

internal struct WidowsValue : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<WidowsValue>
{
	public const string Name = "widows";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly WidowsValue Default = new WidowsValue(2);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly WidowsValue Inherit = new WidowsValue(-1);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly WidowsValue Initial = new WidowsValue(-2);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly WidowsValue Unset = new WidowsValue(-3);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly short lines;

	/// <summary>
	/// Private so that only the static fields can hold the negative keyword values.
	/// </summary>
	private WidowsValue(short value)
	{
		lines = value;
	}

	public string PropertyName()
	{
		return "widows";
	}

	public bool IsValid()
	{
		return true;
	}

	public CssValueKind ValueKind()
	{
		return CssValueKind.Integer;
	}

	public bool IsDefault()
	{
		// Zero counts as default because default(WidowsValue) holds 0, which makes an
		// uninitialized struct behave like the two-line default.
		if (lines == 0)
		{
			return true;
		}
		return lines == 2;
	}

	public bool IsCssWideKeyword()
	{
		// Only -1 to -3 are keywords, so -4 or lower returns false.
		if (lines >= 0)
		{
			return false;
		}
		return lines >= -3;
	}

	public string ToValueString()
	{
		// Zero is written as "2", matching IsDefault.
		if (lines == 0 || lines == 2)
		{
			return 2.ToString();
		}
		if (lines == -1)
		{
			return "inherit";
		}
		if (lines == -2)
		{
			return "initial";
		}
		if (lines == -3)
		{
			return "unset";
		}
		// Any negative value other than the three keywords reaches the throw below.
		if (lines > 0)
		{
			return lines.ToString();
		}
		throw new InvalidOperationException($"Unexpected value '{lines}' has occurred");
	}

	public string ToCssString(IStringAttributes attributes)
	{
		string propertyName = "widows";
		string valueText = ToValueString();
		return HtmlSerializer.FormatCssDeclaration(propertyName, valueText, attributes);
	}

	public void WriteCss(IStringAttributes attributes, TextWriter writer)
	{
		string propertyName = "widows";
		string valueText = ToValueString();
		HtmlSerializer.WriteCssDeclaration(propertyName, valueText, attributes, writer);
	}

	public bool Equals(WidowsValue other)
	{
		return lines == other.lines;
	}

	bool IEquatable<IValueItem>.Equals(IValueItem other)
	{
		// No overload takes an IValueItem, so this calls Equals(object). The result is true only
		// for a boxed WidowsValue with the same number.
		return Equals(other);
	}

	public override bool Equals(object other)
	{
		if (other != null)
		{
			if (other is WidowsValue)
			{
				return Equals((WidowsValue)other);
			}
		}
		return false;
	}

	public override int GetHashCode()
	{
		return lines.GetHashCode();
	}

	public static bool operator ==(WidowsValue left, WidowsValue right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(WidowsValue left, WidowsValue right)
	{
		return !left.Equals(right);
	}

	public static WidowsValue Create(short value)
	{
		// Values below 1 are rejected, so Create cannot produce zero or a keyword value.
		if (value < 1)
		{
			throw new ArgumentOutOfRangeException("value", value, "Value should be strictly positive");
		}
		return new WidowsValue(value);
	}
}
