/*
 * Supplies a new BitExpander as the writer, ignoring the palette.
 */
using SelneNo;

[Tag]
internal sealed class IndexedColorTableFactory : PsdImageLoaderBase
{
    protected override IIntBlockWriter CreateWriter(IColorPalette palette)
    {
        return new BitExpander();
    }
}
