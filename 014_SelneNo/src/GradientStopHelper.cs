/*
 * Turns colour styles into gradient stops and writes each stop as a formatted line with a hex
 * colour, a rounded percentage and an opacity.
 */
using System;
using System.Collections.Generic;
using System.Text;

[Opaque]
internal static partial class GradientStopHelper
{
	[Opaque]
	public static ColorStop[] BuildStops(List<ColorStyle> A_0, bool A_1)
	{
		// Mutates the caller's list so the stops span 0 to 1. For example, stops at 0.2 and 0.8
		// gain copies at 0 and 1, giving four, and an empty list yields an empty array.
		if (A_0.Count > 0)
		{
			ColorStyle first = A_0[0];
			if (first.Thickness != 0f)
			{
				A_0.Insert(0, new ColorStyle(first) { Thickness = 0f });
			}
			ColorStyle last = A_0[A_0.Count - 1];
			if (last.Thickness != 1f)
			{
				A_0.Add(new ColorStyle(last) { Thickness = 1f });
			}
		}
		ColorStop[] stops = new ColorStop[A_0.Count];
		for (int i = 0; i < A_0.Count; i++)
		{
			ColorStyle style = A_0[i];
			stops[i] = new ColorStop(style.Tint.ToArgb(), style.Thickness);
		}
		if (!A_1)
		{
			return stops;
		}
		return ProcessStops(stops);
	}

	[Opaque]
	public static void AppendStops(StringBuilder A_0, ColorStop[] A_1, int A_2)
	{
		string format = Indent(A_2) + StringTable.GetString(1522570811);
		foreach (ColorStop stop in A_1)
		{
			// Rounds away from zero, so position 0.125 becomes 13 percent. Opacity is alpha over
			// 255, while ToHexColor drops alpha.
			int percent = (int)Math.Round((double)(stop.GetPosition() * 100f), MidpointRounding.AwayFromZero);
			float opacity = stop.GetColor().GetAlpha() / 255f;
			A_0.AppendFormat(format, percent, ToHexColor(stop.GetColor()), opacity);
		}
	}

	[Opaque]
	public static string ToHexColor(ArgbColor A_0)
	{
		return new StringBuilder(7).Append('#').Append(HexEncoder.ToHex(A_0.GetRed())).Append(HexEncoder.ToHex(A_0.GetGreen())).Append(HexEncoder.ToHex(A_0.GetBlue())).ToString();
	}

	private static string Indent(int a)
	{
		if (a <= 0)
		{
			return string.Empty;
		}
		return new string('\t', a);
	}
}
