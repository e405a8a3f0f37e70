/*
 * Describes the PDF exporter: constructing it registers the pdf extension with a PdfOptions
 * instance under FileFormat.Unknown, CanExport accepts only PdfOptions, and CreateInstance returns
 * a new PdfImageExporter2.
 */
using SelneNo;
using SelneNo.ImageOptions;

/// <summary>
/// Represents PDF image exporter.
/// </summary>
internal sealed class PdfExporterDescriptor : IImageExporterDescriptor
{
    internal PdfExporterDescriptor() => ImageOptionsRegistry.RegisterExtensionOptions(@"pdf", new PdfOptions(), FileFormat.Unknown);

    public FileFormat SupportedFormat => FileFormat.Jpeg | FileFormat.Png | FileFormat.Psd | FileFormat.Djvu | FileFormat.Emf;

    public bool CanExport(Image image, ImageOptionsBase imageOptions) => imageOptions is PdfOptions;

    public IImageExporter CreateInstance() => new PdfImageExporter2();
}
