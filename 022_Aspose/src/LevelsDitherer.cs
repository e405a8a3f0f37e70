/*
 * Posterizes packed pixels to a fixed number of levels per channel. The constructor keeps the
 * caller's array and a level count of 2 to 255. SetRegion builds an evenly spaced palette, spreads
 * it into a 256-entry lookup, and remaps red, green and blue through it while forcing alpha to
 * 255.
 */
using System;

internal sealed class LevelsDitherer : IRegionSetter
{
	private int[] pixels;

	private int levels;

	internal LevelsDitherer(int[] a_data, int a_channels)
	{
		if (a_data == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109605573), StringTable.DecodeString(2109605616));
		}
		pixels = a_data;
		if (a_channels < 2 || a_channels > 255)
		{
			throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109605407));
		}
		levels = a_channels;
	}

	public void SetRegion(Aspose.PSD.Rectangle a_rect)
	{
		byte[] a_palette = CreatePalette(levels);
		byte[] a_palette2 = ExpandPalette(a_palette);
		// Pixels are addressed from index 0 with the rectangle's width as the stride; only its
		// width and height enter the indexing.
		for (int i = 0; i < a_rect.Height; i++)
		{
			for (int j = 0; j < a_rect.Width; j++)
			{
				ColorConverter2.UnpackRgb(pixels[i * a_rect.Width + j], out var rByte, out var gByte, out var bByte);
				byte rByte2 = a_palette2[rByte];
				byte gByte2 = a_palette2[gByte];
				byte bByte2 = a_palette2[bByte];
				pixels[i * a_rect.Width + j] = ColorConverter2.PackArgb(rByte2, gByte2, bByte2, byte.MaxValue);
			}
		}
	}

	private static byte[] CreatePalette(int a_palette_colors)
	{
		byte[] array = new byte[a_palette_colors];
		array[0] = 0;
		if (a_palette_colors > 2)
		{
			// For 4 levels the step is 256/3 = 85, which gives 0, 85, 170 and 255.
			byte a_color = (byte)(256 / (a_palette_colors - 1));
			for (int i = 1; i <= a_palette_colors - 2; i++)
			{
				array[i] = (byte)(a_color * i);
			}
			array[a_palette_colors - 1] = byte.MaxValue;
		}
		else
		{
			array[1] = byte.MaxValue;
		}
		return array;
	}

	private static byte[] ExpandPalette(byte[] a_pal_in)
	{
		byte[] array = new byte[256];
		// With 4 entries each one covers 256/4 = 64 inputs: 0-63 map to 0, 64-127 map to 85, and
		// so on.
		int num = 256 / a_pal_in.Length;
		int num2 = 0;
		for (int i = 0; i < array.Length; i++)
		{
			if (i == num * (num2 + 1) && num2 < a_pal_in.Length - 1)
			{
				num2++;
			}
			array[i] = a_pal_in[num2];
		}
		return array;
	}
}
