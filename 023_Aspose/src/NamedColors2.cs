/*
 * Converts between Color and KnownColor through the color's name.
 */
using System;
using System.Drawing;

internal static class NamedColors2
{
	public static Color FromKnown(KnownColor color)
	{
		return Color.FromName(color.ToString());
	}

	public static bool IsKnownNamed(Color color)
	{
		KnownColor result;
		// Accepts only names that parse to a value at or below WindowText or above YellowGreen.
		return color.IsNamedColor && Enum.TryParse<KnownColor>(color.Name, out result) && (result <= KnownColor.WindowText || result > KnownColor.YellowGreen);
	}

	public static KnownColor ToKnownColor(Color color)
	{
		KnownColor result;
		// An unnamed color, or a name that is not in the enum, gives the default value 0.
		if (!color.IsNamedColor || !Enum.TryParse<KnownColor>(color.Name, out result))
		{
			return default(KnownColor);
		}
		return result;
	}
}
