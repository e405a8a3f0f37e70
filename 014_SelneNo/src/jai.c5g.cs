/*
 * Supplies a new IntBytePacker as converter, ignoring the destination palette.
 */
using SelneNo;

internal sealed class DefaultConverterFactory : PaletteImageBase
{
    protected override IBlockDecoder GetConverter(IColorPalette dstPalette)
    {
        return new IntBytePacker();
    }
}
