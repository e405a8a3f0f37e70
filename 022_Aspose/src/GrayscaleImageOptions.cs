/*
 * Image saver preset to grayscale mode and 16. Its row writer is always a new Gray16RowConverter,
 * whatever palette is passed.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

internal sealed class GrayscaleImageOptions : ImageSaverBase
{
	public GrayscaleImageOptions(IPsdCompressionLoader stream)
		: base(ColorModes.Grayscale, 16, stream)
	{
	}

	protected override IRasterBlockWriter ConvertPalette(IColorPalette colors)
	{
		return new Gray16RowConverter();
	}
}
