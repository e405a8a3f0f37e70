/*
 * Writes ARGB32 pixels into an Int32Raster through Argb32RegionWriter; direct saves pass true
 * where CreatePixelAccessor forwards its bgra argument.
 */
using SelneNo;

internal sealed class RasterArgbWriter : RasterImageWrapper<int>
{
	private Int32Raster GetRaster()
	{
		return (Int32Raster)base.pixelSource;
	}

	public override void SaveArgb32Pixels(Rectangle bounds, int[] imageData)
	{
		new Argb32RegionWriter(true, GetRaster()).LoadPixelRows(bounds, imageData);
	}

	protected override ChunkedRasterLoader<int> CreatePixelAccessor(bool bgra, PixelBuffer3<int> image)
	{
		return new Argb32RegionWriter(bgra, (Int32Raster)image);
	}
}
