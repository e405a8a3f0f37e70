/*
 * Configures PSD output as 16-bit grayscale with the given codec and maps every palette to a new
 * GrayscaleWriter.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;

internal sealed class Grayscale16Options : PsdColorModelBase
{
    public Grayscale16Options(ICompressionCodec a) : base(ColorModes.Grayscale, 16, a)
    {
    }

    protected override ColorPalette2 BuildPaletteMapper(IColorPalette a)
    {
        return new GrayscaleWriter();
    }
}
