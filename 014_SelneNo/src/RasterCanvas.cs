/*
 * For a width-by-height area, builds a root buffer pool, an ARGB pixel loader over that rectangle,
 * and a partial raster whose first two sizes come from the renderer's image size. Dispose releases
 * only the buffer pool.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using SelneNo;

internal sealed class RasterCanvas : IDisposable
{
	private readonly int width;

	private readonly int height;

	private readonly BufferPool2 bufferPool;

	private readonly ArgbPixelLoader loader;

	private readonly PartialPixelRaster raster;

	public RasterCanvas(int width, int height)
	{
		this.width = width;
		this.height = height;
		bufferPool = BufferPool2.CreateRoot(0);
		loader = new ArgbPixelLoader(new Rectangle(0, 0, width, height), default(Point));
		System.Drawing.Size scale = CaptchaRenderer.ImageSize;
		raster = new PartialPixelRaster(scale.Width, scale.Height, width, height, loader, bufferPool);
	}

	public void Dispose()
	{
		bufferPool?.Dispose();
	}
}
