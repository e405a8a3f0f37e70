/// <summary>
/// Style data for a drawable: seven RgbColor2 slots, opacity, line width, a DrawableKind and a
/// short category. The ColorSource overrides work from these fields. CreateBrushSource returns the
/// style and CreatePen casts the category. When the category's low bit is set, GetEmptyArgb
/// reparses the brush's color name into its components and builds an opaque color from them.
/// </summary>
internal sealed class StyledElement2 : ColorSource
{
	private RgbColor2 outline;

	private RgbColor2 shadow;

	private RgbColor2 fill;

	private RgbColor2 border;

	private RgbColor2 highlight;

	private RgbColor2 glow;

	private RgbColor2 brush;

	private float opacity;

	private float lineWidth;

	private DrawableKind style;

	private short category;

	internal RgbColor2 GetOutline()
	{
		return outline;
	}

	internal void SetOutline(RgbColor2 outline_)
	{
		outline = outline_;
	}

	internal RgbColor2 GetShadow()
	{
		return shadow;
	}

	internal void SetShadow(RgbColor2 shadow_)
	{
		shadow = shadow_;
	}

	internal RgbColor2 GetFill()
	{
		return fill;
	}

	internal void SetFill(RgbColor2 fill_)
	{
		fill = fill_;
	}

	internal RgbColor2 GetBorder()
	{
		return border;
	}

	internal void SetBorder(RgbColor2 border_)
	{
		border = border_;
	}

	internal RgbColor2 GetHighlight()
	{
		return highlight;
	}

	internal void SetHighlight(RgbColor2 highlight_)
	{
		highlight = highlight_;
	}

	internal RgbColor2 GetGlow()
	{
		return glow;
	}

	internal void SetGlow(RgbColor2 glow_)
	{
		glow = glow_;
	}

	internal RgbColor2 GetBrush()
	{
		return brush;
	}

	internal void SetBrush(RgbColor2 brush_)
	{
		brush = brush_;
	}

	internal float GetOpacity()
	{
		return opacity;
	}

	internal void SetOpacity(float opacity_)
	{
		opacity = opacity_;
	}

	internal float GetLineWidth()
	{
		return lineWidth;
	}

	internal void SetLineWidth(float lineWidth_)
	{
		lineWidth = lineWidth_;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override int GetEmptyArgb()
	{
		// With the low bit set, GetBrush must return non-null. A non-empty name that fails to
		// parse falls back to the base result, and an empty name uses the components already
		// stored.
		if ((GetCategory() & 1) != 0)
		{
			if (!string.IsNullOrEmpty(GetBrush().GetColorName()) && !TryParseComponents(GetBrush()))
			{
				return base.GetEmptyArgb();
			}
			// Components are scaled by 255 and truncated, so 0.5, 1 and 0 give 127, 255 and 0 at
			// alpha 255.
			return ZenviNor.Color.FromArgb(255, (int)(GetBrush().GetComponents()[0] * 255f), (int)(GetBrush().GetComponents()[1] * 255f), (int)(GetBrush().GetComponents()[2] * 255f)).ToArgb();
		}
		return base.GetEmptyArgb();
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override byte GetKind()
	{
		// Always the byte 34, the character code of a double quote.
		return System.Convert.ToByte('"');
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override DrawableKind CreateBrushSource()
	{
		return GetStyle();
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override DashStyle CreatePen()
	{
		// The whole category becomes the DashStyle, so its low bit counts both here and in
		// GetEmptyArgb.
		return (DashStyle)GetCategory();
	}

	internal DrawableKind GetStyle()
	{
		return style;
	}

	internal void SetStyle(DrawableKind style_)
	{
		style = style_;
	}

	internal short GetCategory()
	{
		return category;
	}

	internal void SetCategory(short category_)
	{
		category = category_;
	}

	/// <summary>
	/// All three values must parse before any is written, so a failure leaves the components as
	/// they were; on success it writes into the array GetComponents returns.
	/// </summary>
	private bool TryParseComponents(RgbColor2 color)
	{
		float red;
		if (!TryExtractValue(color.GetColorName(), ResourceStrings2.GetString(-923392297), out red))
		{
			return false;
		}
		float green;
		if (!TryExtractValue(color.GetColorName(), ResourceStrings2.GetString(-923336163), out green))
		{
			return false;
		}
		float blue;
		if (!TryExtractValue(color.GetColorName(), ResourceStrings2.GetString(-923392289), out blue))
		{
			return false;
		}
		color.GetComponents()[0] = red;
		color.GetComponents()[1] = green;
		color.GetComponents()[2] = blue;
		return true;
	}

	private bool TryExtractValue(string text, string component, out float value)
	{
		value = 0f;
		// The component text goes into the pattern unescaped, and a new Regex is built on each
		// call.
		System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(string.Format(ResourceStrings2.GetString(-923392345), component));
		System.Text.RegularExpressions.Match match = regex.Match(text);
		if (!match.Success)
		{
			return false;
		}
		// Drops the first two characters of the match and parses the rest with invariant culture,
		// so a six-character match parses its last four and a comma is never read as a decimal
		// point.
		if (!float.TryParse(match.Value.Substring(2, match.Value.Length - 2), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value))
		{
			return false;
		}
		return true;
	}
}
