/*
 * Links a Bitmap to a TIFF frame. WritePixels reads a rectangle of ARGB pixels from the bitmap
 * into an int array and saves them into the frame at the same rectangle. The source comes from the
 * frame and cannot be replaced.
 */
using System;
using System.Drawing;

internal sealed class TiffFrameSource : IRectangleStatistics, IPixelSource, IDisposableRaster
{
	private readonly Bitmap bitmap;

	private readonly SelneNo.FileFormats.Tiff.TiffFrame frame;

	[System.Runtime.CompilerServices.SpecialName]
	public MemoryTracker GetSource()
	{
		return frame.dobu();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void SetSource(MemoryTracker value)
	{
		throw new NotSupportedException();
	}

	public void WritePixels(SelneNo.Rectangle rectangle)
	{
		int[] pixels = new int[rectangle.Width * rectangle.Height];
		BitmapPixelCopier.ReadArgbPixelsRegion(bitmap, pixels, rectangle);
		frame.SaveArgb32Pixels(rectangle, pixels);
	}

	public ulong GetRectangleSize(SelneNo.Rectangle rectangle)
	{
		// Sizes count pixels as ints: a 10 by 20 rectangle asks for 200 ints, its offset for one
		// row of 10, and the total for one.
		return SizeCalculator.SizeOf<int>(rectangle.Width * rectangle.Height);
	}

	public ulong GetRectangleOffset(SelneNo.Rectangle rectangle)
	{
		return SizeCalculator.SizeOf<int>(rectangle.Width);
	}

	public ulong GetTotalSize()
	{
		return SizeCalculator.SizeOf<int>(1);
	}

	public TiffFrameSource(Bitmap bitmap, SelneNo.FileFormats.Tiff.TiffFrame frame)
	{
		this.bitmap = bitmap;
		this.frame = frame;
	}
}
