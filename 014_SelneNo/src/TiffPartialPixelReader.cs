/*
 * Each tile rectangle the base class hands to RenderTile is loaded with the given loader. The
 * loaded pixels go to the partial pixel loader supplied at construction.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.FileManagement;

internal sealed class TiffPartialPixelReader : JpegTileDecoderBase
{
	private readonly IPartialArgb32PixelLoader pixelLoader;

	public TiffPartialPixelReader(TiffStreamReader reader, IPartialArgb32PixelLoader pixelLoader, long offset, LoadContext context) : base(reader, offset, context)
	{
		this.pixelLoader = pixelLoader;
	}

	protected override void RenderTile(JpegImageLoader loader, Rectangle rectangle)
	{
		loader.LoadPartialArgb32Pixels(rectangle, this.pixelLoader);
	}
}
