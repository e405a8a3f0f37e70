/// <summary>
/// Returns a new PixelChannelPacker as the color table and ignores the palette argument.
/// </summary>
internal sealed class DefaultPaletteFactory2 : PsdImageLoaderBase
{
    protected override IPixelBlitter CreateColorTable(ZenviNor.IColorPalette a)
    {
        return new PixelChannelPacker();
    }
}
