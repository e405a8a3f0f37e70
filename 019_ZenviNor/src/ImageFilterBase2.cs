/*
 * Base for filters that write pixels from a complex spectrum. A subclass supplies the kernel
 * through CreateKernel, which OnReset calls before each base reset, and the kernel's two sizes set
 * where WritePixels reads in the spectrum. ApplyFilter scales the spectrum entries by a response,
 * using the tolerance and scale from the render settings.
 */
using System;
using System.Collections.Generic;
using Rectangle = ZenviNor.Rectangle;

internal abstract class ImageFilterBase2 : TileSourceBase
{
	private readonly RenderDefaults options;

	private Complex3[,] kernel;

	private PixelBuffer8<Complex3> pixelBuffer;

	protected abstract Complex3[,] CreateKernel();

	protected ImageFilterBase2(IDrawOptions drawOptions)
		: base(drawOptions)
	{
		// Null or any other options type fails here, so options is never null after construction.
		if (!(drawOptions is RenderDefaults result))
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923425360));
		}
		options = result;
	}

	public override void OnReset()
	{
		kernel = CreateKernel();
		base.OnReset();
	}

	protected override void ReleaseManagedResources()
	{
		if (pixelBuffer != null)
		{
			pixelBuffer.Dispose();
		}
		base.ReleaseManagedResources();
	}

	private void ApplyFilter(IList<Complex3> spectrum, IList<Complex3> response)
	{
		RenderDefaults settings = (RenderDefaults)amab;
		int count = spectrum.Count;
		for (int i = 0; i < count; i++)
		{
			Complex3 factor = response[i];
			// A zero-magnitude response leaves the entry as it is, which avoids a division by
			// zero. For example, with factor.Magnitude() 2, power.Magnitude() 4, tolerance 0 and
			// scale 1, the entry becomes value × 0.5 × power / 4.
			if (factor.Magnitude() != 0.0)
			{
				Complex3 value = spectrum[i];
				Complex3 power = factor * factor;
				spectrum[i] = value * (1.0 / factor.Magnitude()) * (power / (power.Magnitude() + settings.GetTolerance()) * settings.GetScale());
			}
		}
	}

	private void WritePixels(IList<Complex3> spectrum, IList<int> pixels, Rectangle bounds, int offset)
	{
		// A null kernel throws here, so OnReset must run first. The spectrum is read kernelHeight
		// rows and kernelWidth entries past each pixel. For example, width 100 with GetLength(0)=5
		// and GetLength(1)=3 maps pixel (0,0) to entry 305.
		int kernelWidth = kernel.GetLength(0);
		int kernelHeight = kernel.GetLength(1);
		int rowStride = bounds.Width;
		int height = bounds.Height;
		int count = pixels.Count;
		int y;
		int targetRow;
		int sourceRow;
		if (options.GetEnabled())
		{
			for (y = 0; y < height; y++)
			{
				targetRow = y * rowStride;
				sourceRow = (y + kernelHeight) * rowStride;
				for (int x = 0; x < rowStride; x++)
				{
					int index = targetRow + x + offset;
					if (index >= count)
					{
						return;
					}
					// This branch ignores the old pixel: the rounded magnitude, capped at 255,
					// becomes equal red, green and blue.
					byte gray = (byte)Math.Min(Math.Round(Math.Abs(spectrum[sourceRow + x + kernelWidth].Magnitude())), 255.0);
					pixels[index] = -16777216 | (gray << 16) | (gray << 8) | gray;
				}
			}
			return;
		}
		for (y = 0; y < height; y++)
		{
			targetRow = y * rowStride;
			sourceRow = (y + kernelHeight) * rowStride;
			for (int x = 0; x < rowStride; x++)
			{
				int index = targetRow + x + offset;
				if (index >= count)
				{
					return;
				}
				int pixel = pixels[index];
				byte red = (byte)(pixel >> 16);
				byte green = (byte)(pixel >> 8);
				byte blue = (byte)pixel;
				// An average of 0 has no ratios to keep, so the pixel is treated as grey.
				byte average = (byte)((red + green + blue) / 3);
				if (average == 0)
				{
					red = green = blue = average = 1;
				}
				// The channels keep their ratios while their average moves to the magnitude. For
				// example, (90, 60, 30) with magnitude 120 gives a ratio of 2 and the result (180,
				// 120, 60), with each channel capped at 255.
				double ratio = spectrum[sourceRow + x + kernelWidth].Magnitude() / (double)average;
				red = (byte)Math.Min((double)red * ratio, 255.0);
				green = (byte)Math.Min((double)green * ratio, 255.0);
				blue = (byte)Math.Min((double)blue * ratio, 255.0);
				pixels[index] = -16777216 | (red << 16) | (green << 8) | blue;
			}
		}
	}
}
