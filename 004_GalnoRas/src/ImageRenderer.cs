/*
 * Converts raw pixel bytes into PNG bytes according to the layout metrics. Without raw data it
 * returns the decoder's empty image. A Width of 16 selects direct colour with 5-bit or 8-bit
 * components, and any other value decodes packed palette indices. Each path fills a BitmapCanvas
 * pixel buffer row by row, commits the pixels and saves the canvas as PNG into memory, so
 * SetRawData must be called before Render to get a real image.
 */
using System;
using System.Drawing;
using System.IO;

internal sealed class ImageRenderer
{
	private byte[] rawData;

	private readonly LayoutMetrics2 metrics;

	private readonly ItemTable palette;

	internal ImageRenderer(LayoutMetrics2 metrics, ItemTable palette)
	{
		this.metrics = metrics;
		this.palette = palette;
	}

	internal byte[] Render(PageDrawingContext context)
	{
		if (rawData == null)
		{
			return ImageDecoder.GetEmptyImage();
		}
		if (metrics.Width() == 16)
		{
			return RenderDirectColor(context);
		}
		byte[] result = RenderIndexed();
		return result;
	}

	private byte[] RenderDirectColor(PageDrawingContext context)
	{
		if (metrics.Length() == 5)
		{
			return RenderFiveBitComponents();
		}
		if (metrics.Length() == 8)
		{
			return RenderEightBitComponents();
		}
		// Direct colour with any component size other than 5 or 8 logs a warning and yields the
		// empty image instead of throwing.
		context.RenderText(LogLevel3.Warning, "Unexpected component size, image will not be rendered.");
		return ImageDecoder.GetEmptyImage();
	}

	private byte[] RenderEightBitComponents()
	{
		Rectangle rectangle = new Rectangle(0, 0, (int)metrics.Bounds().Width, (int)metrics.Bounds().Height);
		using BitmapCanvas canvas = new BitmapCanvas(rectangle.Width, rectangle.Height);
		BitmapPixelBuffer pixels = canvas.GetPixelBuffer();
		// Alpha stays at 255 unless Offset is 4, in which case it is read per pixel from the alpha
		// plane.
		byte alpha = byte.MaxValue;
		for (int i = 0; i < canvas.GetHeight(); i++)
		{
			int column = 0;
			while (column < canvas.GetWidth())
			{
				// Each row is stored as separate colour planes of canvas-width bytes, and the row
				// stride is width times Offset. For example, with width 10, Offset 3, row 1 and
				// column 2, red is at 32, green at 42 and blue at 52.
				int redIndex = i * canvas.GetWidth() * metrics.Offset() + column;
				int greenIndex = i * canvas.GetWidth() * metrics.Offset() + column + canvas.GetWidth();
				int blueIndex = i * canvas.GetWidth() * metrics.Offset() + column + canvas.GetWidth() * 2;
				// With four planes, the alpha plane comes first in the row, so red, green and blue
				// each shift one plane (width bytes) further along.
				if (metrics.Offset() == 4)
				{
					int alphaIndex = i * canvas.GetWidth() * metrics.Offset() + column;
					alpha = rawData[alphaIndex];
					redIndex += canvas.GetWidth();
					greenIndex += canvas.GetWidth();
					blueIndex += canvas.GetWidth();
				}
				byte blue = rawData[blueIndex];
				byte green = rawData[greenIndex];
				byte red = rawData[redIndex];
				pixels.SetPixel(i * canvas.GetWidth() + column, alpha, red, green, blue);
				column++;
			}
		}
		pixels.CommitPixels();
		using MemoryStream memoryStream = new MemoryStream();
		canvas.Save(memoryStream, ImageKind.Png);
		return memoryStream.ToArray();
	}

	private byte[] RenderFiveBitComponents()
	{
		Rectangle rectangle = new Rectangle(0, 0, (int)metrics.Bounds().Width, (int)metrics.Bounds().Height);
		using BitmapCanvas canvas = new BitmapCanvas(rectangle.Width, rectangle.Height);
		BitmapPixelBuffer pixels = canvas.GetPixelBuffer();
		int offset = 0;
		for (int i = 0; i < canvas.GetHeight(); i++)
		{
			for (int j = 0; j < canvas.GetWidth(); j++)
			{
				// Each pixel is two bytes read in the machine's byte order: red is in the low 5
				// bits, green in the next 5 and blue in the next 5, and the top bit is ignored.
				ushort value = BitConverter.ToUInt16(rawData, offset);
				byte red = ScaleFiveBitComponent(value & 0x1F);
				byte green = ScaleFiveBitComponent((value >> 5) & 0x1F);
				byte blue = ScaleFiveBitComponent((value >> 10) & 0x1F);
				pixels.SetPixel(i * canvas.GetWidth() + j, byte.MaxValue, red, green, blue);
				offset += 2;
			}
		}
		pixels.CommitPixels();
		using MemoryStream memoryStream = new MemoryStream();
		canvas.Save(memoryStream, ImageKind.Png);
		return memoryStream.ToArray();
	}

	private static byte ScaleFiveBitComponent(int component)
	{
		int value = component;
		// Maps the 0..31 range onto 0..255 and rounds up, so 0 gives 0, 1 gives 9 (8.23 rounded
		// up) and 31 gives 255.
		return (byte)Math.Ceiling((double)value / 31.0 * 255.0);
	}

	private byte[] RenderIndexed()
	{
		Rectangle rectangle = new Rectangle(0, 0, (int)metrics.Bounds().Width, (int)metrics.Bounds().Height);
		using BitmapCanvas canvas = new BitmapCanvas(rectangle.Width, rectangle.Height);
		BitmapPixelBuffer pixels = canvas.GetPixelBuffer();
		int position = 0;
		for (int i = 0; i < canvas.GetHeight(); i++)
		{
			for (int j = 0; j < canvas.GetWidth(); j++)
			{
				// position counts index entries rather than bytes. GetPaletteIndex turns it into a
				// byte and a bit shift.
				int index = GetPaletteIndex(position);
				ArgbColor3 color = palette.GetItem(index);
				byte blue = (byte)color.Blue2();
				byte green = (byte)color.Green2();
				byte red = (byte)color.Red2();
				byte alpha = (byte)color.Alpha();
				pixels.SetPixel(i * canvas.GetWidth() + j, alpha, red, green, blue);
				position++;
			}
			// After each row an odd position is bumped to the next even one. For example, a row 3
			// pixels wide ends at position 3 and the next row starts at 4.
			if (position % 2 > 0)
			{
				position++;
			}
		}
		pixels.CommitPixels();
		using MemoryStream memoryStream = new MemoryStream();
		canvas.Save(memoryStream, ImageKind.Png);
		return memoryStream.ToArray();
	}

	private int GetPaletteIndex(int position)
	{
		// Indices are packed from the most significant bit down. With a 4-bit Length, position 2
		// gives byte 1 with shift 4 (the high nibble) and position 3 gives byte 1 with shift 0
		// (the low nibble).
		int byteIndex = position * metrics.Length() / 8;
		int shift = 8 - (position * metrics.Length() % 8 + metrics.Length());
		byte value = GetComponentMask(metrics.Length());
		return (rawData[byteIndex] & (value << shift)) >> shift;
	}

	private static byte GetComponentMask(int size)
	{
		// The mask has exactly size low bits set. Sizes other than 1, 2, 4 or 8 throw, which ends
		// indexed rendering for that image.
		return size switch
		{
			1 => 1, 
			2 => 3, 
			4 => 15, 
			8 => byte.MaxValue, 
			_ => throw new ArgumentException("Unexpected component size. Size must be 1, 2, 4 or 8."), 
		};
	}

	internal byte[] GetRawData()
	{
		return rawData;
	}

	internal void SetRawData(byte[] data)
	{
		rawData = data;
	}
}
