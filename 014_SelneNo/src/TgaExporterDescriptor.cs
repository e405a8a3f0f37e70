/// <summary>
/// Links the TGA format to its exporter. Construction registers TgaOptions under a decoded key.
/// CanExport accepts only a non-null image paired with TgaOptions, and CreateInstance returns a new
/// TgaExporter on every call.
/// </summary>
internal sealed class TgaExporterDescriptor : SelneNo.IImageExporterDescriptor, SelneNo.IImageDescriptor
{
    internal TgaExporterDescriptor()
    {
        // RegisterOptions is called on every construction, not once per process.
        ImageOptionsRegistry.RegisterOptions(StringDecoder.DecodeString(312536901), new SelneNo.ImageOptions.TgaOptions(), SelneNo.FileFormat.Tga);
    }
    public SelneNo.FileFormat SupportedFormat
    {
        get
        {
            return SelneNo.FileFormat.Tga;
        }
    }
    public bool CanExport(SelneNo.Image image, SelneNo.ImageOptionsBase options)
    {
        return options is SelneNo.ImageOptions.TgaOptions && image != null;
    }
    public SelneNo.IImageExporter CreateInstance()
    {
        return new TgaExporter();
    }
}
