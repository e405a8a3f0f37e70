/// <summary>
/// Registers APNG options with the options registry when constructed, and accepts an export only
/// for a non-null image paired with ApngOptions.
/// </summary>
internal sealed class ApngExporterDescriptor : SelneNo.IImageExporterDescriptor, SelneNo.IImageDescriptor {
    internal ApngExporterDescriptor()
    {
        ImageOptionsRegistry.RegisterExtensionOptions(StringTable.GetString(1522906577), new SelneNo.ImageOptions.ApngOptions(), SelneNo.FileFormat.Apng);
    }

    public SelneNo.FileFormat SupportedFormat
    {
        get
        {
            return SelneNo.FileFormat.Apng;
        }
    }

    public bool CanExport(SelneNo.Image image, SelneNo.ImageOptionsBase options)
    {
        return options is SelneNo.ImageOptions.ApngOptions && image != null;
    }

    public SelneNo.IImageExporter CreateInstance()
    {
        // Each call returns a new exporter; none is cached or shared.
        return new ApngExporter();
    }
}
