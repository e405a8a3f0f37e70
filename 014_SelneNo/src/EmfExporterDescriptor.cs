using SelneNo;
using SelneNo.ImageOptions;

/// <summary>
/// Represents the emf image exporter descriptor.
/// </summary>
internal sealed class EmfExporterDescriptor : IImageExporterDescriptor, IImageDescriptor
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EmfExporterDescriptor" /> class.
    /// </summary>
    internal EmfExporterDescriptor()
    {
        // EMF and EMZ share EmfOptions; the EMZ entry differs only in having Compress set to true.
        ImageOptionsRegistry.RegisterOptions(StringDecoder.DecodeString(312491282), new EmfOptions(), FileFormat.Emf);
        ImageOptionsRegistry.RegisterOptions(StringDecoder.DecodeString(312535937), new EmfOptions { Compress = true }, FileFormat.Emz);
    }

    /// <summary>
    /// Gets information that indicates which <see cref="FileFormat"/> is supported by exporter created by this descriptor.
    /// </summary>
    public FileFormat SupportedFormat { get { return FileFormat.Emf; } }

    /// <summary>
    /// Gets the value indicates whether descriptor can create exporter that can export image with given
    /// source and target.
    /// </summary>
    /// <param name="image">The image that exporter should export.</param>
    /// <param name="options">Image format options.</param>
    /// <returns>True if exporter can export image, otherwise - false.</returns>
    /// <remarks>Descriptors uses the method in order to find out whether it fits to given image.</remarks>
    public bool CanExport(Image image, ImageOptionsBase options)
    {
        // Only the options type decides, and the image is ignored. Compressed EmfOptions also
        // pass, so EMZ output goes to this exporter even though SupportedFormat reports Emf.
        return options is EmfOptions;
    }

    /// <summary>
    /// Creates the instance.
    /// </summary>
    /// <returns>The image's exporter.</returns>
    public IImageExporter CreateInstance()
    {
        return new EmfExporter();
    }
}
