/*
 * Loads TIFF tiles by handing each tile rectangle and the stored partial ARGB32 pixel loader to
 * the raster buffer.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.FileManagement;

internal sealed class PartialPixelRowReader : TiffTileLoader5
{
	private readonly IPartialArgb32PixelLoader pixelLoader;

	public PartialPixelRowReader(TiffStreamReader streamReader, IPartialArgb32PixelLoader pixelLoader,long dataOffset, TiffImageFrame dataRange) 
		: base(streamReader, dataOffset, dataRange)
	{
		this.pixelLoader = pixelLoader;
	}

	protected override void DecodeTile(RasterImageLoader2 buffer, Rectangle rectangle)
	{
		buffer.LoadPartialArgb32Pixels(rectangle, this.pixelLoader);
	}
}
