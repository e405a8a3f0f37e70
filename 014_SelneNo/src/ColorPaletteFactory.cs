/*
 * Loader variant whose CreateConverter always returns a new PngPixelConverter and never uses the
 * palette.
 */
using SelneNo;

[Tag]
internal sealed class ColorPaletteFactory : PsdImageLoaderBase
{
    protected override IIntBlockWriter CreateConverter(IColorPalette palette)
    {
        return new PngPixelConverter();
    }
}
