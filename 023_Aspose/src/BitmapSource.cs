/*
 * Holds a target format, BMP or PNG, with a bit depth, checking the pair together in the
 * constructor and each setter so the stored combination always passes ValidateFormat.
 * CreateImageEncoder turns the pair into BMP or PNG encoder settings with a suitable palette.
 */
using System;

internal sealed class BitmapSource : IImageData
{
	private ImageFormat2 format;

	private int bitsPerPixel;

	public BitmapSource()
		: this(ImageFormat2.Png)
	{
	}

	public BitmapSource(ImageFormat2 format, int bitDepth = 32)
	{
		BitmapSource.ValidateFormat(format, bitDepth);
		this.format = format;
		this.bitsPerPixel = bitDepth;
	}

	public ImageFormat2 GetFormat()
	{
		return format;
	}

	public void SetFormat(ImageFormat2 format)
	{
		// The new format is checked against the current depth, e.g. a 1-bit BMP must first be set
		// to 8 bits before switching to PNG.
		BitmapSource.ValidateFormat(format, GetBitsPerPixel());
		this.format = format;
	}

	public int GetBitsPerPixel()
	{
		return this.bitsPerPixel;
	}

	public void SetBitsPerPixel(int bitDepth)
	{
		BitmapSource.ValidateFormat(this.GetFormat(), bitDepth);
		this.bitsPerPixel = bitDepth;
	}

	internal ColorType GetColorType()
	{
		// Depths map one-to-one onto PNG color types; the BMP-only depths 1 and 4 throw here.
		return GetBitsPerPixel() switch
		{
			8 => ColorType.IndexedColor, 
			16 => ColorType.GrayscaleWithAlpha, 
			24 => ColorType.Truecolor, 
			32 => ColorType.TruecolorWithAlpha, 
			_ => throw new ArgumentException(ResourceCache.Lookup(596814841)), 
		};
	}

	internal IImageData CreateImageEncoder(ImageBase context)
	{
		ColorTable pixelMap = base.GetColorTable();
		int bitDepth = GetBitsPerPixel();
		// 2^depth entries, e.g. 4 gives 16 and 8 gives 256; depth 32 uses int.MaxValue because 1
		// << 32 would wrap to 1.
		int paletteSize = ((bitDepth <= 31) ? (1 << bitDepth) : int.MaxValue);
		IImageData result;
		if (pixelMap != null)
		{
			// BMP palettes are padded to the full 2^depth size with zero entries, e.g. 10 colors
			// at 4 bits become 16.
			if (this.GetFormat() == ImageFormat2.Bmp && pixelMap.GetCount() < paletteSize)
			{
				int[] pixels = ((IImageData)this).GetColorTable().GetEntries();
				Array.Resize(ref pixels, paletteSize);
				pixelMap = new ArrayColorTable(pixels);
			}
		}
		else if (bitDepth > 1 && bitDepth <= 8)
		{
			// No palette was set: depths 2 to 8 build one of paletteSize entries from the image,
			// depth 1 uses a monochrome palette, and 16 to 32 bits keep none.
			pixelMap = BufferFactory.CreatePalette(context as ColorSpace3, paletteSize);
		}
		else if (bitDepth == 1)
		{
			pixelMap = BufferFactory.CreateMonochromePalette();
		}
		if (this.GetFormat() == ImageFormat2.Bmp)
		{
			BmpImageData bmp = new BmpImageData();
			bmp.SetBitsPerPixel(bitDepth);
			bmp.SetCompression(CompressionFormat.Rgb);
			bmp.SetHeader(new BitmapInfoHeader());
			bmp.SetColorTable(pixelMap);
			result = bmp;
		}
		else
		{
			SupportedInput png = new SupportedInput();
			png.SetColorType(GetColorType());
			png.SetColorTable(pixelMap);
			result = png;
		}
		return result;
	}

	internal static void ValidateFormat(ImageFormat2 format, int bitDepth)
	{
		switch (format)
		{
		case ImageFormat2.Bmp:
			if (!Array.Exists(new int[5] { 1, 4, 8, 24, 32 }, (int depth) => depth == bitDepth))
			{
				throw new ArgumentException(ResourceCache.Lookup(596814670) + bitDepth, ResourceCache.Lookup(596814567));
			}
			break;
		case ImageFormat2.Png:
			if (!Array.Exists(new int[4] { 8, 16, 24, 32 }, (int depth) => depth == bitDepth))
			{
				throw new ArgumentException(ResourceCache.Lookup(596814627) + bitDepth, ResourceCache.Lookup(596814683));
			}
			break;
		default:
			throw new ArgumentException(ResourceCache.Lookup(596814570) + format, ResourceCache.Lookup(596814349));
		}
	}
}
