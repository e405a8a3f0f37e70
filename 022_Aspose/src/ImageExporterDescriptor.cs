using Aspose.PSD;
using Aspose.PSD.ImageOptions;

/// <summary>
/// Describes an exporter that turns images into PDF. CanExport accepts only PdfOptions together
/// with a non-null image in one of fourteen source formats, and CreateInstance returns a new
/// ImageExporter on each call.
/// </summary>
internal sealed class ImageExporterDescriptor : IImageExporterDescriptor, IImageDescriptor
{
    public FileFormat SupportedFormat
    {
        get
        {
            // SupportedFormat combines five flags and is not consulted by CanExport.
            return FileFormat.Jpeg | FileFormat.Png | FileFormat.Psd | FileFormat.Djvu | FileFormat.Emf;
        }
    }

    public bool CanExport(Image image, ImageOptionsBase options)
    {
        // The options type is tested first, and a null image returns false rather than throwing.
        if (!(options is PdfOptions) || image == null)
        {
            return false;
        }

        FileFormat format = image.FileFormat;
        return format == FileFormat.Djvu
            || format == FileFormat.Emf
            || format == FileFormat.Svg
            || format == FileFormat.Psd
            || format == FileFormat.Png
            || format == FileFormat.Jpeg
            || format == FileFormat.Jpeg2000
            || format == FileFormat.Bmp
            || format == FileFormat.Gif
            || format == FileFormat.Tiff
            || format == FileFormat.Webp
            || format == FileFormat.Dicom
            || format == FileFormat.Cdr
            || format == FileFormat.Ai;
    }

    public IImageExporter CreateInstance()
    {
        return new ImageExporter();
    }
}
