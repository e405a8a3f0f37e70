/// <summary>
/// Forwards its arguments to BitPackingWriter, fixing the third base argument to 1 and the bit
/// order to BitOrder.Argb32.
/// </summary>
internal sealed class PaletteBufferProcessor : BitPackingWriter
{
    public PaletteBufferProcessor(SelneNo.IAdvancedBufferProcessor processor, int pixelsWrittenPerCall, int paletteItems, SelneNo.IColorPalette palette, int options)
        : base(processor, pixelsWrittenPerCall, 1, BitOrder.Argb32, paletteItems, palette, options)
    {
    }
}
