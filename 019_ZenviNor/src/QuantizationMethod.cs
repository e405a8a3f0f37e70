/// <summary>
/// Quantization choices numbered from zero, so the enum's default value is UseCurrentPalette.
/// </summary>
internal enum QuantizationMethod
{
    UseCurrentPalette = 0,
    ColorClustering = 1,
    Histogram = 2,
}
