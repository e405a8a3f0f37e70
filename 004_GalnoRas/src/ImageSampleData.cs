/*
 * Wraps raw image samples with their mask, alpha flag, colour space, bit depth and palette, and
 * turns RGB or indexed samples into 8-bit CMYK. ConvertToRgb picks the path from the colour space.
 * Both paths pass each pixel's red, green and blue through ColorMath.RgbToCmyk and build a new
 * instance that keeps the mask and alpha flag but has no palette. Any other colour space returns
 * the same instance.
 */
using System;

internal sealed class ImageSampleData
{
	private readonly byte[] _data;
	private byte[] _mask;
	private bool _hasAlpha;
	private readonly ColorSpaceKind _colorSpace;
	private readonly int _bitsPerComponent;
	private readonly ArgbColor3[] _palette;

	public ImageSampleData(byte[] data, byte[] mask, bool hasAlpha, ColorSpaceKind colorSpace, int bitsPerComponent, ArgbColor3[] palette)
	{
		_data = data;
		_mask = mask;
		_hasAlpha = hasAlpha;
		_colorSpace = colorSpace;
		// Indexed data may only use 1, 4 or 8 bits per index, which keeps 8 / bitsPerComponent a
		// whole number when unpacking.
		if (colorSpace == ColorSpaceKind.Indexed && bitsPerComponent != 1 && bitsPerComponent != 4 && bitsPerComponent != 8)
		{
			throw new ArgumentException("Wrong bitsPerComponent value with indexed color model");
		}
		_bitsPerComponent = bitsPerComponent;
		_palette = palette;
	}

	public byte[] GetData()
	{
		return _data;
	}

	public byte[] GetMask()
	{
		return _mask;
	}

	public void SetMask(byte[] mask)
	{
		_mask = mask;
	}

	public bool HasAlpha()
	{
		return _hasAlpha;
	}

	public void SetHasAlpha(bool hasAlpha)
	{
		_hasAlpha = hasAlpha;
	}

	internal ColorSpaceKind GetColorSpace()
	{
		return _colorSpace;
	}

	internal bool IsSupportedColorSpace()
	{
		switch (GetColorSpace())
		{
			case ColorSpaceKind.Rgb:
			case ColorSpaceKind.Indexed:
			case ColorSpaceKind.Cmyk:
				return true;
			default:
				return false;
		}
	}

	internal int GetBitsPerComponent()
	{
		return _bitsPerComponent;
	}

	internal ImageSampleData ConvertToRgb()
	{
		if (GetColorSpace() == ColorSpaceKind.Rgb)
		{
			return ConvertFromRgb();
		}
		if (GetColorSpace() == ColorSpaceKind.Indexed)
		{
			return ConvertFromIndexed();
		}
		return this;
	}

	private ImageSampleData ConvertFromRgb()
	{
		// Three input bytes per pixel become four. For example, 6 RGB bytes (two pixels) give an
		// 8-byte CMYK buffer.
		byte[] result = new byte[_data.Length / 3 * 4];
		for (int i = 0; i < _data.Length; i += 3)
		{
			int offset = i / 3 * 4;
			WriteConvertedPixel(_data[i], _data[i + 1], _data[i + 2], result, offset);
		}
		return new ImageSampleData(result, _mask, _hasAlpha, ColorSpaceKind.Cmyk, 8, null);
	}

	private ImageSampleData ConvertFromIndexed()
	{
		// Each byte carries 8 / bits indices, and each index expands to four bytes. With 4-bit
		// indices, 3 data bytes give 6 pixels and a 24-byte result.
		int pixelsPerByte = 8 / _bitsPerComponent;
		byte[] result = new byte[_data.Length * pixelsPerByte * 4];
		int offset = 0;
		for (int byteIndex = 0; byteIndex < _data.Length; byteIndex++)
		{
			for (int pixelIndex = 0; pixelIndex < pixelsPerByte; pixelIndex++)
			{
				ArgbColor3 color = GetPaletteColor(byteIndex, pixelIndex);
				WriteConvertedPixel((byte)color.Red2(), (byte)color.Green2(), (byte)color.Blue2(), result, offset);
				offset += 4;
			}
		}
		return new ImageSampleData(result, _mask, _hasAlpha, ColorSpaceKind.Cmyk, 8, null);
	}

	private ArgbColor3 GetPaletteColor(int byteIndex, int pixelIndex)
	{
		int paletteIndex = ColorMath.ExtractBits(_data[byteIndex], pixelIndex, _bitsPerComponent);
		return _palette[paletteIndex];
	}

	private static void WriteConvertedPixel(byte red, byte green, byte blue, byte[] target, int offset)
	{
		byte[] converted = ColorMath.RgbToCmyk(red, green, blue);
		target[offset] = converted[0];
		target[offset + 1] = converted[1];
		target[offset + 2] = converted[2];
		target[offset + 3] = converted[3];
	}

	public ArgbColor3[] GetColorPalette()
	{
		return _palette;
	}
}
