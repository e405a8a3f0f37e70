/*
 * Tile decoder that passes each tile's bounds to JpegImageLoader.LoadRawData, together with the
 * raw-data settings and partial loader fixed at construction.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.FileManagement;

internal sealed class TiffRawDataBlock : JpegTileDecoderBase
{
	private readonly RawDataSettings rawDataSettings;

	private readonly IPartialRawDataLoader rawDataLoader;

	public TiffRawDataBlock(TiffStreamReader reader, long offset, LoadContext context, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader) : base(reader, offset, context)
	{
		this.rawDataSettings = rawDataSettings;
		this.rawDataLoader = rawDataLoader;
	}

	protected override void RenderTile(JpegImageLoader loader, Rectangle bounds)
	{
		loader.LoadRawData(bounds, rawDataSettings, rawDataLoader);
	}
}
