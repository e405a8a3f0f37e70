/// <summary>
/// Combiner that ignores both inputs and always returns the ARGB value of the color given at
/// construction.
/// </summary>
internal sealed class SolidColorFill : ICombiner {
    private int argb;
    public SolidColorFill(Aspose.PSD.Color color) {
        argb = color.ToArgb();
    }
    public SolidColorFill(Aspose.PSD.FileFormats.Psd.Layers.FillSettings.ColorFillSettings settings) {
        argb = settings.Color.ToArgb();
    }
    public int Combine(int x, int y) {
        return argb;
    }
}
