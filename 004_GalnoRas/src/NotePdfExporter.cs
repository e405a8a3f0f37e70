/*
 * Exports chosen pages of a note document to PDF, taking 1-based page numbers. A contiguous
 * selection is written with one Save call that carries a start index and page count. Any other
 * selection is saved page by page into memory streams, each reloaded as a PDF and appended to a
 * blank document, which is then written to the output stream. Both paths apply license
 * restrictions to the source document before the final write.
 */
using System;
using System.IO;

internal sealed class NotePdfExporter : ImageExporterBase
{
    private readonly ImageDocument propertyCollection;

    private ImageDocument getCollection()
    {
        return propertyCollection;
    }

    protected internal override void ExportPages(int[] propertyTagsToCreate, Stream attachStream)
    {
        // Only a contiguous selection can be described by a single start index and count; any
        // other set, such as {1,3}, needs the per-page merge.
        if (PageRange.IsContinuous(propertyTagsToCreate))
        {
            PageRange builder = new PageRange(propertyTagsToCreate);
            storeProperties(builder, attachStream);
            return;
        }

        storeProperties(propertyTagsToCreate, attachStream);
    }

    /// <summary>
    /// Pages are appended in array order, so the output follows the caller's order and repeats
    /// duplicates; every stream and document, the merged one included, is disposed in the finally
    /// block even when a save fails.
    /// </summary>
    private void storeProperties(int[] propertyTagsToCreate, Stream attachStream)
    {
        var disposables = new System.Collections.Generic.List<IDisposable>();

        DraneZo.Document newDocument = PdfViewHandler.CreateBlankDocument();
        disposables.Add(newDocument);

        try
        {
        for (int propertyTag = 1; propertyTag <= propertyTagsToCreate.Length; propertyTag++)
        {
            // Page numbers are 1-based; e.g. 3 becomes page index 2, saved as a single page.
            int pageTag = propertyTagsToCreate[propertyTag - 1] - 1;
            var saveOptions = this.createPdfSaveOptions(pageTag, 1);

            var stream = new MemoryStream();
            disposables.Add(stream);
            getCollection().GetDocument().Save(stream, saveOptions);

            DraneZo.Document document = PdfViewHandler.LoadPdf(stream);
            disposables.Add(document);
            // The loaded single-page document is not disposed here; it stays open until the
            // finally block, after the merged document has been saved.
            newDocument.Pages.Add(document.Pages);
        }

        DocumentGuard.ApplyLicenseRestrictions(getCollection().GetDocument(), LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
        newDocument.Save(attachStream);
        }
        finally
        {
        foreach (var disposable in disposables)
        {
            disposable.Dispose();
        }
        }
    }

    private void storeProperties(PageRange attach, Stream attachStream)
    {
        Aspose.Note.Saving.PdfSaveOptions saveOptions = createPdfSaveOptions(attach.GetStartIndex(), attach.GetCount());
        DocumentGuard.ApplyLicenseRestrictions(getCollection().GetDocument(), LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
        getCollection().GetDocument().Save(attachStream, saveOptions);
    }

    private Aspose.Note.Saving.PdfSaveOptions createPdfSaveOptions(int pageIndex, int numberOfPages)
    {
        Aspose.Note.Saving.PdfSaveOptions saveOptions = new Aspose.Note.Saving.PdfSaveOptions();
        saveOptions.ImageCompression = (Aspose.Note.Saving.Pdf.PdfImageCompression)6;
        saveOptions.PageIndex = pageIndex;
        saveOptions.PageCount = numberOfPages;
        // A custom font subsystem is set only when a default font name is configured and resolves
        // to a font file; otherwise the save options keep their own font setting.
        if (!string.IsNullOrEmpty(FontSettings2.DefaultFontName))
        {
            string fontPath = FontResolver.FindFontFile(FontSettings2.DefaultFontName);
            if (!string.IsNullOrEmpty(fontPath))
            {
                saveOptions.FontsSubsystem = new Aspose.Note.Fonts.DocumentFontsSubsystem(fontPath, null);
            }
        }

        saveOptions.PageSplittingAlgorithm = new Aspose.Note.Saving.KeepSolidObjectsAlgorithm(150);
        return saveOptions;
    }
}
