/*
 * Holds a texture's raw pixel bytes with an optional palette, secondary data and a channel-swap
 * flag. Normalize turns Rgb and Indexed textures into a new Rgba texture holding four bytes per
 * pixel, each written through ColorInterpolator.ToPixelBytes. Rgba and any other format are
 * returned unchanged as the same instance. The converted texture keeps the secondary data and swap
 * flag but drops the palette.
 */
using System;

internal sealed class EncodedTexture
{
	private readonly byte[] pixels;

	private byte[] secondaryData;

	private bool swapChannels;

	private readonly ColorFormat2 format;

	private readonly int bitsPerIndex;

	private readonly ColorValue[] palette;

	public EncodedTexture(byte[] pixels, byte[] secondaryData, bool swapChannels, ColorFormat2 format, int bitsPerIndex, ColorValue[] palette)
	{
		this.pixels = pixels;
		this.secondaryData = secondaryData;
		this.swapChannels = swapChannels;
		this.format = format;
		// Only Indexed textures have bitsPerIndex validated; other formats accept any value.
		if (format == ColorFormat2.Indexed && bitsPerIndex != 1 && bitsPerIndex != 4 && bitsPerIndex != 8)
		{
			throw new ArgumentException(StringTable.GetString(1247023886));
		}
		this.bitsPerIndex = bitsPerIndex;
		this.palette = palette;
	}

	public byte[] GetPixels()
	{
		return pixels;
	}

	public byte[] GetSecondaryData()
	{
		return secondaryData;
	}

	public void SetSecondaryData(byte[] value)
	{
		secondaryData = value;
	}

	public bool GetSwapChannels()
	{
		return swapChannels;
	}

	public void SetSwapChannels(bool value)
	{
		swapChannels = value;
	}

	internal ColorFormat2 GetFormat()
	{
		return format;
	}

	internal bool IsFormatSupported()
	{
		return GetFormat() switch
		{
			ColorFormat2.Rgb => true, 
			ColorFormat2.Indexed => true, 
			ColorFormat2.Rgba => true, 
			ColorFormat2.Unknown => false, 
			_ => false, 
		};
	}

	internal int GetBitsPerIndex()
	{
		return bitsPerIndex;
	}

	internal EncodedTexture Normalize()
	{
		if (GetFormat() == ColorFormat2.Rgb)
		{
			return ConvertRgbToRgba();
		}
		if (GetFormat() == ColorFormat2.Indexed)
		{
			return ExpandIndexed();
		}
		return this;
	}

	private EncodedTexture ConvertRgbToRgba()
	{
		// Integer division drops trailing bytes that do not form a full pixel: 10 input bytes give
		// 3 pixels and a 12-byte output.
		byte[] array = new byte[pixels.Length / 3 * 4];
		for (int i = 0; i + 2 < pixels.Length; i += 3)
		{
			int num = i / 3 * 4;
			WritePixel(pixels[i], pixels[i + 1], pixels[i + 2], array, num);
		}
		return new EncodedTexture(array, secondaryData, swapChannels, ColorFormat2.Rgba, 8, null);
	}

	private EncodedTexture ExpandIndexed()
	{
		// Each byte packs 8 / bitsPerIndex indices; with 4 bits, 3 input bytes expand to 6 pixels,
		// or 24 output bytes.
		int num = 8 / bitsPerIndex;
		byte[] array = new byte[pixels.Length * num * 4];
		int num2 = 0;
		for (int i = 0; i < pixels.Length; i++)
		{
			for (int j = 0; j < num; j++)
			{
				// A null palette or an out-of-range index writes black instead of throwing.
				if (IsPaletteIndexInRange(i, j))
				{
					ColorValue color = GetPaletteColor(i, j);
					WritePixel((byte)color.GetRed(), (byte)color.GetGreen(), (byte)color.GetBlue(), array, num2);
				}
				else
				{
					WritePixel(0, 0, 0, array, num2);
				}
				// The output offset advances once per unpacked index, including those written as
				// black.
				num2 += 4;
			}
		}
		return new EncodedTexture(array, secondaryData, swapChannels, ColorFormat2.Rgba, 8, null);
	}

	private bool IsPaletteIndexInRange(int byteIndex, int position)
	{
		// GetPaletteColor recomputes the same index, so the two calls must agree on position.
		int num = ColorInterpolator.GetBitIndex(pixels[byteIndex], position, bitsPerIndex);
		return palette != null && num >= 0 && num < palette.Length;
	}

	private ColorValue GetPaletteColor(int byteIndex, int position)
	{
		int num = ColorInterpolator.GetBitIndex(pixels[byteIndex], position, bitsPerIndex);
		return palette[num];
	}

	/// <summary>
	/// Writes the first four bytes from ToPixelBytes at offset.
	/// </summary>
	private static void WritePixel(byte red, byte green, byte blue, byte[] target, int offset)
	{
		byte[] array = ColorInterpolator.ToPixelBytes(red, green, blue);
		target[offset] = array[0];
		target[offset + 1] = array[1];
		target[offset + 2] = array[2];
		target[offset + 3] = array[3];
	}

	public ColorValue[] GetPalette()
	{
		return palette;
	}
}
