/// <summary>
/// Ignores the palette and returns a new LookupBitDecoder as writer.
/// </summary>
[Tag]
internal sealed class PaletteConverter : PsdImageLoaderBase
{
    protected override IIntBlockWriter __n23fe7232cd2703debae280d6(SelneNo.IColorPalette palette)
    {
        return new LookupBitDecoder();
    }
}
