/*
 * A Grayscale color-mode image that passes 16 to its base and always uses a new
 * GrayscaleConverter6, ignoring the palette.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;

internal sealed class GrayscaleImageCreator : PsdColorModeImage
{
    public GrayscaleImageCreator(ICompressionWriter compressionWriter) : base(ColorModes.Grayscale, 16, compressionWriter)
    {
    }

    protected override IBlockReader CreateColorModel(IColorPalette palette)
    {
        return new GrayscaleConverter6();
    }
}
