/*
 * Yields each hyperlink of a worksheet that the search criteria accept, wrapped as a possible
 * watermark. It does so only when hyperlinks are among the requested spreadsheet objects.
 */
using GalnoRas.Watermark.Contents.Spreadsheet;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Search.SearchCriteria;
using GalnoRas.Watermark.Search.Watermarks;
using System.Collections.Generic;

/// <summary>
/// Searches the hyperlinks of a spreadsheet worksheet for possible watermarks.
/// </summary>
internal sealed class SpreadsheetWatermarkSearcher3 : ContentSearcher<SpreadsheetWorksheet>
{
    public override IEnumerable<PossibleWatermark> SearchContentPart(SpreadsheetWorksheet part,
        SearchCriteria searchCriteria, SearchableObjects searchableObjects)
    {
        // Bit-flag test: Hyperlinks must be set in the mask, and other set flags don't matter. If
        // it is unset, nothing is yielded.
        if ((searchableObjects.SpreadsheetSearchableObjects &
             SpreadsheetSearchableObjects.Hyperlinks) == SpreadsheetSearchableObjects.Hyperlinks)
        {
            foreach (var hyperlink in part.GetNativeWorksheet().Hyperlinks)
            {
                var possibleWatermark = new SpreadsheetHyperlinkPossibleWatermark(part, hyperlink);
                if (searchCriteria.Matches(possibleWatermark))
                {
                    // Results are yielded lazily, so hyperlinks are read only as the caller
                    // enumerates.
                    yield return possibleWatermark;
                }
            }
        }
    }
}
