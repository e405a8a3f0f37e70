/// <summary>
/// Ignores the palette it is given and always returns a new GrayscaleConverter.
/// </summary>
internal sealed class ColorPaletteFactory5:PsdImageLoaderBase {
    protected override IPixelBlitter CreateColorTable(ZenviNor.IColorPalette palette) {
        return new GrayscaleConverter();
    }
}
