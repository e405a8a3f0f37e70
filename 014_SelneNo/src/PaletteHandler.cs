/*
 * Always supplies a GrayscaleConverter3 block decoder and ignores the palette passed in.
 */
using SelneNo;

internal sealed class PaletteHandler : PaletteImageBase
{
    protected override IBlockDecoder __n23fe7232cd2703debae280d6(IColorPalette cPalette)
    {
        return new GrayscaleConverter3();
    }
}
