/*
 * Resizes a block of 64-bit ARGB pixels with adaptive resampling and forwards the scaled block to
 * an inner loader. Only the 64-bit path is implemented.
 */
using SelneNo;
using System;

internal sealed class AdaptiveArgbPixelLoader : ResizeLoaderBase, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
{
	public override void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
	{
		throw new NotSupportedException();
	}

	public void Process64(Rectangle rectangle, long[] pixels, Point start, Point end)
	{
		Rectangle scaled = ScaleRectangle(rectangle);
		int width = rectangle.Width;
		int width2 = scaled.Width;
		int height = scaled.Height;
		if (width2 <= 0 || height <= 0)
		{
			return;
		}
		IPartialArgb64PixelLoader innerLoader = (IPartialArgb64PixelLoader)GetInnerLoader();
		// The writer receives the row width of the unscaled rectangle, plus the scaled width and
		// height.
		long[] array = new ResamplerFactory().CreateWriter(ResamplingMode.Adaptive).__n1893d7d9668b574cb6bedc0f(pixels, width, width2, height);
		innerLoader.Process64(scaled, array, scaled.Location, new Point(scaled.Right, scaled.Bottom));
		GetContext().cqmi();
	}
}
