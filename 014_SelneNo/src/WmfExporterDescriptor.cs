/// <summary>
/// Describes the WMF exporter. Creating it registers plain WmfOptions for one extension and
/// compressed WmfOptions for the Wmz format. CanExport checks only that the options are WmfOptions,
/// not the image, and CreateInstance returns a new MetafileExporter.
/// </summary>
internal sealed class WmfExporterDescriptor : SelneNo.IImageExporterDescriptor, SelneNo.IImageDescriptor {
    public SelneNo.FileFormat SupportedFormat {
        get {
            return SelneNo.FileFormat.Wmf;
        }
    }

    internal WmfExporterDescriptor() {
        ImageOptionsRegistry.RegisterExtensionOptions(StringTable.GetString(1522884658), new SelneNo.ImageOptions.WmfOptions(), SelneNo.FileFormat.Wmf);
        ImageOptionsRegistry.RegisterExtensionOptions(StringTable.GetString(1522905772), new SelneNo.ImageOptions.WmfOptions {
            Compress = true
        }, SelneNo.FileFormat.Wmz);
    }

    public bool CanExport(SelneNo.Image a, SelneNo.ImageOptionsBase b) {
        return b is SelneNo.ImageOptions.WmfOptions;
    }

    public SelneNo.IImageExporter CreateInstance() {
        return new MetafileExporter();
    }
}
