/// <summary>
/// Builds on the base colour model with the Bitmap mode, the value 1 and the codec; palette mapping
/// always yields a new AlphaMaskWriter and ignores the palette it is given.
/// </summary>
internal sealed class BitmapColorModeHandler : PsdColorModelBase {
    public BitmapColorModeHandler(ICompressionCodec codec) : base(SelneNo.FileFormats.Psd.ColorModes.Bitmap, 1, codec) {
    }

    protected override ColorPalette2 BuildPaletteMapper(SelneNo.IColorPalette palette) {
        return new AlphaMaskWriter();
    }
}
