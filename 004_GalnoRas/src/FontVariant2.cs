using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// The <c>small-caps</c> CSS keyword value for the <c>font-variant</c> CSS property.
/// </summary>
/// <seealso href="https://www.w3.org/TR/css-fonts-3/#font-variant-prop">CSS Fonts
/// Module Level 3 &#0167; 6.6. Font variant: the &lsquo;<c>font-variant</c>&rsquo; property</seealso>
internal struct FontVariant2 : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<FontVariant2>
{
	/// <summary>
	/// The name of the CSS property, i.e., the string <c>'font-variant'</c>.
	/// </summary>
	/// <hidden/>
	public const string Name = "font-variant";

	/// <summary>
	/// Value for <c>normal</c> CSS keyword.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontVariant2 Normal = new FontVariant2(0);

	/// <summary>
	/// Value for <c>small-caps</c> CSS keyword.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontVariant2 SmallCaps = new FontVariant2(1);

	/// <summary>
	/// Value for <c>inherit</c> CSS keyword.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontVariant2 Inherit = new FontVariant2(2);

	/// <summary>
	/// Value for the <c>initial</c> CSS keyword.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontVariant2 Initial = new FontVariant2(3);

	/// <summary>
	/// Value for the <c>unset</c> CSS keyword.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly FontVariant2 Unset = new FontVariant2(4);

	/// <summary>
	/// Holds 0 to 4 for normal, small-caps, inherit, initial and unset. A default struct holds 0,
	/// so it equals Normal.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte keywordIndex;

	private FontVariant2(byte kind)
	{
		keywordIndex = kind;
	}

	public string PropertyName
	{
		get { return Name; }
	}

	public bool IsValid
	{
		get { return true; }
	}

	public CssValueKind Kind
	{
		get { return CssValueKind.Keyword; }
	}

	public string Keyword
	{
		get
		{
			switch (keywordIndex)
			{
				case 0: return "normal";
				case 1: return "small-caps";
				case 2: return "inherit";
				case 3: return "initial";
				case 4: return "unset";
			}

			// Reached only for an index above 4, which the constructors shown never create.
			throw new InvalidOperationException(
				string.Format("Unexpected value '{0}' has occurred", keywordIndex));
		}
	}

	public bool IsNormal
	{
		get { return keywordIndex == 0; }
	}

	public bool IsGlobalKeyword
	{
		// True for inherit, initial and unset, which are indexes 2 to 4.
		get { return keywordIndex >= 2 && keywordIndex <= 4; }
	}

	public string ToCssString(IStringAttributes attributes)
	{
		return HtmlSerializer.FormatCssDeclaration(Name, Keyword, attributes);
	}

	public void WriteCss(IStringAttributes attributes, TextWriter writer)
	{
		HtmlSerializer.WriteCssDeclaration(Name, Keyword, attributes, writer);
	}

	public bool Equals(FontVariant2 other)
	{
		return keywordIndex == other.keywordIndex;
	}

	bool IEquatable<IValueItem>.Equals(IValueItem other)
	{
		// Only a boxed FontVariant2 compares equal, so any other IValueItem gives false.
		return Equals((object)other);
	}

	public override bool Equals(object obj)
	{
		if (Validator.IsNull(obj))
		{
			return false;
		}

		if (obj is FontVariant2)
		{
			return Equals((FontVariant2)obj);
		}

		return false;
	}

	public override int GetHashCode()
	{
		// Hashes only the index, in line with Equals.
		return keywordIndex.GetHashCode();
	}

	public static bool operator ==(FontVariant2 left, FontVariant2 right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(FontVariant2 left, FontVariant2 right)
	{
		return !left.Equals(right);
	}

	public static FontVariant2? TryFromKeyword(string keyword)
	{
		if (TextDirectionAlt.IsNullOrEmpty(keyword))
		{
			return null;
		}

		// Case and surrounding whitespace are ignored, so " Small-Caps " gives SmallCaps;
		// whitespace-only text matches no case and gives null.
		switch (keyword.ToLowerInvariant().Trim())
		{
			case "normal": return Normal;
			case "small-caps": return SmallCaps;
			case "inherit": return Inherit;
			case "initial": return Initial;
			case "unset": return Unset;
		}

		// Unrecognized keywords give null rather than throwing.
		return null;
	}
}
