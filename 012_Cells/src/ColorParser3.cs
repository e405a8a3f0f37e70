/*
 * Converts between Color values and packed ints whose top byte picks how the rest is read: 0 goes
 * through ColorDefaults.pwg, 1 and 128 index a fixed table, and 2 holds RGB.
 */
using System.Drawing;

internal sealed class ColorParser3
{
	public static Color FromPackedColor(int packed)
	{
		int kind = (packed >> 24) & 0xFF;
		// The table index uses only the low 16 bits, and unrecognised kinds return Color.Empty.
		int index = packed & 0xFFFF;
		switch (kind)
		{
		default:
			if (kind != 128)
			{
				return Color.Empty;
			}
			break;
		case 0:
			return Color.FromArgb(ColorDefaults.pwg(packed));
		case 1:
			break;
		case 2:
			return Color.FromArgb(255, Color.FromArgb(packed & 0xFFFFFF));
		}
		return NamedColor(index);
	}

	internal static Color NamedColor(int index)
	{
		// Indices 0 to 24 map to fixed colors, and any other index gives Color.Empty.
		return index switch
		{
			0 => Color.FromArgb(-3618616), 
			1 => Color.Black, 
			2 => Color.FromArgb(-6703919), 
			3 => Color.FromArgb(-4207141), 
			4 => Color.FromArgb(-986896), 
			5 => Color.White, 
			6 => Color.FromArgb(-10197916), 
			7 => Color.Black, 
			8 => Color.Black, 
			9 => Color.Black, 
			10 => Color.FromArgb(-4934476), 
			11 => Color.FromArgb(-722948), 
			12 => Color.FromArgb(-5526613), 
			13 => Color.FromArgb(-13395457), 
			14 => Color.White, 
			15 => Color.FromArgb(-986896), 
			16 => Color.FromArgb(-6250336), 
			17 => Color.FromArgb(-9605779), 
			18 => Color.Black, 
			19 => Color.FromArgb(-12366252), 
			20 => Color.White, 
			21 => Color.FromArgb(-9868951), 
			22 => Color.FromArgb(-1842205), 
			23 => Color.Black, 
			24 => Color.FromArgb(-31), 
			_ => Color.Empty, 
		};
	}

	public static int ToPackedColor(Color color, Workbook workbook)
	{
		// Produces a kind-2 value and drops alpha: opaque red 0xFFFF0000 becomes 0x02FF0000, which
		// FromPackedColor reads back as opaque red.
		return color.ToArgb() & 0xFFFFFF | 0x2000000;
	}

	internal static Color ParseHtmlColor(string html)
	{
		return ColorTranslator.FromHtml(html);
	}
}
