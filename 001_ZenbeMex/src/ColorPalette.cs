/// <summary>
/// Maps ColorValue2 colors to HighlightColorCode indices and back through a 17-entry table of
/// packed ints built in the static constructor. ToIndexedColor packs a color with PackColor and
/// picks the table entry with the smallest DateTimeSplitter.dckt distance. FromIndexedColor unpacks
/// the entry for an index. SnapColor swaps certain exact packed values for ColorValue2 constants
/// unless asked to keep the color. EncodeMarker and DecodeMarker store a small signed number in an
/// int and read it back.
/// </summary>
internal static class ColorPalette
{
	static ColorPalette()
	{
		int[] array = new int[17];
		array[0] = -16777216;
		array[1] = 0;
		array[2] = 16711680;
		array[3] = 16776960;
		array[4] = 65280;
		array[5] = 16711935;
		array[6] = 255;
		array[7] = 65535;
		array[8] = 16777215;
		array[9] = 8388608;
		array[10] = 8421376;
		array[11] = 32768;
		array[12] = 8388736;
		array[13] = 128;
		array[14] = 32896;
		array[15] = 8421504;
		array[16] = 12632256;
		ColorPalette.palette = array;
	}

	internal static HighlightColorCode ToIndexedColor(ColorValue2 d)
	{
		return ColorPalette.NearestPaletteIndex(ColorPalette.PackColor(d));
	}

	internal static ColorValue2 FromIndexedColor(HighlightColorCode d)
	{
		return ColorPalette.UnpackColor(ColorPalette.PaletteValue(d));
	}

	internal static ColorValue2 SnapColor(ColorValue2 d, bool e)
	{
		// Normalizes only when e is false.
		if (!e)
		{
			return ColorPalette.NormalizeColor(d);
		}
		return d;
	}

	private static ColorValue2 NormalizeColor(ColorValue2 d)
	{
		int num = d.dick();
		// Six exact values of dick are replaced by ColorValue2 constants. Any other value returns
		// the input unchanged.
		if (num <= -16744320)
		{
			if (num != -16777088)
			{
				if (num != -16744448)
				{
					if (num == -16744320)
					{
						return ColorValue2.dhxk;
					}
				}
				else
				{
					return ColorValue2.dhxn;
				}
			}
			else
			{
				return ColorValue2.dhxj;
			}
		}
		else if (num != -8388608)
		{
			if (num != -8355712)
			{
				if (num == -4144960)
				{
					return ColorValue2.dhzd;
				}
			}
			else
			{
				return ColorValue2.dhxm;
			}
		}
		else
		{
			return ColorValue2.dhxt;
		}
		return d;
	}

	internal static HighlightColorCode NearestPaletteIndex(int d)
	{
		// This packed value equals table entry 0, but it maps to Auto without running the search.
		if (d == -16777216)
		{
			return HighlightColorCode.Auto;
		}
		double num = double.MaxValue;
		HighlightColorCode colorCode = HighlightColorCode.Black;
		// The index becomes the code directly, so the table order must match the
		// HighlightColorCode values.
		for (int i = 0; i < ColorPalette.palette.Length; i++)
		{
			double num2 = DateTimeSplitter.dckt(ColorPalette.palette[i], d);
			// Using <= lets a later entry win a tie, so among equally close entries the highest
			// index is kept.
			if (num2 <= num)
			{
				colorCode = (HighlightColorCode)i;
				num = num2;
			}
		}
		return colorCode;
	}

	internal static int PaletteValue(HighlightColorCode d)
	{
		// Codes past the end of the table fall back to the same value as entry 0.
		if ((int)d < ColorPalette.palette.Length)
		{
			return ColorPalette.palette[(int)d];
		}
		return -16777216;
	}

	internal static int PackColor(ColorValue2 d)
	{
		// The low three bytes are GetRed, GetGreen and GetBlue, and the top byte is the inverse of dicf.
		// UnpackColor reverses this exactly.
		return 0 | d.GetRed() | d.GetGreen() << 8 | d.GetBlue() << 16 | ~d.dicf() << 24;
	}

	internal static uint PackColorUnsigned(ColorValue2 d)
	{
		// Returns 4278190080 when dicj holds. Otherwise returns the three channels with the top
		// byte zero.
		if (d.dicj())
		{
			return 4278190080u;
		}
		return (uint)(d.GetRed() | d.GetGreen() << 8 | d.GetBlue() << 16);
	}

	internal static ColorValue2 UnpackColor(int d)
	{
		int num = d & 255;
		int num2 = d >> 8 & 255;
		int num3 = d >> 16 & 255;
		int num4 = ~(d >> 24) & 255;
		return new ColorValue2(num4, num, num2, num3);
	}

	internal static int DecodeMarker(int d)
	{
		// Accepts only ints whose top byte is 16 and low byte is 244. A low word of 756 gives a
		// positive result, anything else a negative one, with the magnitude taken from bits 16 to
		// 23. For example, EncodeMarker(5) gives (5 | 4096) << 16 | 756, which decodes back to 5.
		if (d >> 24 == 16 && (byte)d == 244)
		{
			if ((ushort)d == 756)
			{
				return d >> 16 & 255;
			}
			return -(d >> 16 & 255);
		}
		return 0;
	}

	internal static int EncodeMarker(int d)
	{
		// Each range keeps the magnitude within one byte. Out-of-range input returns 0, whose top
		// byte is not 16, so DecodeMarker also yields 0 for it.
		if (d >= 0 && d < 256)
		{
			return (d | 4096) << 16 | 756;
		}
		if (d < 0 && d > -256)
		{
			return (-d | 4096) << 16 | 500;
		}
		return 0;
	}

	private static readonly int[] palette;
}
