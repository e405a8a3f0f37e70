/*
 * Splits a note document into several smaller ones, either by ranges of consecutive pages or by a
 * list of single page numbers. Each piece is a new empty document into which deep clones of the
 * chosen source pages are appended, then saved to a stream entry while still open. Unless the
 * merger license is active, pieces after the first three are skipped without error.
 */
using System.IO;
using Aspose.Note;

internal sealed class NoteSplitter : PageSplitter
{
    protected override EntryCollectionHolder SplitByLines(Stream stream, DocumentFormat sliceOptions, string password, int[] ranges)
    {
        var result = new EntryCollectionHolder();
        var loadOptions = new NoteLoadOptions2(sliceOptions, password);
        using (var master = new NoteDocumentWrapper(stream, loadOptions, true))
        {
            var pages = master.resource.GetChildNodes<Page>();
            var offsetRanges = BuildInclusiveSplitPoints(ranges, master.GetEntryCount());
            // Consecutive split points act as a half-open range of zero-based page indexes, so
            // points {0, 2, 5} yield pages 0-1 and then pages 2-4.
            for (var i = 1; i < offsetRanges.Length; i++)
            {
                if ((result.GetEntries().Count < 3) || GalnoRas.Merger.License.IsLicensed)
                {
                    using (var doc = new NoteDocumentWrapper(true))
                    {
                        for (var k = offsetRanges[i - 1]; k < offsetRanges[i]; k++)
                        {
                            var page = pages[k];
                            // Cloning deeply leaves the master's pages where they are.
                            doc.resource.AppendChildLast(page.Clone(true));
                        }
                        var docResult = CreateEntry(doc.resource, sliceOptions);
                        result.GetEntries().Add(docResult);
                    }
                }
            }
        }
        return result;
    }

    protected override EntryCollectionHolder SplitByPages(Stream stream, DocumentFormat sliceOptions, string password, int[] pages)
    {
        var result = new EntryCollectionHolder();
        var loadOptions = new NoteLoadOptions2(sliceOptions, password);
        using (var master = new NoteDocumentWrapper(stream, loadOptions, true))
        {
            var allPages = master.resource.GetChildNodes<Page>();
            foreach (var pageNumber in pages)
            {
                if ((result.GetEntries().Count < 3) || GalnoRas.Merger.License.IsLicensed)
                {
                    using (var doc = new NoteDocumentWrapper(true))
                    {
                        // Page numbers are 1-based, so page 1 is index 0.
                        var page = allPages[pageNumber - 1];
                        doc.resource.AppendChildLast(page.Clone(true));
                        var docResult = CreateEntry(doc.resource, sliceOptions);
                        // SetLength stores the source page number on the entry.
                        docResult.SetLength(pageNumber);
                        result.GetEntries().Add(docResult);
                    }
                }
            }
        }
        return result;
    }

    private StreamContext CreateEntry(Document node, DocumentFormat sliceOptions)
    {
        return new StreamContext(NoteSaveHelper.SaveToStream(node, sliceOptions), sliceOptions);
    }
}
