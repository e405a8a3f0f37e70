using SelneNo;
using SelneNo.ImageOptions;

/// <internal>
/// Defines helper class for EMF
/// </internal>
internal sealed class EmfExporterDescriptor : IImageExporterDescriptor, IImageDescriptor
{
    internal EmfExporterDescriptor()
    {
        // The constructor registers both extensions: EMF with default options, and EMZ as
        // compressed EMF options.
        ImageOptionsRegistry.RegisterExtensionOptions(StringTable.GetString(1522884701), new EmfOptions(), FileFormat.Emf);
        ImageOptionsRegistry.RegisterExtensionOptions(StringTable.GetString(1522906940), new EmfOptions { Compress = true }, FileFormat.Emz);
    }

    /// <summary>
    /// Supported Format
    /// </summary>
    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Emf;
        }
    }

    /// <summary>
    /// Determines if Image Options are supported
    /// </summary>
    /// <param name="image">Source Image</param>
    /// <param name="optionsBase">Image Options Base</param>
    /// <returns>True if Image Options are supported</returns>
    public bool CanExport(Image image, ImageOptionsBase optionsBase)
    {
        // Any EmfOptions instance is accepted whatever the image is, including compressed ones.
        return optionsBase is EmfOptions;
    }

    /// <summary>
    /// Creates an Instance of Image Exporter for EMF
    /// </summary>
    /// <returns>IImageExporter</returns>
    public IImageExporter CreateInstance()
    {
        return new EmfExportFormat();
    }
}
