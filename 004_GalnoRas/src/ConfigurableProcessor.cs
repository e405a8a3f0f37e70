/// <summary>
/// Applies a freshly built default color matrix both to a processor's overlay in ProcessPackage and
/// to single colors in Transform.
/// </summary>
internal sealed class ConfigurableProcessor : DocumentTransformer
{
    public override void ProcessPackage(ImageProcessor processor)
    {
        processor.GetOverlay().ApplyColorMatrix(ColorMatrices.CreateDefaultMatrix());
    }

    public override ArgbColor3 Transform(ArgbColor3 color)
    {
        return ColorMatrix2.Transform(color, ColorMatrices.CreateDefaultMatrix());
    }
}
