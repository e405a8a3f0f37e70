using System.IO;
using ZenbeMex.Layout;

/// <summary>
/// Rebuilds a document page by page with two pages swapped
/// </summary>
internal sealed class PageLayoutMerger : DocumentStreamHelper, IStreamTransform2
{
    /// <summary>
    /// Rebuilds the document with the two pages given by the size settings exchanged
    /// </summary>
    /// <param name="stream">a stream of caller document</param>
    /// <param name="pageSize">the settings naming the pages to exchange</param>
    /// <returns>returns the rebuilt document stream</returns>
    public Stream SwapFirstAndLastSlide(Stream stream, PageSize2 pageSize)
    {
        var source = new WordsDocumentSource(pageSize.GetPayload(), pageSize.GetName(), false);

        using (var holder = new DocumentHolder3(stream, source, true))
        {
            var collector = new LayoutCollector(holder.Document);
            // Layout must be built before pages are extracted, so that the collector can map nodes
            // to page numbers.
            holder.Document.UpdatePageLayout();

            var extractor = new PageExtractor2(collector);
            ZenbeMex.Document outputDoc = null;

            // Pages are numbered from 1. The width and height settings name the two pages to
            // exchange, and every other page keeps its place. For example, width 2 and height 5
            // give the order 1,5,3,4,2.
            for (var i = 1; i <= holder.Document.PageCount; i++)
            {
                ZenbeMex.Document page;
                if (i == pageSize.GetWidth())
                {
                    page = extractor.ExtractPage(pageSize.GetHeight());
                }
                else if (i == pageSize.GetHeight())
                {
                    page = extractor.ExtractPage(pageSize.GetWidth());
                }
                else
                {
                    page = extractor.ExtractPage(i);
                }

                // outputDoc starts as null and gains one extracted page on each pass.
                outputDoc = DocumentStreamHelper.MergeDocuments(outputDoc, page);
            }

            collector.Document = null;
            outputDoc = DocumentStreamHelper.ExtractFirstPages(outputDoc);

            Stream output = DocumentStreamHelper.ToStream(pageSize.GetPayload(), outputDoc);
            if (!GalnoRas.Merger.License.IsLicensed)
            {
                return DocumentStreamHelper.ConvertStream(output, pageSize.GetPayload(), pageSize.GetName());
            }

            return output;
        }
    }
}
