/// <summary>
/// Binds the Lab color mode, the value 8 and the loader through the base constructor.
/// </summary>
internal sealed class LabColorModel : ColorModeBase
{
    public LabColorModel(ILayerLoader loader)
        : base(Aspose.PSD.FileFormats.Psd.ColorModes.Lab, 8, loader)
    {
    }
}
