/*
 * Saves a chosen set of the viewer's document pages to a stream as PDF. The page numbers go
 * through ArrayHelpers.DecrementEach before they become the PageSet, and the save reports progress
 * through a callback the viewer creates.
 */
using System.IO;

internal sealed class PdfPageSaver : ImageExporterBase
{
    private readonly WordsDocumentViewer viewer;

    private WordsDocumentViewer GetViewer()
    {
        return this.viewer;
    }

    protected internal override void SavePages(int[] a, System.IO.Stream b)
    {
        int[] pages = ArrayHelpers.DecrementEach(a);
        ZenbeMex.Saving.PdfSaveOptions options = new ZenbeMex.Saving.PdfSaveOptions();
        options.PageSet = new ZenbeMex.Saving.PageSet(pages);
        options.ProgressCallback = this.GetViewer().CreateSavingCallback();
        this.GetViewer().GetDocument().Save(b, options);
    }
}
