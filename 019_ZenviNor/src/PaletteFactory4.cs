using ZenviNor;

/// <summary>
/// Creates the pixel blitter used for palette based images.
/// </summary>
internal sealed class PaletteFactory4 : PsdImageLoaderBase
{
    /// <summary>
    /// The palette argument is ignored; every palette gets the same converter.
    /// </summary>
    protected override IPixelBlitter CreateColorTable(IColorPalette palette)
    {
        return new GrayscaleConverter3();
    }
}
