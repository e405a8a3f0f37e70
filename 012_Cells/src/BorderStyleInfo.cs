/*
 * Decides which of two cell borders wins when both could be drawn, ranking border styles by a
 * fixed weight table and breaking ties on color. A style with a higher rank wins outright, and
 * equal ranks fall back to comparing a perceived-brightness value of the two colors.
 */
using System;
using System.Collections;
using System.Drawing;

internal class BorderStyleInfo
{
	/// <summary>
	/// Weights run from 0 for None to 13 for Double. A style missing from the table makes every
	/// comparison false.
	/// </summary>
	private static readonly Hashtable styleRanks;

	private BorderStyle2 style;

	private Color color;

	static BorderStyleInfo()
	{
		styleRanks = new Hashtable();
		styleRanks.Add(BorderStyle2.None, 0);
		styleRanks.Add(BorderStyle2.Hair, 1);
		styleRanks.Add(BorderStyle2.DashDotDot, 2);
		styleRanks.Add(BorderStyle2.DashDot, 3);
		styleRanks.Add(BorderStyle2.Dotted, 4);
		styleRanks.Add(BorderStyle2.Dashed, 5);
		styleRanks.Add(BorderStyle2.Thin, 6);
		styleRanks.Add(BorderStyle2.MediumDashDotDot, 7);
		styleRanks.Add(BorderStyle2.SlantedDashDot, 8);
		styleRanks.Add(BorderStyle2.MediumDashDot, 9);
		styleRanks.Add(BorderStyle2.MediumDashed, 10);
		styleRanks.Add(BorderStyle2.Medium, 11);
		styleRanks.Add(BorderStyle2.Thick, 12);
		styleRanks.Add(BorderStyle2.Double, 13);
	}

	internal BorderStyleInfo(BorderStyle2 borderStyle, Color borderColor)
	{
		style = borderStyle;
		color = borderColor;
	}

	internal BorderStyle2 GetStyle()
	{
		return style;
	}

	internal Color GetColor()
	{
		return color;
	}

	internal bool CompareWith(BorderStyleInfo other)
	{
		return CompareBorders(other, this);
	}

	/// <summary>
	/// Returns true when second outranks first and false when first outranks second. On a tie it
	/// returns true only if first's color is brighter. For example, first Thin (6) against second
	/// Medium (11) gives true.
	/// </summary>
	internal static bool CompareBorders(BorderStyleInfo first, BorderStyleInfo second)
	{
		object obj = styleRanks[second.GetStyle()];
		object obj2 = styleRanks[first.GetStyle()];
		if (obj == null || obj2 == null)
		{
			return false;
		}
		if ((int)obj < (int)obj2)
		{
			return false;
		}
		if ((int)obj != (int)obj2)
		{
			return true;
		}
		return IsBrighter(first.GetColor(), second.GetColor());
	}

	private static bool IsBrighter(Color first, Color second)
	{
		if (first.R == second.R && first.G == second.G && first.B == second.B)
		{
			return false;
		}
		return GetLuminance(first) > GetLuminance(second);
	}

	private static double GetLuminance(Color value)
	{
		// Weighted root-mean-square of the channels: white gives 255 and pure red about 139.4.
		return Math.Sqrt(value.R * value.R * 0.299 + value.G * value.G * 0.587 + value.B * value.B * 0.114);
	}
}
