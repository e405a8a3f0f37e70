/*
 * Parses a space-separated border specification into a spec that holds a width, a line style and a
 * color, and converts that spec to a Border. ParseSpec either fills the spec it is given or
 * creates a new one whose color starts as Auto. ToBorder copies the style and color, derives
 * spacing from the width, and sets a size capped at maxWidth unless skipSize is set.
 */
using ZenbeMex;

/// <summary>
/// Represents a border parsed from a string specification.
/// Provides conversion to Border.
/// </summary>
internal sealed class BorderSpec2
{
	private const double maxWidth = 31.0;

	private BorderSpec2()
	{
		Set(ColorValue2.Auto);
	}

	internal static BorderSpec2 ParseSpec(BorderSpec2 spec, string value)
	{
		if (spec == null)
			spec = new BorderSpec2();

		// A value equal to this lookup string sets the style to None and returns before any token
		// is read.
		if (value == StringTable2.Lookup(-2076936680))
		{
			spec.Set(LineStyle.None);
			return spec;
		}

		string[] parts = value.Split(new char[] { ' ' });
		bool hasPreset = false;

		for (int i = 0; i < parts.Length; ++i)
		{
			string part = parts[i].Trim();

			if (part.StartsWith(StringTable2.Lookup(-2076957806), System.StringComparison.Ordinal) || part == StringTable2.Lookup(-2076720842))
			{
				spec.Set(FormatHelper3.ParseColor(part));
			}
			else if (MathUtils.evlj(part))
			{
				hasPreset = true;
				spec.Set(MathUtils.evlb(part));
			}
			else if (spec.Style() == LineStyle.None)
			{
				spec.Set(ValueConverter2.bnss(part));
			}
		}
		// A preset token that leaves the width at zero would draw nothing, so the style is reset
		// to None.
		if (hasPreset && spec.Width() == 0.0)
			spec.Set(LineStyle.None);

		return spec;
	}

	internal static Border ToBorder(BorderSpec2 spec, double value, bool skipSize)
	{
		Border border = new Border();
		
		if (spec != null)
		{
			border.fcjg(spec.Style());
			border.fcjg(spec.Color());
			border.fcjg(FormatHelper3.GetBorderSpacing(border, spec.Width()));
		}

		// The size is set only for a visible style, and the converted value is capped, so a
		// converted 40 becomes 31.
		if (!skipSize && spec != null && spec.Style() != LineStyle.None)
		{
			double converted = UnitConverter.dprg(value);
			border.fcjp(MathUtil.efpo(converted > maxWidth ? maxWidth : converted));
		}

		if (border.Equals(Border.fcjf))
		{
			border.fcjp(true);
		}

		return border;
	}

	internal static Border ToBorder(BorderSpec2 spec)
	{
		// Passes value 0 and skipSize false, so a visible style still gets a size converted from
		// 0.
		return ToBorder(spec, 0.0, false);
	}

	internal double Width()
	{
		return width;
	}

	private void Set(double value)
	{
		width = value;
	}

	internal LineStyle Style()
	{
		return style;
	}

	private void Set(LineStyle value)
	{
		style = value;
	}

	internal ColorValue2 Color()
	{
		return color;
	}

	private void Set(ColorValue2 value)
	{
		color = value;
	}

	private double width;
	private LineStyle style;
	private ColorValue2 color;
}
