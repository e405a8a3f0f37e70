/*
 * Returns a GrayscaleRowConverter as the block decoder and ignores the palette it is given.
 */
using SelneNo;

internal sealed class ColorPaletteFactory3 : PaletteImageBase
{
    protected override IBlockDecoder __n23fe7232cd2703debae280d6(IColorPalette palette)
    {
        return new GrayscaleRowConverter();
    }
}
