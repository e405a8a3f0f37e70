using Aspose.PSD;
using Aspose.PSD.ImageOptions;

/// <summary>
/// JPEG image exporter discriptor.
/// </summary>
internal sealed class JpegExporterDescriptor : IImageExporterDescriptor, IImageDescriptor
{
    /// <summary>
    /// Gets a value indicating the supported format.
    /// </summary>
    public FileFormat SupportedFormat => FileFormat.Jpeg;

    /// <summary>
    /// Indicates that the exporter can export the specific image with specific options.
    /// </summary>
    /// <param name="image">Image to export.</param>
    /// <param name="options">Export options.</param>
    /// <returns>Returng <value>true</value> if the exporter can export the image.</returns>
    public bool CanExport(Image image, ImageOptionsBase options)
    {
        // JPEG options are required, plus a raster image or a non-null SVG or AI image; a null
        // image is always rejected.
        return options is JpegOptions && (image is RasterImage || image != null && (image.FileFormat == FileFormat.Svg || image.FileFormat == FileFormat.Ai));
    }

    /// <summary>
    /// Creates a new instance of JPEG image exporter.
    /// </summary>
    /// <returns>Returns created JPEG image exporter.</returns>
    public IImageExporter CreateInstance()
    {
        // A new exporter is returned on every call.
        return new JpegExporter();
    }
}
