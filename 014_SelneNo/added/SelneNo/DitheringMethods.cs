namespace SelneNo
{
    /// <summary>
    /// How colors are reduced to a palette: not dithered, Floyd-Steinberg dithered, mapped to the palette, or by a custom converter.
    /// </summary>
    public enum DitheringMethods
    {
        None,
        FloydSteinberg,
        PaletteConversion,
        PaletteCorrection,
        PaletteIgnore,
        CustomConverter
    }
}
