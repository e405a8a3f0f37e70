/*
 * Saves the selected pages of the word-processing viewer's payload to a PDF stream.
 */
using System.IO;

internal sealed class WordPdfPageWriter : PdfViewRenderer
{
    readonly WordDocumentViewer viewer;

    WordDocumentViewer Viewer() => viewer;

    protected internal override void RenderPages(int[] pageNumbers, Stream output)
    {
        // ZenbeMex PageSet takes zero-based page indexes.
        var zeroBased = IndexArrays.ToZeroBased(pageNumbers);
        var saveOptions = new ZenbeMex.Saving.PdfSaveOptions { PageSet = new ZenbeMex.Saving.PageSet(zeroBased) };
        // Fields are updated on the document beforehand according to the options, so the save is
        // told not to update them again.
        Viewer().UpdateDocumentFields(pdfOptions.WordProcessingOptions.UpdateFields);
        saveOptions.UpdateFields = false;
        saveOptions.ProgressCallback = Viewer().CreateSavingCallback();
        Viewer().Payload().Save(output, saveOptions);
    }
}
