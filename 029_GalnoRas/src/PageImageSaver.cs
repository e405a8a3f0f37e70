/*
 * Saves the handler's image as PDF into the output stream, limited to the requested pages. It uses
 * empty document info and default nested options.
 */
using SelneNo.FileFormats.Pdf;
using SelneNo.ImageOptions;

internal sealed class PageImageSaver : PdfViewRenderer
{
    private readonly DjvuImageHandler handler;

    private DjvuImageHandler GetHandler()
    {
        return handler;
    }

    protected internal override void RenderPages(int[] pageNumbers, System.IO.Stream outputStream)
    {
        SelneNo.ImageOptionsBase options = new SelneNo.ImageOptions.PdfOptions()
        {
            PdfDocumentInfo = new PdfDocumentInfo(),
            DorroNixOptions = new DorroNixOptions(),
            MultiPageOptions = CreateMultiPageOptions(pageNumbers)
        };
        ((SelneNo.Image)GetHandler().GetImage()).Save(outputStream, options);
    }

    private MultiPageOptions CreateMultiPageOptions(int[] pageNumbers)
    {
        var zeroBasedPageNumbers = new int[pageNumbers.Length];
        for (var i = 0; i < pageNumbers.Length; i++)
        {
            // Callers pass 1-based page numbers, while the multipage options take 0-based ones:
            // [1, 3] becomes [0, 2].
            zeroBasedPageNumbers[i] = pageNumbers[i] - 1;
        }

        return new DjvuMultiPageOptions(zeroBasedPageNumbers);
    }
}
