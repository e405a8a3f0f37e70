using System.Drawing;

internal static class ColorConversion
{
	internal static Color ToSystemColor(ColorValue2 d)
	{
		if (d.IsAuto())
		{
			return Color.Empty;
		}

		if (d == ColorValue2.White)
		{
			return SystemColors.Window;
		}

		return Color.FromArgb(d.ToArgb());
	}

	internal static ColorValue2 FromSystemColor(Color d)
	{
		return new ColorValue2(d.ToArgb());
	}

	internal static ColorValue2 FromColorName(string d)
	{
		// Names matching neither lookup keep Color.Empty, so the result carries ARGB zero.
		Color c = Color.Empty;
		// Lowercasing makes the name match case-insensitive.
		string name = d.ToLowerInvariant();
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
