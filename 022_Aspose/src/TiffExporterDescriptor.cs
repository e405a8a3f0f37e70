/// <summary>
/// Describes the TIFF exporter. It reports TIFF as its format, accepts an export only when the
/// options are TiffOptions and the image is raster or in SVG or AI format, and creates a new
/// TiffImageExporter on every CreateInstance call.
/// </summary>
internal sealed class TiffExporterDescriptor : Aspose.PSD.IImageExporterDescriptor, Aspose.PSD.IImageDescriptor {
    public TiffExporterDescriptor() {
    }
    public Aspose.PSD.FileFormat SupportedFormat {
        get {
            return Aspose.PSD.FileFormat.Tiff;
        }
    }
    public bool CanExport(Aspose.PSD.Image image, Aspose.PSD.ImageOptionsBase options) {
        // When options aren't TiffOptions, the && stops there and the image isn't examined; a
        // non-raster image falls through to the FileFormat checks.
        return (object)options is Aspose.PSD.ImageOptions.TiffOptions && ((object)image is Aspose.PSD.RasterImage || (image.FileFormat == Aspose.PSD.FileFormat.Svg || image.FileFormat == Aspose.PSD.FileFormat.Ai));
    }
    public Aspose.PSD.IImageExporter CreateInstance() {
        return new TiffImageExporter();
    }
}
