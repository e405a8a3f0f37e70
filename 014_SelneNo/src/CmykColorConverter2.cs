/*
 * Adapts the CMYK color mode for the base color model: it passes the CMYK mode, the value 8 and
 * the given codec to the base class, and it supplies a new CmykChannelWriter as its palette mapper
 * whatever palette it is given.
 */
using SelneNo;
using SelneNo.FileFormats.Psd;

internal sealed class CmykColorConverter2 : PsdColorModelBase
{
    public CmykColorConverter2(ICompressionCodec codec)
        : base(ColorModes.Cmyk, 8, codec)
    {
    }

    protected override ColorPalette2 BuildPaletteMapper(IColorPalette palette)
    {
        return new CmykChannelWriter();
    }
}
