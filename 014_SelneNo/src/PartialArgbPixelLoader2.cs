/*
 * Each Process call loads the rectangle through the raster loader into one reused
 * Argb32PixelLoader. It then copies pixels.Length * 4 bytes of that loader's pixels into the
 * caller's array.
 */
using System;
using SelneNo;

[Label]
internal sealed class PartialArgbPixelLoader2 : IPartialArgb32PixelLoader
{
	private IRasterImageArgb32PixelLoader rasterLoader;

	private Argb32PixelLoader pixelLoader;

	public PartialArgbPixelLoader2(IRasterImageArgb32PixelLoader loader)
	{
		rasterLoader = loader;
		pixelLoader = new Argb32PixelLoader();
	}

	public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
	{
		rasterLoader.LoadPartialArgb32Pixels(rectangle, pixelLoader);
		Buffer.BlockCopy(pixelLoader.GetPixels(), 0, pixels, 0, pixels.Length * 4);
	}
}
