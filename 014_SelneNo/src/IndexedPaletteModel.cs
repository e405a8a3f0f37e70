/// <summary>
/// Returns a new SampleBitPacker as the block writer and does not use the palette argument.
/// </summary>
[TagAttribute]
internal sealed class IndexedPaletteModel : PsdImageLoaderBase
{
    protected override IIntBlockWriter __n23fe7232cd2703debae280d6(SelneNo.IColorPalette palette)
    {
        return new SampleBitPacker();
    }
}
