/// <summary>
/// Ignores the given palette and always returns a new GrayscaleRowExpander writer.
/// </summary>
[TagAttribute]
internal sealed class IndexedPaletteProvider : PsdImageLoaderBase
{
    protected override IIntBlockWriter CreateBlockWriter(SelneNo.IColorPalette palette)
    {
        GrayscaleRowExpander writer = new GrayscaleRowExpander();
        return writer;
    }
}
