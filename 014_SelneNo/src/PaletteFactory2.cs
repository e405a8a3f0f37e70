internal sealed class PaletteFactory2 : PaletteImageBase
{
    /// <summary>
    /// Ignores the palette and always returns a new GrayscaleConverter.
    /// </summary>
    protected override IBlockDecoder __n23fe7232cd2703debae280d6(SelneNo.IColorPalette palette)
    {
        return new GrayscaleConverter();
    }
}
