/*
 * Descriptor for TGA export. Constructing it registers a TgaOptions instance under an extension
 * key with ImageOptionsRegistry. CanExport accepts only a non-null image with TgaOptions, and each
 * CreateInstance returns a new TgaImageExporter.
 */
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class TgaExporterDescriptor : SelneNo.IImageExporterDescriptor
{
    internal TgaExporterDescriptor()
    {
        ImageOptionsRegistry.RegisterExtensionOptions(StringTable.GetString(1522905987), new TgaOptions(), FileFormat.Tga);
    }

    public FileFormat SupportedFormat
    {
        get { return FileFormat.Tga; }
    }

    public bool CanExport(SelneNo.Image image, SelneNo.ImageOptionsBase options)
    {
        return options is TgaOptions && image != null;
    }

    public SelneNo.IImageExporter CreateInstance()
    {
        return new TgaImageExporter();
    }
}
