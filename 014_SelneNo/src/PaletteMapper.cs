/*
 * Supplies the base loader with an indexed pixel converter built from the palette.
 */
using SelneNo;

[Tag]
internal sealed class PaletteMapper : PsdImageLoaderBase
{
    protected override IIntBlockWriter __n23fe7232cd2703debae280d6(IColorPalette palette)
    {
        return new IndexedPixelConverter(palette);
    }
}
