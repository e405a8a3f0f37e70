/// <summary>
/// TIFF saver that also implements IPixelFilter and passes its TiffOptions unchanged to the base
/// constructor.
/// </summary>
internal sealed class TiffImageWrapper : TiffSaverBase, IPixelFilter
{
    public TiffImageWrapper(Aspose.PSD.ImageOptions.TiffOptions options) : base(options)
    {
    }
}
