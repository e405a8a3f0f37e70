/// <summary>
/// Supplies a ScanBlockDecoder for every palette, which it does not use.
/// </summary>
[Tag]
internal sealed class ColorPaletteFactory2 : PaletteImageBase
{
    protected override IBlockDecoder CreateBlockDecoder(SelneNo.IColorPalette palette)
    {
        return new ScanBlockDecoder();
    }
}
