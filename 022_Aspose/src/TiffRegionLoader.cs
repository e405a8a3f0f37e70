/*
 * Loads a TIFF region one tile at a time. SetRegion builds a TiledPixelProcessor from the wrapped
 * loader's values and passes itself as the region indexer. The processor then calls GetIndices
 * with each block's row count, position and bounds to get an index array from the row layout.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal sealed class TiffRegionLoader : TiffPartialPixelLoader2, IRegionIndexer
{
	readonly TiffPixelLoader tiffLoader;

	public TiffRegionLoader(TiffPixelLoader drh, TiffStreamReader reader, IPartialArgb32PixelLoader ir, Rectangle rectangle)
		: base(drh, reader, ir, rectangle)
	{
		tiffLoader = drh;
	}

	public override void SetRegion(Rectangle blockRect)
	{
		var decoder = new TiledPixelProcessor(tiffLoader.asnx(), tiffLoader.zht(), tiffLoader.zhu(), pixelLoader);
		decoder.ProcessTiles(blockRect, this);
	}

	public int[] GetIndices(int rowCount, int blockY, int bytesInRow, Rectangle bounds)
	{
		// The last argument is true only when the image's photometric interpretation is
		// MinIsWhite.
		rowLayout.gtd(new RectangleScanIterator(bounds, tiffLoader.zht(), 0, tiffLoader.asny().Photometric == TiffPhotometrics.MinIsWhite));
		rowLayout.abof(rowCount);
		return rowLayout.smr(bounds);
	}
}
