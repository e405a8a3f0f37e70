/*
 * Converts between ColorValue and System.Drawing.Color, mapping an empty value to Color.Empty and
 * Auto to the system window color.
 */
using System.Drawing;

internal static class ColorConverter
{
	internal static Color ToColor(ColorValue value)
	{
		if (value.IsEmpty())
		{
			return Color.Empty;
		}
		if (value == ColorValue.Auto)
		{
			return SystemColors.Window;
		}
		return Color.FromArgb(value.ToArgb());
	}

	internal static ColorValue FromColor(Color color)
	{
		return new ColorValue(color.ToArgb());
	}

	internal static ColorValue ParseNamedColor(string name)
	{
		Color empty = Color.Empty;
		// Any name other than window or windowtext keeps Color.Empty, and its ARGB value becomes
		// the result.
		switch (name.ToLowerInvariant())
		{
		case "window":
			empty = SystemColors.Window;
			break;
		case "windowtext":
			empty = SystemColors.WindowText;
			break;
		}
		return new ColorValue(empty.ToArgb());
	}
}
