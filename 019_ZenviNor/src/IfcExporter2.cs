/*
 * Offers IFC export for the IFC2X3 and IFC4 formats. It accepts any IfcOptions regardless of the
 * image, and each Export2 call returns a new IfcExporter.
 */
using ZenviNor;
using ZenviNor.ImageOptions;

internal sealed class IfcExporter2 : IImageExporter3, ISegmentProvider
{
    private readonly FileFormat[] supportedFormats = new FileFormat[] { FileFormat.IFC2X3, FileFormat.IFC4 };

    public ProductEdition[] GetSegments()
    {
        return new ProductEdition[] { ProductEdition.Paper_to_CAD, ProductEdition.IFC };
    }

    public FileFormat[] GetSupportedFormats()
    {
        // Returns the field array itself, so a caller's change to it shows in later calls.
        return this.supportedFormats;
    }

    public bool CanExport2(Image image, ImageOptionsBase options)
    {
        return options is IfcOptions;
    }

    public IImageExporter Export2(Image image, ImageOptionsBase options)
    {
        return new IfcExporter();
    }
}
