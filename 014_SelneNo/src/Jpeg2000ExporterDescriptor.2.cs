/*
 * Describes the JPEG 2000 exporter. Construction registers Jpeg2000Options under a table-string
 * extension for the format, CanExport accepts a non-null image only with Jpeg2000Options, and
 * CreateInstance makes a new exporter on each call.
 */
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class Jpeg2000ExporterDescriptor : IImageExporterDescriptor, IImageDescriptor
{
    internal Jpeg2000ExporterDescriptor()
    {
        ImageOptionsRegistry.RegisterExtensionOptions(StringTable.GetString(1522905399), new Jpeg2000Options(),
            FileFormat.Jpeg2000);
    }

    public FileFormat SupportedFormat
    {
        get { return FileFormat.Jpeg2000; }
    }

    public bool CanExport(Image image, ImageOptionsBase options)
    {
        return image != null && options is Jpeg2000Options;
    }

    public IImageExporter CreateInstance()
    {
        return new Jpeg2000Exporter();
    }
}
