/*
 * Supplies a NullPixelSink as the block writer and ignores the given palette.
 */
using SelneNo;

[Tag]
internal sealed class PaletteTableFactory : PsdImageLoaderBase
{
    protected override IIntBlockWriter CreateBlockWriter(IColorPalette palette)
    {
        return new NullPixelSink();
    }
}
