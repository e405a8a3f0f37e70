/// <summary>
/// Registers BMP options with the options registry when constructed, and accepts an export only for
/// a non-null image paired with BmpOptions.
/// </summary>
internal sealed class BmpExporterDescriptor : SelneNo.IImageExporterDescriptor, SelneNo.IImageDescriptor {
    internal BmpExporterDescriptor()
    {
        ImageOptionsRegistry.RegisterExtensionOptions(StringTable.GetString(1522884715), new SelneNo.ImageOptions.BmpOptions(), SelneNo.FileFormat.Bmp);
    }

    public SelneNo.FileFormat SupportedFormat
    {
        get
        {
            return SelneNo.FileFormat.Bmp;
        }
    }

    public bool CanExport(SelneNo.Image image, SelneNo.ImageOptionsBase options)
    {
        return options is SelneNo.ImageOptions.BmpOptions && image != null;
    }

    public SelneNo.IImageExporter CreateInstance()
    {
        // Each call returns a new BmpSaveHandler; none is cached or shared.
        return new BmpSaveHandler();
    }
}
