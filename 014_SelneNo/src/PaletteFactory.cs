/*
 * Loader whose block writer is always a new PaletteBlockWriter, whatever palette is passed.
 */
using SelneNo;

[Tag]
internal sealed class PaletteFactory : PsdImageLoaderBase
{
    protected override IIntBlockWriter CreateBlockWriter(IColorPalette palette)
    {
        return new PaletteBlockWriter();
    }
}
