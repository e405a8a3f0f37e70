/// <summary>
/// Supplies a PaletteMapper over the given palette as the loader's color table.
/// </summary>
internal sealed class PaletteAdapterFactory : PsdImageLoaderBase
{
    protected override IPixelBlitter CreateColorTable(ZenviNor.IColorPalette palette)
    {
        return new PaletteMapper(palette);
    }
}
