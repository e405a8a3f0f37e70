/*
 * Supplies a gray row converter as the block writer, whatever palette is passed.
 */
using SelneNo;

[Tag]
internal sealed class PaletteFactory4 : PsdImageLoaderBase
{
    protected override IIntBlockWriter CreateBlockWriter(IColorPalette palette)
    {
        return new GrayRowConverter();
    }
}
