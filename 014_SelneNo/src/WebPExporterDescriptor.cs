/*
 * Describes WebP export: constructing it registers a WebPOptions instance for an extension key,
 * CanExport accepts any options object that is a WebPOptions without looking at the image, and
 * CreateInstance returns a new brd on each call.
 */
using SelneNo;
using SelneNo.ImageOptions;
internal sealed class WebPExporterDescriptor : IImageExporterDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Webp;
        }
    }
    internal WebPExporterDescriptor()
    {
        ImageOptionsRegistry.RegisterExtensionOptions(StringTable.GetString(1522905777), new WebPOptions(), FileFormat.Webp);
    }
    public bool CanExport(Image image, ImageOptionsBase options)
    {
        return options is WebPOptions;
    }
    public IImageExporter CreateInstance()
    {
        return new brd();
    }
}
