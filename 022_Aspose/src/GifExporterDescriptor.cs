/*
 * Descriptor that pairs GIF output with GifSaveState. CanExport checks only whether the options
 * are GifOptions and ignores the image. Each CreateInstance call returns a new exporter.
 */
using Aspose.PSD;
using Aspose.PSD.ImageOptions;

#pragma warning disable 108

internal sealed class GifExporterDescriptor : IImageExporterDescriptor
{
    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Gif;
        }
    }

    public bool CanExport(Image image, ImageOptionsBase options)
    {
        return options is GifOptions;
    }

    public IImageExporter CreateInstance()
    {
        return new GifSaveState();
    }
}

#pragma warning restore 108
