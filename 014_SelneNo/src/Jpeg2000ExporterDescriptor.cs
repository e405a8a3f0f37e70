/*
 * Registers Jpeg2000Options under a name when constructed. It accepts an export only for a
 * non-null image with Jpeg2000Options, and creates Jpeg2000Exporter instances.
 */
using SelneNo;
using SelneNo.ImageOptions;

/// <summary>
/// Describes the JPEG 2000 exporter.
/// </summary>
internal sealed class Jpeg2000ExporterDescriptor : IImageExporterDescriptor, IImageDescriptor
{
    internal Jpeg2000ExporterDescriptor()
    {
        ImageOptionsRegistry.RegisterOptions(StringDecoder.DecodeString(312535577), new Jpeg2000Options(), FileFormat.Jpeg2000);
    }

    public FileFormat SupportedFormat => FileFormat.Jpeg2000;

    public bool CanExport(Image image, ImageOptionsBase options)
    {
        if (image == null)
        {
            return false;
        }

        return options is Jpeg2000Options;
    }

    public IImageExporter CreateInstance() => new Jpeg2000Exporter();
}
