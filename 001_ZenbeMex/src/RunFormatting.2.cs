/// <summary>
/// Holds the formatting of one run of text: the text itself (stored through SetFontName and
/// returned by ToString), a font descriptor, text, highlight and underline colors, underline and
/// strikeout flags, visibility, level, color index, style id and offsets. A run is built from an
/// Item2, from a DrawnLine, or from another RunFormatting with new text, bounds and position. The
/// fontStyle field is derived: UpdateFontStyle recomputes it from the descriptor's Bold and Italic
/// bits plus the underline and strikeout flags, at the end of each constructor and whenever
/// SetUnderlined or SetStruckOut runs. Visitors reach a run through Accept.
/// </summary>
internal sealed class RunFormatting : LayoutElement2
{
	private bool underlined;

	private bool struckOut;

	private readonly bool hidden;

	private string fontName;

	private readonly IFontDescriptor fontInfo;

	/// <summary>
	/// Only UpdateFontStyle writes this, through the private SetFontStyle.
	/// </summary>
	private System.Drawing.FontStyle fontStyle;

	private readonly ColorValue2 textColor;

	private ColorValue2 highlightColor;

	private ColorValue2 underlineColor;

	private float spacing;

	private float verticalOffset;

	private string languageTag;

	private bool noProofing;

	private int? colorIndex;

	private ZenbeMex.StyleIdentifier styleId;

	private bool autoFormatted;

	/// <summary>
	/// A null highlight argument and a null underline color from the item both become
	/// ColorValue2.Empty; the style id comes from the item's culture code through ResolveStyleId.
	/// </summary>
	public RunFormatting(Item2 item, ColorValue2 highlight = null, bool isUnderlined = false, bool isStruckOut = false)
	{
		SetFontName(item.GetText());
		Bounds(item.GetBounds());
		Position(item.GetPosition());
		fontInfo = item.GetFontInfo();
		textColor = item.GetTextColor();
		SetLevel(item.GetLevel());
		ContentBounds(item.GetContentBounds());
		hidden = item.IsHidden();
		SetHighlightColor(highlight ?? ColorValue2.Empty);
		SetUnderlineColor(item.GetUnderlineColor() ?? ColorValue2.Empty);
		underlined = isUnderlined;
		struckOut = isStruckOut;
		IsRightToLeft(item.IsRightToLeft());
		SetColorIndex(item.GetColorIndex());
		SetStyleId(ResolveStyleId(item));
		SetVerticalOffset(item.GetVerticalOffset());
		// Must run last, because it reads fontInfo, underlined and struckOut, which are all
		// assigned above.
		UpdateFontStyle();
	}

	/// <summary>
	/// Unlike the Item2 constructor, underline, strikeout, highlight color and style id come
	/// straight from the line rather than from arguments or ResolveStyleId.
	/// </summary>
	public RunFormatting(DrawnLine line)
	{
		SetFontName(line.GetText());
		Bounds(line.GetBounds());
		ContentBounds(line.GetContentBounds());
		underlined = line.IsUnderlined();
		struckOut = line.IsStruckOut();
		IsRightToLeft(line.IsRightToLeft());
		SetHighlightColor(line.GetHighlightColor() ?? ColorValue2.Empty);
		SetUnderlineColor(line.GetUnderlineColor() ?? ColorValue2.Empty);
		textColor = line.GetTextColor();
		fontInfo = line.GetFontInfo();
		SetLevel(line.GetLevel());
		SetColorIndex(line.GetColorIndex());
		Position(line.GetPosition());
		hidden = line.IsHidden();
		SetStyleId(line.GetStyleId());
		SetVerticalOffset(line.GetVerticalOffset());
		UpdateFontStyle();
	}

	/// <summary>
	/// Copies all formatting from source except text, bounds and position, which are given;
	/// spacing, language tag, no-proofing and auto-formatted values are not copied and start at
	/// their defaults.
	/// </summary>
	public RunFormatting(string text, System.Drawing.RectangleF bounds, System.Drawing.PointF position, RunFormatting source)
	{
		SetFontName(text);
		Bounds(bounds);
		Position(position);
		fontInfo = source.GetFontInfo();
		textColor = source.GetTextColor();
		SetHighlightColor(source.GetHighlightColor() ?? ColorValue2.Empty);
		SetUnderlineColor(source.GetUnderlineColor() ?? ColorValue2.Empty);
		SetLevel(source.Level());
		ContentBounds(source.ContentBounds());
		underlined = source.IsUnderlined();
		struckOut = source.IsStruckOut();
		IsRightToLeft(source.IsRightToLeft());
		SetColorIndex(source.GetColorIndex());
		hidden = source.IsHidden();
		SetVerticalOffset(source.GetVerticalOffset());
		SetStyleId(source.GetStyleId());
		UpdateFontStyle();
	}

	public bool IsHidden()
	{
		return hidden;
	}

	public string GetFontName()
	{
		return fontName;
	}

	public void SetFontName(string value)
	{
		fontName = value;
	}

	public float GetFontSize()
	{
		return GetFontInfo().Size();
	}

	public IFontDescriptor GetFontInfo()
	{
		return fontInfo;
	}

	public System.Drawing.FontStyle GetFontStyle()
	{
		return fontStyle;
	}

	private void SetFontStyle(System.Drawing.FontStyle value)
	{
		fontStyle = value;
	}

	public string GetFontFamilyName()
	{
		return GetFontInfo().FamilyName();
	}

	public ColorValue2 GetTextColor()
	{
		return textColor;
	}

	public ColorValue2 GetHighlightColor()
	{
		return highlightColor;
	}

	public void SetHighlightColor(ColorValue2 value)
	{
		highlightColor = value;
	}

	public ColorValue2 GetUnderlineColor()
	{
		return underlineColor;
	}

	public void SetUnderlineColor(ColorValue2 value)
	{
		underlineColor = value;
	}

	public bool IsUnderlined()
	{
		return underlined;
	}

	/// <summary>
	/// Rebuilds fontStyle so its Underline bit follows the flag; SetStruckOut does the same for the
	/// Strikeout bit.
	/// </summary>
	public void SetUnderlined(bool value)
	{
		underlined = value;
		UpdateFontStyle();
	}

	public bool IsStruckOut()
	{
		return struckOut;
	}

	public void SetStruckOut(bool value)
	{
		struckOut = value;
		UpdateFontStyle();
	}

	public float GetSpacing()
	{
		return spacing;
	}

	public void SetSpacing(float value)
	{
		spacing = value;
	}

	public float GetVerticalOffset()
	{
		return verticalOffset;
	}

	public void SetVerticalOffset(float value)
	{
		verticalOffset = value;
	}

	public string GetLanguageTag()
	{
		return languageTag;
	}

	public void SetLanguageTag(string value)
	{
		languageTag = value;
	}

	public bool IsNoProofing()
	{
		return noProofing;
	}

	public void SetNoProofing(bool value)
	{
		noProofing = value;
	}

	public int? GetColorIndex()
	{
		return colorIndex;
	}

	public void SetColorIndex(int? value)
	{
		colorIndex = value;
	}

	public ZenbeMex.StyleIdentifier GetStyleId()
	{
		return styleId;
	}

	public void SetStyleId(ZenbeMex.StyleIdentifier value)
	{
		styleId = value;
	}

	/// <summary>
	/// Width of character code 32, the space, as reported by the font descriptor.
	/// </summary>
	public float GetSpaceWidth()
	{
		return GetFontInfo().GetCharWidth(32);
	}

	/// <summary>
	/// Returns true when the stored text is null, empty or only whitespace.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public override bool HasContent()
	{
		return string.IsNullOrWhiteSpace(GetFontName());
	}

	public bool IsAutoFormatted()
	{
		return autoFormatted;
	}

	public void SetAutoFormatted(bool value)
	{
		autoFormatted = value;
	}

	/// <summary>
	/// True only when both the highlight color and the underline color match the text color under
	/// ColorsMatch's rule.
	/// </summary>
	internal bool UsesDefaultColors()
	{
		return ColorsMatch(GetTextColor(), GetHighlightColor()) && ColorsMatch(GetTextColor(), GetUnderlineColor());
	}

	public override string ToString()
	{
		return GetFontName();
	}

	public override void Accept(NodeVisitor visitor)
	{
		visitor.ApplyToNode(this);
	}

	/// <summary>
	/// Colors that compare equal match; otherwise the only match is an empty reference against
	/// opaque white. Example: color (255, 255, 255) with alpha 255 against an empty highlight gives
	/// true, while the same color with alpha 128 gives false.
	/// </summary>
	private bool ColorsMatch(ColorValue2 color, ColorValue2 reference)
	{
		if (color != reference)
		{
			if (reference.IsEmpty() && color.GetRed() == 255 && color.GetGreen() == 255 && color.GetBlue() == 255)
			{
				return color.GetAlpha() == 255;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Starts from Regular each time, so clearing a flag drops its bit, and only Bold and Italic
	/// are taken from the descriptor. Example: a Bold|Italic descriptor with underlined true and
	/// struckOut false yields Bold|Italic|Underline.
	/// </summary>
	private void UpdateFontStyle()
	{
		SetFontStyle(System.Drawing.FontStyle.Regular);
		if ((GetFontInfo().Style() & System.Drawing.FontStyle.Bold) == System.Drawing.FontStyle.Bold)
		{
			SetFontStyle(GetFontStyle() | System.Drawing.FontStyle.Bold);
		}
		if ((GetFontInfo().Style() & System.Drawing.FontStyle.Italic) == System.Drawing.FontStyle.Italic)
		{
			SetFontStyle(GetFontStyle() | System.Drawing.FontStyle.Italic);
		}
		if (underlined)
		{
			SetFontStyle(GetFontStyle() | System.Drawing.FontStyle.Underline);
		}
		if (struckOut)
		{
			SetFontStyle(GetFontStyle() | System.Drawing.FontStyle.Strikeout);
		}
	}

	/// <summary>
	/// A null culture code, or any value other than Header and Heading1 to Heading6, yields Normal;
	/// those seven values map to the style id of the same name.
	/// </summary>
	private ZenbeMex.StyleIdentifier ResolveStyleId(Item2 item)
	{
		CultureCode? code = item.GetCultureCode();
		if (code.HasValue)
		{
			switch (code.GetValueOrDefault())
			{
			case CultureCode.Header:
				return ZenbeMex.StyleIdentifier.Header;
			case CultureCode.Heading1:
				return ZenbeMex.StyleIdentifier.Heading1;
			case CultureCode.Heading2:
				return ZenbeMex.StyleIdentifier.Heading2;
			case CultureCode.Heading3:
				return ZenbeMex.StyleIdentifier.Heading3;
			case CultureCode.Heading4:
				return ZenbeMex.StyleIdentifier.Heading4;
			case CultureCode.Heading5:
				return ZenbeMex.StyleIdentifier.Heading5;
			case CultureCode.Heading6:
				return ZenbeMex.StyleIdentifier.Heading6;
			}
		}
		return ZenbeMex.StyleIdentifier.Normal;
	}
}
