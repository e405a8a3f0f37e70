/// <summary>
/// Always returns a new ScanlineBitPacker as the pixel blitter; the palette argument is not used.
/// </summary>
[StringValue]
internal sealed class DefaultColorPaletteProvider : PsdImageLoaderBase
{
    protected override IPixelBlitter CreateColorTable(ZenviNor.IColorPalette palette)
    {
        var blitter = new ScanlineBitPacker();
        return blitter;
    }
}
