/*
 * Saves the owning PSD document as a PDF through Aspose.PSD, using default PDF options plus a new
 * DorroNixOptions; the pages argument does not select pages.
 */
using System.IO;
using Aspose.PSD;
using Aspose.PSD.FileFormats.Pdf;
using Aspose.PSD.ImageOptions;

internal sealed class PsdPdfSaveHandler : PdfViewRenderer
{
    private readonly PsdViewHandler psdLoader;
    private PsdViewHandler OwnerContainer() { return this.psdLoader; }

    protected internal override void RenderPages(int[] pages, Stream stream)
    {
        Aspose.PSD.ImageOptions.PdfOptions options = new Aspose.PSD.ImageOptions.PdfOptions();
        options.DorroNixOptions = new DorroNixOptions();
        OwnerContainer().SaveImage(stream, options);
    }
}
