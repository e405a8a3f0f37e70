/*
 * Builds one new document from pages picked out of several sources and returns it saved in the
 * requested format. Settings from every source are applied to the target first. Then each source
 * is loaded in turn, its chosen pages are appended, and per-page settings are copied over. All
 * loaded sources stay open until the target has been finalized and saved.
 */
using System.Collections.Generic;
using System.IO;
using DraneZo;

internal sealed class PdfStreamMerger : PageEditorBase, IStreamProvider3
{
    public Stream MergeWorkbooks(List<SourceItem> sources, DocumentFormat format)
    {
        using (PdfLoader2 target = new PdfLoader2(true))
        {
            for (int index = 0; index < sources.Count; ++index)
            {
                PageEditorBase.ApplySourceSettings(target.resource, sources[index]);
            }
            // Each loaded source is added here right after it is created, so the finally block
            // disposes it even if a later step throws.
            List<System.IDisposable> opened = new List<System.IDisposable>();
            try
            {
                for (int index1 = 0; index1 < sources.Count; ++index1)
                {
                    SourceItem source = sources[index1];
                    Stream stream = source.GetStream();
                    PdfLoadOptions2 loadOptions = new PdfLoadOptions2(format, source.GetOptions());
                    PdfLoader2 pdfDocument = new PdfLoader2(stream, loadOptions, true);
                    opened.Add(pdfDocument);
                    // GetPageIndexes receives the page count, and each index it yields is used
                    // both to pick the page and to copy that page's settings.
                    foreach (int pageIndex in source.GetPageIndexes(pdfDocument.resource.Pages.Count))
                    {
                        Page page = target.resource.Pages.Add(pdfDocument.resource.Pages[pageIndex]);
                        PageEditorBase.CopyPageSettings(target.resource, pageIndex, pdfDocument.resource, page);
                    }
                }
                PageEditorBase.FinalizeDocument(target.resource);
                // The stream is produced inside the using block, before the target is disposed.
                return PageEditorBase.SaveDocument(target.resource, format);
            }
            finally
            {
                // Disposes in reverse order of loading, on success and on failure alike.
                for (int index2 = opened.Count - 1; index2 >= 0; --index2)
                {
                    opened[index2].Dispose();
                }
            }
        }
    }
}
