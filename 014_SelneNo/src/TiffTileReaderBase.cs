/*
 * Abstract TIFF raster reader over FrameLoader that passes its four constructor arguments straight
 * to the base.
 */
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.FileManagement;

abstract internal class TiffTileReaderBase : TiffRasterReader<FrameLoader>
{
	protected TiffTileReaderBase(FrameLoader loader, TiffStreamReader reader, SelneNo.Rectangle bounds, MemoryTracker tracker)
		: base(loader, reader, bounds, tracker)
	{
	}
}
