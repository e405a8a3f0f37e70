/*
 * Converts colors between packed 32-bit ARGB integers, 16-bit RGB565 values and Color structs, and
 * measures squared ARGB distance. RGB565 channels widen by bit replication and narrow through
 * rounded scaling in ScaleChannel.
 */
using Aspose.PSD;

internal static class ColorConverter4
{
	public static Color ArgbToColor(int argb)
	{
		byte alpha = (byte)((uint)argb >> 24);
		byte r = (byte)(argb >> 16);
		byte g = (byte)(argb >> 8);
		byte b = (byte)argb;
		return Color.FromArgb(alpha, r, g, b);
	}

	public static int ColorToArgb(Color color)
	{
		// An alpha of 128 or more sets the sign bit, so opaque colors return negative ints.
		return (color.A << 24) | (color.R << 16) | (color.G << 8) | color.B;
	}

	public static Color Rgb565ToColor(ushort rgb565)
	{
		int component = (rgb565 & 0xF800) >> 11;
		// Copying the top bits into the low bits maps 31 to 248|7 = 255 and 0 to 0.
		byte r = (byte)((component << 3) | (component >> 2));
		component = (rgb565 & 0x7E0) >> 5;
		byte g = (byte)((component << 2) | (component >> 4));
		component = rgb565 & 0x1F;
		byte b = (byte)((component << 3) | (component >> 2));
		return Color.FromArgb(r, g, b);
	}

	public static ushort ColorToRgb565(Color color)
	{
		int red = ScaleChannel(color.R, 31) << 11;
		int green = ScaleChannel(color.G, 63) << 5;
		int blue = ScaleChannel(color.B, 31);
		return (ushort)(red + green + blue);
	}

	public static int ColorDistanceSquared(Color first, Color second)
	{
		int deltaA = first.A - second.A;
		int deltaR = first.R - second.R;
		int deltaG = first.G - second.G;
		int deltaB = first.B - second.B;
		// The result peaks at 4 × 255² = 260100, which fits an int.
		return deltaA * deltaA + deltaR * deltaR + deltaG * deltaG + deltaB * deltaB;
	}

	private static int ScaleChannel(byte value, int maximum)
	{
		// This rounds value×maximum/255 without dividing: 255×31+128 = 8033, then (8033+31)>>8 =
		// 31.
		int scaled = value * maximum + 128;
		return (scaled + (scaled >> 8)) >> 8;
	}
}
