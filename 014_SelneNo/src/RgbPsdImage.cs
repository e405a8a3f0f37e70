/*
 * Builds an RGB PSD color model with value 8 and the codec; any palette is ignored.
 */
using SelneNo.FileFormats.Psd;
internal sealed class RgbPsdImage : PsdColorModelBase
{
    public RgbPsdImage(ICompressionCodec codec) : base(ColorModes.Rgb, 8, codec) { }
    protected override ColorPalette2 BuildPaletteMapper(SelneNo.IColorPalette palette)
    {
        return new Int32ChannelUnpacker();
    }
}
