/// <summary>
/// Grayscale color model that passes 8 and the given codec to the base and returns a
/// GrayscaleConverter3 mapper for any palette.
/// </summary>
internal sealed class GrayscaleColorConverter : PsdColorModelBase
{
    public GrayscaleColorConverter(ICompressionCodec codec)
        : base(SelneNo.FileFormats.Psd.ColorModes.Grayscale, 8, codec)
    {
    }

    protected override ColorPalette2 BuildPaletteMapper(SelneNo.IColorPalette palette)
    {
        return new GrayscaleConverter3();
    }
}
