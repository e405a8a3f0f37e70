[Tag]
internal sealed class PaletteColorMapper : PaletteImageBase
{
    /// <summary>
    /// The palette is not used, and each call returns a new BitShiftUnpacker.
    /// </summary>
    protected override IBlockDecoder CreateDecoder(SelneNo.IColorPalette palette)
    {
        return new BitShiftUnpacker();
    }
}
