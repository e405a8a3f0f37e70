/*
 * Describes the GIF exporter. Building the descriptor registers GifOptions for a file extension
 * with the options registry, and CanExport accepts a request only when its options are GifOptions,
 * ignoring the image. CreateInstance returns a new GifImageExporter each time.
 */
using SelneNo;
using SelneNo.ImageOptions;

// Дескриптор экспористеров для изобразений в формате Gif
internal sealed class GifExporterDescriptor : IImageExporterDescriptor, IImageDescriptor
{
    internal GifExporterDescriptor()
    {
        ImageOptionsRegistry.RegisterExtensionOptions(StringTable.GetString(1522884649), new GifOptions(), FileFormat.Gif);
    }

    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Gif;
        }
    }

    public bool CanExport(Image image, ImageOptionsBase exportOptions)
    {
        return (object)exportOptions is GifOptions;
    }

    public IImageExporter CreateInstance()
    {
        return new GifImageExporter();
    }
}
