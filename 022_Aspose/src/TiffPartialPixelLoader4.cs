/// <summary>
/// Overrides the tile step so that the pixels of each tile rectangle are loaded as 32-bit ARGB and
/// passed, part by part, to the pixel loader given at construction.
/// </summary>
internal sealed class TiffPartialPixelLoader4 : TiffJpegTileDecoder
{
	private readonly Aspose.PSD.IPartialArgb32PixelLoader pixelLoader;
	public TiffPartialPixelLoader4(Aspose.PSD.FileFormats.Tiff.FileManagement.TiffStreamReader reader, Aspose.PSD.IPartialArgb32PixelLoader pixelLoader, long offset, ITiffMetadata metadata) : base(reader, offset, metadata)
	{
		this.pixelLoader = pixelLoader;
	}
	protected override void RenderTile(JpegRawDataLoader loader, Aspose.PSD.Rectangle rectangle)
	{
		loader.LoadPartialArgb32Pixels(rectangle, this.pixelLoader);
	}
}
