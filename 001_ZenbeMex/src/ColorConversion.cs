/*
 * Converts colors between ColorValue2 and System.Drawing.Color, turning auto into Color.Empty and
 * white into the system window color, and maps two looked-up names to system colors.
 */
using System.Drawing;

internal static class ColorConversion
{
	internal static Color ToSystemColor(ColorValue2 color)
	{
		if (color.IsAuto())
		{
			return Color.Empty;
		}

		if (color == ColorValue2.White)
		{
			return SystemColors.Window;
		}

		return Color.FromArgb(color.ToArgb());
	}

	internal static ColorValue2 FromSystemColor(Color color)
	{
		return new ColorValue2(color.ToArgb());
	}

	internal static ColorValue2 FromColorName(string colorName)
	{
		Color c = Color.Empty;
		// Lowercasing ignores the input's case, and any unmatched name leaves c as Color.Empty.
		string name = colorName.ToLowerInvariant();
		if (name == StringTable2.Lookup(-2076901369))
		{
			c = SystemColors.Window;
		}
		else if (name == StringTable2.Lookup(-2076901326))
		{
			c = SystemColors.WindowText;
		}
		return new ColorValue2(c.ToArgb());
	}
}
