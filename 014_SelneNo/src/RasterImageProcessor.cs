/*
 * Passes regions of a raster image to a partial ARGB pixel loader and reports region memory sizes
 * at four bytes per pixel.
 */
using SelneNo;
using System;

internal sealed class RasterImageProcessor : IPixelRowSink, IRegionInvalidator, IPixelSource
{
	private readonly IPartialArgb32PixelLoader pixelLoader;

	private readonly RasterImage image;

	public BufferPool2 MemoryMgr
	{
		get
		{
			return image.GetBufferPool();
		}
		set
		{
			throw new NotSupportedException();
		}
	}

	public RasterImageProcessor(RasterImage image, IPartialArgb32PixelLoader pixelLoader)
	{
		this.image = image;
		this.pixelLoader = pixelLoader;
	}

	public void ProcessRegion(Rectangle region)
	{
		int[] defaultArgb32Pixels = image.GetDefaultArgb32Pixels(region);
		// The end point is the exclusive bottom-right corner, so region (10,20,5,5) passes the
		// points (10,20) and (15,25).
		pixelLoader.Process(region, defaultArgb32Pixels, region.Location, new Point(region.Right, region.Bottom));
		if (ArrayUtils.ForceGarbageCollectionForBigArrays && GC.GetGeneration(defaultArgb32Pixels) == 2)
		{
			GC.Collect(2);
		}
	}

	public ulong GetTotalBytes(Rectangle region)
	{
		// Widening to long before multiplying avoids int overflow; a 100 by 50 region gives 400
		// bytes per row and 20000 in total.
		return (ulong)((long)GetRowBytes(region) * region.Height);
	}

	public ulong GetRowBytes(Rectangle region)
	{
		return (ulong)((long)GetBytesPerPixel() * region.Width);
	}

	public ulong GetBytesPerPixel()
	{
		return SizeCalculator.SizeOf<int>(1);
	}
}
