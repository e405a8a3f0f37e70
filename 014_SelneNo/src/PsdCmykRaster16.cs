/*
 * Sets up the PSD color model for 16-bit CMYK with the given codec, and maps any palette through a
 * new PsdCmykChannelConverter.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;

internal sealed class PsdCmykRaster16 : PsdColorModelBase
{
    public PsdCmykRaster16(ICompressionCodec codec) : base(ColorModes.Cmyk, 16, codec)
    {
    }

    protected override ColorPalette2 BuildPaletteMapper(IColorPalette palette)
    {
        return new PsdCmykChannelConverter();
    }
}
