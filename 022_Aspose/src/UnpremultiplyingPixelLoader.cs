/*
 * Wraps another ARGB loader; after the wrapped loader processes a chunk, every pixel in the array
 * whose alpha is below 255 is rewritten in place from premultiplied to straight color.
 */
using System;
using Aspose.PSD;

internal sealed class UnpremultiplyingPixelLoader : IPartialArgb32PixelLoader
{
	private readonly IPartialArgb32PixelLoader loader;

	internal UnpremultiplyingPixelLoader(IPartialArgb32PixelLoader loader)
	{
		this.loader = loader;
	}

	public void Process(Rectangle loadingRectangle, int[] data, Point lineSize, Point destPosition)
	{
		this.loader.Process(loadingRectangle, data, lineSize, destPosition);

		for (int i = 0; i < data.Length; i++)
		{
			// Pixels with full alpha are skipped because dividing by 255 leaves them unchanged.
			if ((data[i] & 0xff000000) != 0xff000000)
				data[i] = Unpremultiply(data[i]);
		}
	}

	public static int Unpremultiply(int argb)
	{
		var alpha = (int)((uint)argb >> 24);
		var red = (int)((uint)(argb >> 16) & 0xff);
		var green = (int)((uint)(argb >> 8) & 0xff);
		var blue = argb & 0xff;

		if (alpha != 0xff)
		{
			if (alpha == 0)
			{
				// Fully transparent pixels become 0. Otherwise, for alpha 128 and red 64, red
				// becomes (16320 + 64) / 128 = 128.
				return 0;
			}

			// Each color channel is divided by alpha / 255 with rounding, capped at 255.
			red = Math.Min(255, (red * 255 + alpha / 2) / alpha);
			green = Math.Min(255, (green * 255 + alpha / 2) / alpha);
			blue = Math.Min(255, (blue * 255 + alpha / 2) / alpha);
		}

		return (alpha << 24) | (red << 16) |
			   (green << 8) | (blue);
	}
}
