/*
 * Models the CSS overflow property as a one-byte keyword value. Seven static instances cover
 * visible, hidden, scroll and auto plus the global keywords inherit, initial and unset, and
 * equality, hashing and both operators compare only that byte. GetKeyword maps the byte back to
 * its text, which ToCssString and WriteCss pass with the property name to HtmlSerializer to build
 * a declaration. TryFromKeyword parses only the four non-global keywords, ignoring case.
 */
using System;

internal struct OverflowMode2 : IValueItem, ICssValue, System.IEquatable<IValueItem>, System.IEquatable<OverflowMode2>
{
	/// <summary>
	/// Private, so the only values are the static instances below, tagged 0 to 6;
	/// default(OverflowMode2) also holds byte 0 and so equals Visible.
	/// </summary>
	private OverflowMode2(byte value)
	{
		this.value = value;
	}

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly OverflowMode2 Visible = new OverflowMode2(0);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly OverflowMode2 Hidden = new OverflowMode2(1);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly OverflowMode2 Scroll = new OverflowMode2(2);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly OverflowMode2 Auto = new OverflowMode2(3);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly OverflowMode2 Inherit = new OverflowMode2(4);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly OverflowMode2 Initial = new OverflowMode2(5);

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly OverflowMode2 Unset = new OverflowMode2(6);

	public string PropertyName()
	{
		return OverflowMode2.Name;
	}

	public bool IsValid()
	{
		return false;
	}

	public CssValueKind GetValueKind()
	{
		return CssValueKind.Keyword;
	}

	public bool IsVisible()
	{
		return this.value == 0;
	}

	/// <summary>
	/// Bytes 4, 5 and 6 are Inherit, Initial and Unset; bytes 0 to 3 are the concrete modes.
	/// </summary>
	public bool IsGlobalKeyword()
	{
		return this.value >= 4 && this.value <= 6;
	}

	public string GetKeyword()
	{
		string result;
		// Any byte outside 0 to 6 throws InvalidOperationException; the instances built in this
		// struct all use 0 to 6.
		switch (this.value)
		{
		case 0:
			result = "visible";
			break;
		case 1:
			result = "hidden";
			break;
		case 2:
			result = "scroll";
			break;
		case 3:
			result = "auto";
			break;
		case 4:
			result = "inherit";
			break;
		case 5:
			result = "initial";
			break;
		case 6:
			result = "unset";
			break;
		default:
			throw new System.InvalidOperationException(string.Format("Unexpected value '{0}' has occurred", this.value));
		}
		return result;
	}

	public string ToCssString(IStringAttributes options)
	{
		// For example, Hidden passes "overflow" and "hidden" with the options unchanged; WriteCss
		// sends the same pair to a writer instead of returning a string.
		return HtmlSerializer.FormatCssDeclaration(OverflowMode2.Name, this.GetKeyword(), options);
	}

	public void WriteCss(IStringAttributes options, System.IO.TextWriter writer)
	{
		HtmlSerializer.WriteCssDeclaration(OverflowMode2.Name, this.GetKeyword(), options, writer);
	}

	public bool Equals(OverflowMode2 other)
	{
		return this.value == other.value;
	}

	bool System.IEquatable<IValueItem>.Equals(IValueItem other)
	{
		// Boxes other through the object overload, so only an OverflowMode2 compares equal; null
		// or any other IValueItem type gives false.
		return this.Equals((object)other);
	}

	public override bool Equals(object value)
	{
		if (value != null)
		{
			if (value is OverflowMode2)
			{
				return this.Equals((OverflowMode2)value);
			}
		}
		return false;
	}

	public override int GetHashCode()
	{
		// Hashes only the byte, matching what Equals compares.
		return this.value.GetHashCode();
	}

	public static bool operator ==(OverflowMode2 left, OverflowMode2 right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(OverflowMode2 left, OverflowMode2 right)
	{
		return !left.Equals(right);
	}

	/// <summary>
	/// Returns null for inherit, initial, unset, null or any other text; for example "HIDDEN"
	/// yields Hidden.
	/// </summary>
	public static OverflowMode2? TryFromKeyword(string keyword)
	{
		if (string.Equals("visible", keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return new OverflowMode2?(OverflowMode2.Visible);
		}
		if (string.Equals("auto", keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return new OverflowMode2?(OverflowMode2.Auto);
		}
		if (string.Equals("hidden", keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return new OverflowMode2?(OverflowMode2.Hidden);
		}
		if (string.Equals("scroll", keyword, System.StringComparison.OrdinalIgnoreCase))
		{
			return new OverflowMode2?(OverflowMode2.Scroll);
		}
		return null;
	}

	/// <summary>
	/// Property name used by PropertyName, ToCssString and WriteCss.
	/// </summary>
	public const string Name = "overflow";

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly byte value;
}
