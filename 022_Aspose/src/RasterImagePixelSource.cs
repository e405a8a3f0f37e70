/*
 * Base class pairing a raster image with an ARGB32 pixel loader. Both are fixed at construction
 * and visible to subclasses.
 */
using Aspose.PSD;
internal class RasterImagePixelSource
{
	protected readonly IRasterImageArgb32PixelLoader pixelLoader;

	protected readonly RasterImage rasterImage;

	public RasterImagePixelSource(RasterImage image, IRasterImageArgb32PixelLoader pixelLoader)
	{
		rasterImage = image;
		this.pixelLoader = pixelLoader;
	}
}
