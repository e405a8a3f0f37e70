/*
 * Returns a new PixelWriter as the blitter, whatever palette is passed.
 */
using ZenviNor;

sealed class PaletteProvider2 : PsdImageLoaderBase
{
    protected override IPixelBlitter CreateColorTable(IColorPalette palette)
    {
        return new PixelWriter();
    }
}
