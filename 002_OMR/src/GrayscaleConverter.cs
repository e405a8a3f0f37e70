/*
 * Converts packed pixel bytes to one gray byte per pixel using integer weights scaled by 65536,
 * and resizes bitmaps with high-quality GDI+ settings. Channels are read as blue, green, red at
 * offsets 0, 1, 2, the order GDI+ uses for 24 and 32 bpp formats. The default weights sum to
 * 65535, so white (255, 255, 255) gives 16711425 >> 16 = 254.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

internal sealed class GrayscaleConverter
{
	private const int DefaultRedWeight = 13926;
	private const int DefaultGreenWeight = 46884;
	private const int DefaultBlueWeight = 4725;

	private readonly int _redWeight;
	private readonly int _greenWeight;
	private readonly int _blueWeight;

	/// <summary>
	/// Zero, negative or omitted weights fall back to the defaults. Custom weights are not
	/// normalized, and the byte cast keeps only the low 8 bits of the shifted sum.
	/// </summary>
	internal GrayscaleConverter(int redWeight = -1, int greenWeight = -1, int blueWeight = -1)
	{
		_redWeight = redWeight > 0 ? redWeight : DefaultRedWeight;
		_greenWeight = greenWeight > 0 ? greenWeight : DefaultGreenWeight;
		_blueWeight = blueWeight > 0 ? blueWeight : DefaultBlueWeight;
	}

	internal byte[] ToGrayscale(byte[] pixels, int bytesPerPixel)
	{
		// Trailing bytes that do not fill a whole pixel are ignored; e.g. 10 bytes at 3 bytes per
		// pixel give 3 results. bytesPerPixel must be at least 3.
		byte[] result = new byte[pixels.Length / bytesPerPixel];
		int source = 0;
		for (int target = 0; target < result.Length; target++)
		{
			result[target] = (byte)(_blueWeight * pixels[source]
			                        + _greenWeight * pixels[source + 1]
			                        + _redWeight * pixels[source + 2] >> 16);
			source += bytesPerPixel;
		}

		return result;
	}

	/// <summary>
	/// Always uses the default weights, ignoring those given to the constructor. pixels is expected
	/// to hold whole pixels, and result needs at least pixels.Length / bytesPerPixel bytes.
	/// </summary>
	internal void ToGrayscale(Span<byte> pixels, Span<byte> result, int bytesPerPixel)
	{
		int target = 0;
		for (int source = 0; source < pixels.Length; source += bytesPerPixel)
		{
			result[target] = (byte)(DefaultBlueWeight * pixels[source]
			                        + DefaultGreenWeight * pixels[source + 1]
			                        + DefaultRedWeight * pixels[source + 2] >> 16);
			target++;
		}
	}

	/// <summary>
	/// Draws the source scaled into a new bitmap with the same pixel format and resolution.
	/// TileFlipXY mirrors edge pixels for sampling, so bicubic filtering does not blend in a dark
	/// fringe. The caller owns and disposes both bitmaps.
	/// </summary>
	internal Bitmap Resize(Bitmap image, int width, int height)
	{
		Rectangle destination = new Rectangle(0, 0, width, height);
		Bitmap resized = new Bitmap(width, height, image.PixelFormat);
		resized.SetResolution(image.HorizontalResolution, image.VerticalResolution);

		using (Graphics graphics = Graphics.FromImage(resized))
		{
			graphics.CompositingMode = CompositingMode.SourceCopy;
			graphics.CompositingQuality = CompositingQuality.HighQuality;
			graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
			graphics.SmoothingMode = SmoothingMode.HighQuality;
			graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

			using (ImageAttributes attributes = new ImageAttributes())
			{
				attributes.SetWrapMode(WrapMode.TileFlipXY);
				graphics.DrawImage(image, destination, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
			}
		}

		return resized;
	}
}
