/*
 * Holds the label text style of a value axis. Font and colour come from the chart's theme or
 * defaults until they are set explicitly, and size-based helpers give a baseline offset and a
 * scaled height.
 */
using System;
using System.Diagnostics;
using System.Drawing;

internal sealed class TextStyle3 : TextStyleBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[TrackedAttribute]
	private ValueAxis axis;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool useAutoColor;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private float extraOffset;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool disposed;

	internal TextStyle3(ValueAxis valueAxis)
	{
		axis = valueAxis;
		// While useAutoColor is true, GetColor ignores the stored colour, though the constructor
		// still stores the default named colour.
		useAutoColor = true;
		color = valueAxis.GetChartArea().GetChart().GetColorResolver().ResolveNamedColor(StringPool.Lookup(-187720669));
		sizePercent = 100;
		indent = 0;
	}

	internal ValueAxis GetHost()
	{
		return axis;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override AxisSettings GetHostBase()
	{
		return axis;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override Font GetFont()
	{
		// The font is created lazily on the first call. Without a style theme, the cloned theme
		// font is disposed and replaced by one built from the default font settings.
		if (font == null)
		{
			font = ExportHelper.CloneFontWithName(GetHost().GetChartArea().GetTextFont());
			if (!GetHost().GetChartArea().HasStyleTheme())
			{
				font.Dispose();
				SetFont(axis.GetChartArea().GetDefaultFontSettings().CreateFont());
			}
		}
		return font;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetFont(Font value)
	{
		font = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override Color GetColor()
	{
		if (useAutoColor)
		{
			if (axis.GetChartArea().HasStyleTheme())
			{
				ChartArea chartArea = axis.GetChartArea();
				StyleReference style;
				// Axis kinds 0 and UpperRight_0 use the primary axis style, Right_1 and
				// LowerRight_3 use the secondary style, and every other kind uses the remaining
				// style.
				if (axis.GetAxisKind() == 0 || axis.GetAxisKind() == AxisKind.UpperRight_0)
				{
					style = chartArea.GetStyleSheet().GetChartStyleSet().GetPrimaryAxisStyle().GetFontStyleReference();
				}
				else if (axis.GetAxisKind() == AxisKind.Right_1 || axis.GetAxisKind() == AxisKind.LowerRight_3)
				{
					style = chartArea.GetStyleSheet().GetChartStyleSet().GetSecondaryAxisStyle().GetFontStyleReference();
				}
				else
				{
					style = chartArea.GetStyleSheet().GetChartStyleSet().GetOtherAxisStyle().GetFontStyleReference();
				}
				Color styleColor = ErrorBarRenderer.ResolveColorFromStyle(chartArea, style);
				// An empty style colour falls through to the named-colour fallback, which is
				// chosen by whether the style number is above 40.
				if (!styleColor.IsEmpty)
				{
					return styleColor;
				}
			}
			if (axis.GetChartArea().GetStyleNumber() > 40)
			{
				return axis.GetChartArea().GetChart().GetColorResolver().ResolveNamedColor(StringPool.Lookup(-187701076));
			}
			return axis.GetChartArea().GetChart().GetColorResolver().ResolveNamedColor(StringPool.Lookup(-187720669));
		}
		return color;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetColor(Color value)
	{
		// Setting a colour turns automatic colour off, and no method here turns it back on.
		useAutoColor = false;
		color = value;
	}

	internal float GetBaselineOffset()
	{
		return GetSizeLevel() + extraOffset;
	}

	internal float GetSizeLevel()
	{
		// Sizes up to 7 map to steps from -3 to 2. Above 7 the result is size/3 plus the whole
		// tens, so 12 gives 4+1=5 and 30 gives 10+3=13.
		float size = GetFont().Size;
		if (size <= 1f)
		{
			return -3f;
		}
		if (size <= 2f)
		{
			return -2f;
		}
		if (size <= 3f)
		{
			return -1f;
		}
		if (size <= 5f)
		{
			return 0f;
		}
		if (size <= 6f)
		{
			return 1f;
		}
		if (size <= 7f)
		{
			return 2f;
		}
		return size / 3f + (int)(size / 10f);
	}

	internal float GetScaledHeight()
	{
		// With a quarter height of 5 and a size percent of 150, this gives 7.5.
		return GetQuarterHeight() * (float)GetSizePercent() / 100f;
	}

	internal void SetExtraOffset(float offset)
	{
		extraOffset = offset;
	}

	private float GetQuarterHeight()
	{
		// This reads the font field directly, so GetFont or SetFont must have run first. The
		// result is a quarter of the line height with a floor of 3, so height 20 gives 5 and
		// height 8 gives 3.
		float num = font.GetHeight() / 4f;
		if (num < 3f)
		{
			num = 3f;
		}
		return num;
	}

	public override void Dispose()
	{
		DisposeResources(disposing: true);
		GC.SuppressFinalize(this);
	}

	protected void DisposeResources(bool disposing)
	{
		// The disposed flag turns repeat calls into no-ops, and the font is disposed only when
		// disposing is true.
		if (!disposed)
		{
			if (disposing && font != null)
			{
				font.Dispose();
			}
			disposed = true;
		}
	}
}
