/*
 * Converts RGB pixel data into four CMYK bytes per pixel for a JPEG pixel loader, using either an
 * ICC color transform or plain arithmetic. The constructor builds the transform only when both
 * profile streams are given. If a profile fails to load with CodecException5, it is replaced by an
 * embedded one. ConvertBytes and ConvertArgb take the transform path when the transform exists and
 * the arithmetic path otherwise. All four conversion routines store each component inverted, as
 * 255 * (1 - value) clipped to 0..255, in C, M, Y, K order.
 */
using System;
using System.IO;
using System.Security;
using Aspose.PSD;

/// <summary>
/// This class will be used for conversion in CMYK PixelDataFormat.
/// </summary>
internal sealed class CmykConverter : JpegPixelLoader
{
	/// <summary>
	/// Stays null unless both profile streams were supplied, and its being null selects the
	/// arithmetic conversion.
	/// </summary>
	private readonly ColorTransform _colorConverter;
	public CmykConverter(IPartialRawDataLoader loader, Stream iccFile, Stream gracol)
	{
		rawLoader = loader;
		pixelFormat = PixelDataFormat.Cmyk;
		if (iccFile != null && gracol != null)
		{
			_colorConverter = new ColorTransform();
			try
			{
				// The iccFile profile is loaded before the gracol profile, and a fallback keeps
				// the same order.
				_colorConverter.LoadProfileStream(iccFile);
			}
			catch (CodecException5)
			{
				// Only CodecException5 triggers the embedded alternate profile; other exceptions
				// from loading propagate out of the constructor.
				_colorConverter.LoadProfileStream(EmbeddedResourceSources.CreateAltStreamSource().Stream);
			}

			try
			{
				_colorConverter.LoadProfileStream(gracol);
			}
			catch (CodecException5)
			{
				_colorConverter.LoadProfileStream(EmbeddedResourceSources.CreateStreamSource().Stream);
			}
		}
	}

	protected override void ConvertBytes(byte[] pixels, byte[] outPixels)
	{
		if (_colorConverter != null)
		{
			ProcessImageRegion(pixels, outPixels, _colorConverter);
			return;
		}

		ProcessImageRegion(pixels, outPixels);
	}

	protected override byte[] ConvertArgb(int[] pixels)
	{
		if (_colorConverter != null)
		{
			return ProcessImageRegion(pixels, _colorConverter);
		}

		return ProcessImageRegion(pixels);
	}

	/// <summary>
	/// Converts with using profile.
	/// </summary>
	/// <param name="pixels">Input pixels.</param>
	/// <param name="outPixels">Output pixels.</param>
	/// <param name="converter">Color converter.</param>
	private void ProcessImageRegion(byte[] pixels, byte[] outPixels, ColorTransform converter)
	{
		int outPixelsIndex = 0;
		// Input is packed three bytes per pixel, so a length that isn't a multiple of 3 throws
		// before anything is written.
		if (pixels.Length % 3 != 0)
		{
			throw new ImageDecodeException2();
		}

		double[] inputComponents = new double[3];
		double[] outputComponents = new double[4];
		for (int pixelIndex = 0; pixelIndex < pixels.Length; pixelIndex += 3)
		{
			// TransformDoubles is given components in 0..1, so a byte of 128 becomes about 0.502.
			inputComponents[0] = pixels[pixelIndex] / 255d;
			inputComponents[1] = pixels[pixelIndex + 1] / 255d;
			inputComponents[2] = pixels[pixelIndex + 2] / 255d;
			converter.TransformDoubles(inputComponents, outputComponents);
			double c = outputComponents[0];
			double m = outputComponents[1];
			double y = outputComponents[2];
			double k = outputComponents[3];

			// Clip keeps results outside 0..1 inside the byte range; for example c = 0.2 gives 255
			// * 0.8 = 204.
			outPixels[outPixelsIndex++] = (byte)Clip(255 * (1 - c), 0, 255);
			outPixels[outPixelsIndex++] = (byte)Clip(255 * (1 - m), 0, 255);
			outPixels[outPixelsIndex++] = (byte)Clip(255 * (1 - y), 0, 255);
			outPixels[outPixelsIndex++] = (byte)Clip(255 * (1 - k), 0, 255);
		}
	}

	/// <summary>
	/// Converts with using profile.
	/// </summary>
	/// <param name="pixels">Input pixels.</param>
	/// <param name="converter">Color converter.</param>
	/// <returns>Return converted pixels to rgb.</returns>
	private byte[] ProcessImageRegion(int[] pixels, ColorTransform converter)
	{
		int outPixelsIndex = 0;
		byte[] outPixels = new byte[pixels.Length * 4];
		double[] inputComponents = new double[3];
		double[] outputComponents = new double[4];
		for (int pixelsIndex = 0; pixelsIndex < pixels.Length; pixelsIndex++)
		{
			int color = pixels[pixelsIndex];
			// Each input int yields four output bytes and its alpha byte is never read. The byte
			// cast keeps the low eight bits after each shift, so 0x80FF4020 gives R 0xFF, G 0x40
			// and B 0x20.
			inputComponents[0] = (byte)(color >> 16) / 255d;
			inputComponents[1] = (byte)(color >> 8) / 255d;
			inputComponents[2] = (byte)color / 255d;
			converter.TransformDoubles(inputComponents, outputComponents);
			double c = outputComponents[0];
			double m = outputComponents[1];
			double y = outputComponents[2];
			double k = outputComponents[3];

			outPixels[outPixelsIndex++] = (byte)Clip(255 * (1 - c), 0, 255);
			outPixels[outPixelsIndex++] = (byte)Clip(255 * (1 - m), 0, 255);
			outPixels[outPixelsIndex++] = (byte)Clip(255 * (1 - y), 0, 255);
			outPixels[outPixelsIndex++] = (byte)Clip(255 * (1 - k), 0, 255);
		}

		return outPixels;
	}

	private void ProcessImageRegion(byte[] pixels, byte[] outPixels)
	{
		int outPixelsIndex = 0;
		for (int pixelIndex = 0; pixelIndex < pixels.Length; pixelIndex += 3)
		{
			double c, m, y;
			double r = pixels[pixelIndex] / 255d;
			double g = pixels[pixelIndex + 1] / 255d;
			double b = pixels[pixelIndex + 2] / 255d;

			// K is one minus the brightest channel. For R 255, G 128, B 0 this gives k 0, c 0, m
			// about 0.498 and y 1, stored as 255, about 128, 0, 255.
			double k = 1 - Math.Max(b, Math.Max(r, g));
			c = 0;
			m = 0;
			y = 0;

			// When k is within 0.001 of 1, the divisor 1 - k would be near zero, so C, M and Y
			// stay 0 and black is stored as 255, 255, 255, 0.
			if (Math.Abs(k - 1.0) >= 0.001)
			{
				c = (1 - r - k) / (1 - k);
				m = (1 - g - k) / (1 - k);
				y = (1 - b - k) / (1 - k);
			}
			else
			{
				y = m = c = 0;
			}

			outPixels[outPixelsIndex++] = (byte)Clip(255 * (1 - c), 0, 255);
			outPixels[outPixelsIndex++] = (byte)Clip(255 * (1 - m), 0, 255);
			outPixels[outPixelsIndex++] = (byte)Clip(255 * (1 - y), 0, 255);
			outPixels[outPixelsIndex++] = (byte)Clip(255 * (1 - k), 0, 255);
		}
	}

	/// <summary>
	/// Uses the same arithmetic as the byte overload, but reads packed ints and allocates its own
	/// output of four bytes per pixel.
	/// </summary>
	private byte[] ProcessImageRegion(int[] pixels)
	{
		int outPixelsIndex = 0;
		int size = pixels.Length;
		byte[] outPixels = new byte[size * 4];
		double c;
		for (int i = 0; i < size; i++)
		{
			int color = pixels[i];
			double r = (byte)(color >> 16) / 255d;
			double g = (byte)(color >> 8) / 255d;
			double b = (byte)color / 255d;

			double k = 1 - Math.Max(b, Math.Max(r, g));
			c = 0;
			double m = 0;
			double y = 0;

			if (Math.Abs(k - 1.0) >= 0.001)
			{
				c = (1 - r - k) / (1 - k);
				m = (1 - g - k) / (1 - k);
				y = (1 - b - k) / (1 - k);
			}

			outPixels[outPixelsIndex++] = (byte)Clip(255 * (1 - c), 0, 255);
			outPixels[outPixelsIndex++] = (byte)Clip(255 * (1 - m), 0, 255);
			outPixels[outPixelsIndex++] = (byte)Clip(255 * (1 - y), 0, 255);
			outPixels[outPixelsIndex++] = (byte)Clip(255 * (1 - k), 0, 255);
		}

		return outPixels;
	}

	/// <summary>
	/// Clips a value according to the range
	/// </summary>
	private static double Clip(double a, double b, double c)
	{
		// Returns b below the range and c above it; NaN fails both tests and is returned
		// unchanged.
		if (a < b)
		{
			return b;
		}

		if (a > c)
		{
			return c;
		}

		return a;
	}
}
