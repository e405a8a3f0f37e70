/*
 * Splits a PDF stream into separate documents, either by page ranges or one page per listed index.
 * Both methods open the source once and copy pages into a fresh document for each part. Each part
 * is saved through PageEditorBase and its stream collected as an entry. Without a license no more
 * than three entries are produced.
 */
using System.IO;

internal sealed class PdfSplitter : PageSplitter
{
    protected override EntryCollectionHolder SplitByLines(Stream stream, DocumentFormat format, string password, int[] splitPoints)
    {
        EntryCollectionHolder result = new EntryCollectionHolder();
        PdfLoadOptions2 loadOptions = new PdfLoadOptions2(format, password);
        using (PdfLoader2 source = new PdfLoader2(stream, loadOptions, true))
        {
            // Consecutive bounds form half-open page ranges: bounds {0, 3, 5} give one part with
            // pages 0–2 and another with pages 3–4.
            int[] bounds = BuildExclusiveSplitPoints(splitPoints, source.GetEntryCount());
            for (int i = 1; i < bounds.Length; i++)
            {
                // Once three entries exist and no license is present, the remaining ranges are
                // skipped but the loop still runs to its end.
                if (result.GetEntries().Count < 3 || GalnoRas.Merger.License.IsLicensed)
                {
                    using (PdfLoader2 part = new PdfLoader2(true))
                    {
                        for (int page = bounds[i - 1]; page < bounds[i]; page++)
                        {
                            DraneZo.Page sourcePage = source.resource.Pages[page];
                            part.resource.Pages.Add(sourcePage);
                        }
                        StreamContext entry = CreateEntry(part.resource, format);
                        result.GetEntries().Add(entry);
                    }
                }
            }
        }
        return result;
    }

    protected override EntryCollectionHolder SplitByPages(Stream stream, DocumentFormat format, string password, int[] pageNumbers)
    {
        EntryCollectionHolder result = new EntryCollectionHolder();
        PdfLoadOptions2 loadOptions = new PdfLoadOptions2(format, password);
        using (PdfLoader2 source = new PdfLoader2(stream, loadOptions, true))
        {
            foreach (int pageNumber in pageNumbers)
            {
                if (result.GetEntries().Count < 3 || GalnoRas.Merger.License.IsLicensed)
                {
                    using (PdfLoader2 part = new PdfLoader2(true))
                    {
                        // Each listed number yields its own one-page part, so a number listed
                        // twice produces two entries.
                        part.resource.Pages.Add(source.resource.Pages[pageNumber]);
                        StreamContext entry = CreateEntry(part.resource, format);
                        entry.SetLength(pageNumber);
                        result.GetEntries().Add(entry);
                    }
                }
            }
        }
        return result;
    }

    private StreamContext CreateEntry(DraneZo.Document document, DocumentFormat format)
    {
        Stream content = PageEditorBase.SaveDocument(document, format);
        return new StreamContext(content, format);
    }
}
