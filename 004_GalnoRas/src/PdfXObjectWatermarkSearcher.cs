using System.Collections.Generic;
using GalnoRas.Watermark.Contents.Pdf;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Search.SearchCriteria;
using GalnoRas.Watermark.Search.Watermarks;

/// <summary>
/// Possible watermark searcher for XObjects in PDF pages.
/// </summary>
internal sealed class PdfXObjectWatermarkSearcher : ContentSearcher<PdfPage>
{
    /// <summary>
    /// Searches the possible watermarks and returns enumeration with all of them.
    /// </summary>
    /// <param name="page">Page to search watermarks at.</param>
    /// <param name="criteria">Criteria for search.</param>
    /// <param name="searchableObjects">Objects that must be searching for watermarks.</param>
    /// <returns>Enumerable of possible watermarks.</returns>
    public override IEnumerable<PossibleWatermark> SearchContentPart(PdfPage page, SearchCriteria criteria, SearchableObjects searchableObjects)
    {
        // Yields nothing unless XObjects are among the searchable PDF objects. Because this is an
        // iterator, the check runs only when enumeration starts.
        if ((searchableObjects.PdfSearchableObjects & PdfSearchableObjects.XObjects) == 0)
        {
            yield break;
        }

        for (var i = 0; i < page.XObjects.Count; ++i)
        {
            // Each candidate also receives the page's whole XObject collection. Only candidates
            // matching the criteria are yielded.
            var possibleWatermark = new PdfXObjectPossibleWatermark(page.XObjects[i], page.XObjects);
            if (!criteria.Matches(possibleWatermark))
            {
                continue;
            }

            yield return possibleWatermark;
        }
    }
}
