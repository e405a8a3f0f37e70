/*
 * Holds a text direction as one of three fixed byte values, with Auto as the default since its
 * value is 0. It writes itself as a dir attribute, maps each value to its auto/ltr/rtl keyword,
 * and parses those keywords back. Equality is by the stored byte across typed, object and
 * interface comparisons and the operators.
 */
using System;
using System.Diagnostics;
using System.IO;

internal struct TextDirection2 : IEquatableCssValue, ICssValue, IEquatable<IEquatableCssValue>, IEquatable<TextDirection2>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte value;

	private TextDirection2(byte value)
	{
		this.value = value;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TextDirection2 Auto = new TextDirection2((byte)0);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TextDirection2 LeftToRight = new TextDirection2((byte)1);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly TextDirection2 RightToLeft = new TextDirection2((byte)2);

	/// <summary>
	/// With a double-quote character from the attributes and RightToLeft this yields dir = "rtl";
	/// the same opening quote is used on both sides.
	/// </summary>
	public string ToCssString(IStringAttributes attributes)
	{
		string text = "{0} = {1}{2}{1}";
		TextDirection2 current = this;
		string arg = current.GetValueText();
		char c = (char)attributes.GetOpeningQuote();
		TextDirection2 current2 = this;
		return string.Format(text, new object[3]
		{
			arg,
			c,
			current2.GetKeyword()
		});
	}

	/// <summary>
	/// Writes the same text as ToCssString piece by piece, without building an intermediate string.
	/// </summary>
	public void WriteCss(IStringAttributes attributes, TextWriter writer)
	{
		TextWriter textWriter = writer;
		TextDirection2 current = this;
		textWriter.Write(current.GetValueText());
		writer.Write(" = ");
		writer.Write((char)attributes.GetOpeningQuote());
		writer.Write(GetKeyword());
		writer.Write((char)attributes.GetOpeningQuote());
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetValueText()
	{
		return "dir";
	}

	/// <summary>
	/// Maps 0, 1 and 2 to "auto", "ltr" and "rtl"; any other byte throws.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public string GetKeyword()
	{
		switch (value)
		{
			default:
				throw new InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.value));
			case 0:
				return "auto";
			case 1:
				return "ltr";
			case 2:
				return "rtl";
		}
	}

	public static explicit operator byte(TextDirection2 direction)
	{
		TextDirection2 current = direction;
		return current.value;
	}

	public bool Equals(TextDirection2 a)
	{
		TextDirection2 current = this;
		byte arg = current.value;
		byte byte0 = a.value;
		return arg == byte0;
	}

	public override bool Equals(object a)
	{
		if (a == null)
		{
			return false;
		}

		object x = a;
		object y = x;
		if (!(y is TextDirection2))
		{
			return false;
		}

		TextDirection2 current = this;
		return current.Equals((TextDirection2)a);
	}

	/// <summary>
	/// Any other ICssValue implementation is unequal; a TextDirection2 is compared by its byte.
	/// </summary>
	bool IEquatable<IEquatableCssValue>.Equals(IEquatableCssValue other)
	{
		bool result;
		if ((object)other is TextDirection2)
		{
			TextDirection2 current = this;
			IEquatableCssValue otherValue = other;
			result = current.Equals((TextDirection2)(object)otherValue);
		}
		else
		{
			result = false;
		}

		return result;
	}

	public override int GetHashCode()
	{
		return value.GetHashCode();
	}

	public static bool operator ==(TextDirection2 a, TextDirection2 b)
	{
		TextDirection2 other = b;
		return a.Equals(other);
	}

	public static bool operator !=(TextDirection2 a, TextDirection2 b)
	{
		TextDirection2 other = b;
		return !a.Equals(other);
	}

	/// <summary>
	/// Returns null for null, blank or unrecognised input. The input is trimmed and compared
	/// case-insensitively, so " LTR " gives LeftToRight.
	/// </summary>
	public static TextDirection2? Parse(string value)
	{
		if (TextDirectionAlt.IsNullOrWhiteSpace(value))
		{
			return null;
		}

		string text = value.Trim();
		if ("auto".Equals(text, StringComparison.OrdinalIgnoreCase))
		{
			return Auto;
		}

		if ("ltr".Equals(text, StringComparison.OrdinalIgnoreCase))
		{
			return LeftToRight;
		}

		if ("rtl".Equals(text, StringComparison.OrdinalIgnoreCase))
		{
			return RightToLeft;
		}

		return null;
	}
}
