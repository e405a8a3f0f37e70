/*
 * Exports the whole image payload to PDF in a single save and ignores the requested page indices.
 * The default replacement font is taken from the base class's PDF options.
 */
using System.IO;

internal sealed class PdfImageExporter : PdfViewRenderer
{
    private readonly AiFileHandler _metadataProvider;
    private AiFileHandler MetadataProvider
    {
        get { return _metadataProvider; }
    }

    protected internal override void RenderPages(int[] _ /* we don't need the index for the PDF conversion */, Stream stream)
    {
        var pdfOptions = new Aspose.PSD.ImageOptions.PdfOptions();
        pdfOptions.DorroNixOptions = new Aspose.PSD.FileFormats.Pdf.DorroNixOptions();

        // The local pdfOptions shadows the inherited field, so this.pdfOptions is needed to reach
        // the caller-supplied font name.
        pdfOptions.DefaultReplacementFont = this.pdfOptions.DefaultFontName;

        MetadataProvider.Payload.Save(stream, pdfOptions);
    }
}
