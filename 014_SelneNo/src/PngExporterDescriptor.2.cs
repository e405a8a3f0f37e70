/// <summary>
/// Describes the PNG exporter. Creating it registers default PngOptions for an extension, plus
/// format-level options that use truecolor with alpha. CanExport accepts any non-null image saved
/// with PngOptions, and CreateInstance returns a new PngFormatHandler on each call.
/// </summary>
internal sealed class PngExporterDescriptor : SelneNo.IImageExporterDescriptor, SelneNo.IImageDescriptor {
    public SelneNo.FileFormat SupportedFormat {
        get {
            return SelneNo.FileFormat.Png;
        }
    }

    internal PngExporterDescriptor() {
        ImageOptionsRegistry.RegisterExtensionOptions(StringTable.GetString(1522884680), new SelneNo.ImageOptions.PngOptions(), SelneNo.FileFormat.Png);
        ImageOptionsRegistry.TryAddFormatOptions(SelneNo.FileFormat.Png, new SelneNo.ImageOptions.PngOptions {
            ColorType = SelneNo.FileFormats.Png.PngColorType.TruecolorWithAlpha
        });
    }

    public bool CanExport(SelneNo.Image a, SelneNo.ImageOptionsBase b) {
        return b is SelneNo.ImageOptions.PngOptions && a != null;
    }

    public SelneNo.IImageExporter CreateInstance() {
        return new PngFormatHandler();
    }
}
