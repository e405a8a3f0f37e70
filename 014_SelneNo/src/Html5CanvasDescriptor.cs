/*
 * Describes HTML5 canvas export: constructing it registers Html5CanvasOptions for that format,
 * CanExport accepts any image whose options are Html5CanvasOptions, and CreateInstance returns a
 * new Html5CanvasImageExporter on each call.
 */
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class Html5CanvasDescriptor : IImageExporterDescriptor, IImageDescriptor
{
    internal Html5CanvasDescriptor()
    {
        // Runs on every construction, not just once.
        ImageOptionsRegistry.RegisterOptions(StringDecoder.DecodeString(312535934), new Html5CanvasOptions(), FileFormat.Html5Canvas);
    }

    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Html5Canvas;
        }
    }

    public bool CanExport(Image image, ImageOptionsBase options)
    {
        ImageOptionsBase exportOptions = options;
        bool supported = exportOptions is Html5CanvasOptions;
        return supported;
    }

    public IImageExporter CreateInstance()
    {
        return new Html5CanvasImageExporter();
    }
}
