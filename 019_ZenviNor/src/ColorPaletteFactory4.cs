/*
 * Overrides color table creation to always return a DefaultPalette, ignoring the palette passed
 * in.
 */
using ZenviNor;

[StringValue]
internal sealed class ColorPaletteFactory4 : PsdImageLoaderBase
{
    protected override IPixelBlitter CreateColorTable(IColorPalette colorPalette)
    {
        return new DefaultPalette();
    }
}
