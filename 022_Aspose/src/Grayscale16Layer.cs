/// <summary>
/// Configures its color-mode base for grayscale with the value 16 and the given layer loader.
/// </summary>
internal sealed class Grayscale16Layer : ColorModeBase
{
    public Grayscale16Layer(ILayerLoader loader)
        : base(Aspose.PSD.FileFormats.Psd.ColorModes.Grayscale, 16, loader)
    {
    }
}
