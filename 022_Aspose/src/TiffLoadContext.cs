/// <summary>
/// TIFF load context that passes options, size and load options to its base; the buffer starts
/// null.
/// </summary>
internal sealed class TiffLoadContext : TiffLoadContextBase
{
    private byte[] buffer;
    public TiffLoadContext(Aspose.PSD.ImageOptions.TiffOptions options, int width, int height, Aspose.PSD.LoadOptions loadOptions) : base(options, width, height, loadOptions)
    {
    }
}
