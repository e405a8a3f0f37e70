/// <summary>
/// Returns a new PaletteConverter as the color table and does not use the palette passed in.
/// </summary>
internal sealed class PaletteFactory8 : PsdImageLoaderBase
{
    protected override IPixelBlitter CreateColorTable(ZenviNor.IColorPalette palette)
    {
        return new PaletteConverter ();
    }
}
