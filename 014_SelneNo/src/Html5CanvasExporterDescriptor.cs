using SelneNo;
using SelneNo.ImageOptions;

/// <summary>
/// Represents the Html5 canvas descriptor.
/// </summary>
internal sealed class Html5CanvasExporterDescriptor : IImageExporterDescriptor, IImageDescriptor
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Html5CanvasExporterDescriptor"/> class.
    /// </summary>
    internal Html5CanvasExporterDescriptor()
    {
        ImageOptionsRegistry.RegisterExtensionOptions(StringTable.GetString(1522906661), new Html5CanvasOptions(), FileFormat.Html5Canvas);
    }

    /// <summary>
    /// Gets the supported format.
    /// </summary>
    /// <value>The supported format.</value>
    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Html5Canvas;
        }
    }

    /// <summary>
    /// Check whether exporter descriptor can export to specified image options.
    /// </summary>
    /// <param name="image">Image for export.</param>
    /// <param name="options">Image export options.</param>
    /// <returns>Returns true if specified image can be exported as html5 canvas image.</returns>
    public bool CanExport(Image image, ImageOptionsBase options)
    {
        return options is Html5CanvasOptions;
    }

    /// <summary>
    /// Creates an instance of an image exporter.
    /// </summary>
    /// <returns>Instance of image exporter.</returns>
    public IImageExporter CreateInstance()
    {
        return new Html5CanvasExporter();
    }
}
