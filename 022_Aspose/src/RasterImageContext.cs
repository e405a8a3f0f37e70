/*
 * Pairs a RasterImage, fixed by the constructor since its setter is private, with a
 * RasterLoaderBase that stays null until DataBlock is set and can be replaced.
 */
using Aspose.PSD;

internal sealed class RasterImageContext
{
	private RasterImage rasterImage;

	private RasterLoaderBase dataBlock;

	public RasterImageContext(RasterImage image)
	{
		RasterImage(image);
	}

	public RasterImage RasterImage()
	{
		return rasterImage;
	}

	private void RasterImage(RasterImage image)
	{
		rasterImage = image;
	}

	public RasterLoaderBase DataBlock()
	{
		return dataBlock;
	}

	public void DataBlock(RasterLoaderBase block)
	{
		dataBlock = block;
	}
}
