/*
 * Gives the base class a PaletteColorMapper2 built from the palette it supplies.
 */
using SelneNo;

internal sealed class PaletteConverter3 : PaletteImageBase
{
    protected override IBlockDecoder CreateTransformer(IColorPalette palette)
    {
        var palette2 = palette;

        return new PaletteColorMapper2(palette2);
    }
}
