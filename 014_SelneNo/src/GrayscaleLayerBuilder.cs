/// <summary>
/// PSD grayscale colour model built with 32 and the given codec; palette mapping uses a new
/// GrayscaleConverter2 and ignores colorMap.
/// </summary>
internal sealed class GrayscaleLayerBuilder : PsdColorModelBase
{
    public GrayscaleLayerBuilder(ICompressionCodec codec)
        : base(SelneNo.FileFormats.Psd.ColorModes.Grayscale, 32, codec)
    {
    }

    protected override ColorPalette2 BuildPaletteMapper(SelneNo.IColorPalette colorMap)
    {
        return new GrayscaleConverter2();
    }
}
