namespace Aspose.PSD
{
    /// <summary>
    /// How colors are brought to a palette.
    /// </summary>
    public enum DitheringMethods
    {
        PaletteIgnore,
        PaletteConversion,
        CustomConverter,
        ThresholdDithering,
        FloydSteinbergDithering
    }
}
