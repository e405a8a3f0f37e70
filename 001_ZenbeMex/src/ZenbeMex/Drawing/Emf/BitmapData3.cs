/*
 * Converts raw pixel bytes, set through SetPixelData, into PNG bytes, using layout values from a
 * LayoutMetrics2 and colours from a SlotBank palette. Decode picks the path: a metrics.Row() of 16
 * goes to a high-colour decoder keyed on metrics.Length() (5 for packed two-byte pixels, 8 for
 * separate colour planes), and any other Row() goes to a palette-indexed decoder. Each path fills
 * a Bitmap2 sized from metrics.Bounds(), commits the buffer and saves it as PNG. With no pixel
 * data, or an unsupported high-colour layout, the result is ImageCodecHelper.LoadProfileBytes()
 * instead.
 */
namespace ZenbeMex.Drawing.Emf;

internal sealed class BitmapData3
{
	/// <summary>
	/// Stays null until SetPixelData is called, and Decode checks it before any decoding.
	/// </summary>
	private byte[] pixelData;

	private readonly LayoutMetrics2 metrics;

	private readonly SlotBank palette;

	internal BitmapData3(LayoutMetrics2 metrics, SlotBank palette)
	{
		this.metrics = metrics;
		this.palette = palette;
	}

	internal byte[] Decode(PictBuilder builder)
	{
		if (pixelData == null)
		{
			return ImageCodecHelper.LoadProfileBytes();
		}
		if (metrics.Row() != 16)
		{
			return DecodeIndexed();
		}
		return this.DecodeHighColor(builder);
	}

	private byte[] DecodeHighColor(PictBuilder builder)
	{
		if (metrics.Length() == 5)
		{
			return this.DecodeRgb555();
		}
		if (metrics.Length() == 8)
		{
			return this.DecodePlanar();
		}
		// Logs a warning and falls back to the same bytes as the no-data case instead of throwing.
		builder.Log(LogLevel.Warning, StringTable2.Lookup(-2076915751));
		return ImageCodecHelper.LoadProfileBytes();
	}

	private byte[] DecodePlanar()
	{
		int left = 0;
		int top = 0;
		System.Drawing.RectangleF bounds = metrics.Bounds();
		int boundsWidth = (int)bounds.Width;
		bounds = metrics.Bounds();
		System.Drawing.Rectangle rect = new System.Drawing.Rectangle(left, top, boundsWidth, (int)bounds.Height);
		using Bitmap2 image = new Bitmap2(rect.Width, rect.Height);
		PixelBuffer pixels = image.GetPixelBuffer();
		byte alpha = 255;
		int width = image.GetWidth();
		int height = image.GetHeight();
		for (int row = 0; row < height; row++)
		{
			int column = 0;
			for (int x = 0; x < width; x++)
			{
				// Each source row holds metrics.Offset() planes of width bytes each, so plane p of
				// pixel x sits at row*width*Offset + x + p*width; with Offset 3 and width 10,
				// pixel 2 of row 1 reads red at 32, green at 42 and blue at 52.
				int redIndex = row * width * metrics.Offset() + column;
				int greenIndex = row * width * metrics.Offset() + column + width;
				int blueIndex = row * width * metrics.Offset() + column + width * 2;
				// With four planes the first plane carries alpha and the colour planes move one
				// plane along; otherwise alpha stays 255 for every pixel.
				if (metrics.Offset() == 4)
				{
					int alphaIndex = row * width * metrics.Offset() + column;
					alpha = pixelData[alphaIndex];
					redIndex += width;
					greenIndex += width;
					blueIndex += width;
				}
				byte blue = pixelData[blueIndex];
				byte green = pixelData[greenIndex];
				byte red = pixelData[redIndex];
				pixels.SetPixel(row * width + x, alpha, red, green, blue);
				column++;
			}
		}
		pixels.Commit();
		using System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		image.Save(memoryStream, ImageFormat3.Png);
		return memoryStream.ToArray();
	}

	private byte[] DecodeRgb555()
	{
		int left = 0;
		int top = 0;
		System.Drawing.RectangleF bounds = metrics.Bounds();
		int boundsWidth = (int)bounds.Width;
		bounds = metrics.Bounds();
		System.Drawing.Rectangle rect = new System.Drawing.Rectangle(left, top, boundsWidth, (int)bounds.Height);
		using Bitmap2 image = new Bitmap2(rect.Width, rect.Height);
		PixelBuffer pixels = image.GetPixelBuffer();
		int offset = 0;
		int height = image.GetHeight();
		int width = image.GetWidth();
		for (int row = 0; row < height; row++)
		{
			for (int column = 0; column < width; column++)
			{
				// Pixels are two little-endian bytes each, read in order with no row padding; bits
				// 0-4 go to red, 5-9 to green, 10-14 to blue, and bit 15 is ignored.
				ushort packed = System.BitConverter.ToUInt16(pixelData, offset);
				byte red = ExpandFiveBits(packed & 0x1F);
				byte green = ExpandFiveBits((packed >> 5) & 0x1F);
				byte blue = ExpandFiveBits((packed >> 10) & 0x1F);
				pixels.SetPixel(row * width + column, 255, red, green, blue);
				offset += 2;
			}
		}
		pixels.Commit();
		using System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		image.Save(memoryStream, ImageFormat3.Png);
		return memoryStream.ToArray();
	}

	private static byte ExpandFiveBits(int value)
	{
		// Scales 0..31 to 0..255, rounding up: 31 gives 255, 16 gives ceil(131.6) = 132, and 1
		// gives 9.
		return (byte)System.Math.Ceiling((double)value * 255.0 / 31.0);
	}

	private byte[] DecodeIndexed()
	{
		int left = 0;
		int top = 0;
		System.Drawing.RectangleF bounds = metrics.Bounds();
		int boundsWidth = (int)bounds.Width;
		bounds = metrics.Bounds();
		System.Drawing.Rectangle rect = new System.Drawing.Rectangle(left, top, boundsWidth, (int)bounds.Height);
		using Bitmap2 image = new Bitmap2(rect.Width, rect.Height);
		PixelBuffer pixels = image.GetPixelBuffer();
		int pixelIndex = 0;
		int height = image.GetHeight();
		int width = image.GetWidth();
		for (int row = 0; row < height; row++)
		{
			for (int column = 0; column < width; column++)
			{
				int colorIndex = GetPaletteIndex(pixelIndex);
				ColorValue2 color = palette.GetSlot(colorIndex);
				byte blue = (byte)color.GetBlue();
				byte green = (byte)color.GetGreen();
				byte red = (byte)color.GetRed();
				byte alpha = (byte)color.GetAlpha();
				pixels.SetPixel(row * width + column, alpha, red, green, blue);
				pixelIndex++;
			}
			// Pads each row so the next one starts at an even pixel index; with 4 bits per pixel
			// this keeps every row byte-aligned.
			if (pixelIndex % 2 > 0)
			{
				pixelIndex++;
			}
		}
		pixels.Commit();
		using System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		image.Save(memoryStream, ImageFormat3.Png);
		return memoryStream.ToArray();
	}

	private int GetPaletteIndex(int pixelIndex)
	{
		// Pixels are packed most significant bits first: with Length 4, pixel 2 is byte 1 with
		// shift 4 (high nibble) and pixel 3 is byte 1 with shift 0 (low nibble).
		int byteIndex = pixelIndex * metrics.Length() / 8;
		int shift = 8 - ((pixelIndex * metrics.Length()) % 8 + metrics.Length());
		byte mask = GetBitMask(metrics.Length());
		return (pixelData[byteIndex] & (mask << shift)) >> shift;
	}

	private static byte GetBitMask(int bitsPerPixel)
	{
		// Only 1, 2, 4 and 8 bits per pixel are accepted, so any other Length makes indexed
		// decoding throw.
		return bitsPerPixel switch
		{
			1 => 1, 
			2 => 3, 
			4 => 15, 
			8 => byte.MaxValue, 
			_ => throw new System.ArgumentException(StringTable2.Lookup(-2076915740)), 
		};
	}

	internal byte[] GetPixelData()
	{
		return pixelData;
	}

	internal void SetPixelData(byte[] data)
	{
		pixelData = data;
	}
}
