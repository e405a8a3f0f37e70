/*
 * Holds an image buffer, a palette and a bit depth; the depth defaults to 1 and accepts only 1, 4
 * or 8, with any other value throwing NotSupportedException.
 */
using System;

internal sealed class ImageHeader
{
	private ImageBuffer2 data;

	private ColorPalette3 palette;

	private int bitsPerPixel = 1;

	public ImageBuffer2 Data()
	{
		return data;
	}

	public void Data(ImageBuffer2 data)
	{
		this.data = data;
	}

	public int BitsPerPixel()
	{
		return bitsPerPixel;
	}

	public void BitsPerPixel(int bits)
	{
		switch (bits)
		{
		case 1:
		case 4:
		case 8:
			bitsPerPixel = bits;
			break;
		default:
			throw new NotSupportedException();
		}
	}

	public ColorPalette3 Palette()
	{
		return palette;
	}

	public void Palette(ColorPalette3 palette)
	{
		this.palette = palette;
	}
}
