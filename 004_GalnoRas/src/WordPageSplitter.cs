/*
 * Splits a word-processing document into separate documents, either by page ranges or by single
 * pages. Both paths open the stream through DocumentHolder3, attach a LayoutCollector before
 * updating page layout, extract pages with PageExtractor2 and wrap each part with CreateEntry.
 * Without a license only the first three parts are produced, and those are also passed through
 * ConvertStream.
 */
using System;
using System.IO;
using ZenbeMex.Layout;
using Document = ZenbeMex.Document;

internal sealed class WordPageSplitter : PageSplitter
{
    protected override EntryCollectionHolder SplitByLines(
        Stream stream,
        DocumentFormat format,
        string password,
        int[] ranges)
    {
        var result = new EntryCollectionHolder();
        var source = new WordsDocumentSource(format, password, false);

        using (var holder = new DocumentHolder3(stream, source, true))
        {
            var collector = new LayoutCollector(holder.arfk);
            holder.arfk.UpdatePageLayout();
            var extractor = new PageExtractor2(collector);
            int[] splitPoints = PageSplitter.BuildExclusiveSplitPoints(ranges, holder.__nd69e7396a7fcda315ace0351());

            // Consecutive split points bound each part with an exclusive end: points 1, 4 and 7
            // give pages 1 to 3 and 4 to 6, and fewer than two points give no part.
            for (int i = 1; i < splitPoints.Length; i++)
            {
                // When unlicensed, the loop keeps running but adds nothing once three entries
                // exist, so later parts are dropped without an error.
                if (result.GetEntries().Count < 3 || GalnoRas.Merger.License.IsLicensed)
                {
                    Document part = extractor.bpcw(splitPoints[i - 1], splitPoints[i] - 1);
                    StreamContext entry = CreateEntry(part, format);
                    result.GetEntries().Add(entry);
                }
            }

            collector.Document = null;
        }

        return result;
    }

    protected override EntryCollectionHolder SplitByPages(
        Stream stream,
        DocumentFormat format,
        string password,
        int[] pages)
    {
        var result = new EntryCollectionHolder();
        var source = new WordsDocumentSource(format, password, false);

        using (var holder = new DocumentHolder3(stream, source, true))
        {
            var collector = new LayoutCollector(holder.arfk);
            holder.arfk.UpdatePageLayout();
            var extractor = new PageExtractor2(collector);

            foreach (int page in pages)
            {
                if (result.GetEntries().Count < 3 || GalnoRas.Merger.License.IsLicensed)
                {
                    Document part = extractor.bpcw(page);
                    StreamContext entry = CreateEntry(part, format);
                    // The source page number is stored on the entry through SetLength.
                    entry.SetLength(page);
                    result.GetEntries().Add(entry);
                }
            }

            collector.Document = null;
        }

        return result;
    }

    private StreamContext CreateEntry(
        Document document,
        DocumentFormat format)
    {
        Stream stream = DocumentStreamHelper.ToStream(format, document);

        if (!GalnoRas.Merger.License.IsLicensed)
        {
            stream = DocumentStreamHelper.ConvertStream(stream, format, null);
        }

        StreamUtilities2.ResetPosition(stream);
        return new StreamContext(stream, format);
    }
}
