/*
 * Exporter descriptor that hands out a new PdfImageExporter per CreateInstance call. CanExport
 * accepts any PdfOptions request for a non-null image in one of fourteen listed source formats.
 * SupportedFormat reports five combined format flags.
 */
using Aspose.PSD;
using Aspose.PSD.ImageOptions;

#pragma warning disable 108

internal sealed class ExporterDescriptorSet : IImageExporterDescriptor
{
    public FileFormat SupportedFormat
    {
        get
        {
            return FileFormat.Jpeg | FileFormat.Png | FileFormat.Psd | FileFormat.Djvu | FileFormat.Emf;
        }
    }

    public bool CanExport(Image image, ImageOptionsBase options)
    {
        // The options type is tested first, and the null check comes before any FileFormat read,
        // so a null image returns false instead of throwing.
        return options is PdfOptions && image != null && (image.FileFormat == FileFormat.Djvu || image.FileFormat == FileFormat.Emf || image.FileFormat == FileFormat.Svg
            || image.FileFormat == FileFormat.Psd || image.FileFormat == FileFormat.Png || image.FileFormat == FileFormat.Jpeg || image.FileFormat == FileFormat.Jpeg2000
            || image.FileFormat == FileFormat.Bmp || image.FileFormat == FileFormat.Gif || image.FileFormat == FileFormat.Tiff
            || image.FileFormat == FileFormat.Webp || image.FileFormat == FileFormat.Dicom || image.FileFormat == FileFormat.Cdr || image.FileFormat == FileFormat.Ai);
    }

    public IImageExporter CreateInstance()
    {
        return new PdfImageExporter();
    }
}

#pragma warning restore 108
