/*
 * Grayscale PSD color-mode image whose color model is a new GrayscalePixelConverter each time,
 * with the palette ignored.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

internal sealed class GrayscaleImageHandler : PsdColorModeImage
{
    public GrayscaleImageHandler(ICompressionWriter dataSource): base(ColorModes.Grayscale, 32,  dataSource)
    {
    }

    protected override IBlockReader CreateColorModel(IColorPalette _)
    {
        return new GrayscalePixelConverter();
    }
}
