/*
 * Converts colors to and from strings and packed integers. ParseColor tries six- or three-digit
 * hex after '#' first, then one resource string that maps to LightGray, then the standard Color
 * type converter. ToHexString works the other way: named colors come back as their names and other
 * colors are built from their red, green and blue values. The packed forms keep red in the lowest
 * byte, green in the next byte and blue in the third byte, and drop alpha.
 */
using ZenviNor;
using System;
using System.ComponentModel;

internal sealed class ColorConversion3
{
	public static Color ParseColor(string value)
	{
		Color result = Color.Empty;
		// A null or empty string skips all parsing and returns Color.Empty.
		if (value != null && value.Length != 0)
		{
			// Only a string of exactly 7 or 4 characters gets the hex path, so "#12345" falls
			// through to the type converter.
			if (value[0] == '#' && (value.Length == 7 || value.Length == 4))
			{
				int red;
				int green;
				int blue;
				if (value.Length == 7)
				{
					// Convert.ToInt32 with base 16 throws FormatException if the substring holds
					// anything other than hex digits.
					red = Convert.ToInt32(value.Substring(1, 2), 16);
					green = Convert.ToInt32(value.Substring(3, 2), 16);
					blue = Convert.ToInt32(value.Substring(5, 2), 16);
				}
				else
				{
					string redDigit = char.ToString(value[1]);
					string greenDigit = char.ToString(value[2]);
					string blueDigit = char.ToString(value[3]);
					// Each short digit is doubled, so "#a3f" becomes aa, 33, ff, which is 170, 51
					// and 255.
					red = Convert.ToInt32(redDigit + redDigit, 16);
					green = Convert.ToInt32(greenDigit + greenDigit, 16);
					blue = Convert.ToInt32(blueDigit + blueDigit, 16);
				}
				// The three-argument FromArgb gives a fully opaque color.
				result = Color.FromArgb(red, green, blue);
			}
			// This runs only when the hex path produced no color, and the match ignores case.
			if (result.IsEmpty && string.Equals(value, ResourceStrings2.GetString(-923323619), StringComparison.OrdinalIgnoreCase))
			{
				result = Color.LightGray;
			}
			if (result.IsEmpty)
			{
				result = (Color)TypeDescriptor.GetConverter(typeof(Color)).ConvertFromString(value);
			}
		}
		return result;
	}

	public static Color FromPackedBgr(int value)
	{
		// Only the low 24 bits are read, so 0x00336699 gives red 0x99, green 0x66 and blue 0x33.
		return Color.FromArgb(value & 0xFF, (value >> 8) & 0xFF, (value >> 16) & 0xFF);
	}

	public static Color FromPackedInt(int value)
	{
		return FromPackedBgr(value);
	}

	public static string ToHexString(Color color)
	{
		string result = string.Empty;
		if (!color.IsEmpty)
		{
			if (color.IsNamedColor)
			{
				// LightGray is written as the same resource string that ParseColor maps back to
				// LightGray, so that color round-trips.
				if (color == Color.LightGray)
				{
					return ResourceStrings2.GetString(-923323619);
				}
				return color.Name;
			}
			int argb = color.ToArgb();
			int red = (argb >> 16) & 0xFF;
			int green = (argb >> 8) & 0xFF;
			int blue = argb & 0xFF;
			result = ResourceStrings2.GetString(-923331296) + red.ToString(ResourceStrings2.GetString(-923323155)) + green.ToString(ResourceStrings2.GetString(-923323155)) + blue.ToString(ResourceStrings2.GetString(-923323155));
		}
		return result;
	}

	public static int ToPackedInt(Color color)
	{
		return ToPackedBgr(color);
	}

	public static int ToPackedBgr(Color color)
	{
		int argb = color.ToArgb();
		int red = (argb >> 16) & 0xFF;
		int green = (argb >> 8) & 0xFF;
		int blue = argb & 0xFF;
		// Alpha is dropped, which makes this the inverse of FromPackedBgr for opaque colors.
		return red | (green << 8) | (blue << 16);
	}
}
