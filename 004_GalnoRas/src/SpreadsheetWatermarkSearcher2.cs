/*
 * Lazily yields candidate watermarks from a worksheet's shapes: each shape can yield itself and a
 * hyperlink candidate built from it, and each is kept only if its object kind is enabled and the
 * search criteria match.
 */
using System.Collections.Generic;
using GalnoRas.Watermark.Contents.Spreadsheet;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Search.Watermarks;

internal sealed class SpreadsheetWatermarkSearcher2 : ContentSearcher<SpreadsheetWorksheet>
{
    public override IEnumerable<PossibleWatermark> SearchContentPart(SpreadsheetWorksheet worksheet, GalnoRas.Watermark.Search.SearchCriteria.SearchCriteria searchCriteria, SearchableObjects searchableObjects)
    {
        // The loop runs only when shapes or hyperlinks are enabled; with neither flag set, nothing
        // is yielded.
        if ((searchableObjects.SpreadsheetSearchableObjects & (SpreadsheetSearchableObjects.Shapes | SpreadsheetSearchableObjects.Hyperlinks)) != 0)
        {
            foreach (SpreadsheetShape shape in worksheet.Shapes)
            {
                // A shape candidate is built even when only hyperlinks are enabled, because the
                // hyperlink candidate wraps it.
                SpreadsheetShapePossibleWatermark possibleWatermark = new SpreadsheetShapePossibleWatermark(shape, worksheet.Shapes);
                if ((searchableObjects.SpreadsheetSearchableObjects & SpreadsheetSearchableObjects.Shapes) != 0 && searchCriteria.Matches(possibleWatermark))
                {
                    yield return possibleWatermark;
                }
                if ((searchableObjects.SpreadsheetSearchableObjects & SpreadsheetSearchableObjects.Hyperlinks) != 0)
                {
                    HyperlinkPossibleWatermark hyperlinkFileWatermark = new HyperlinkPossibleWatermark(possibleWatermark, shape);
                    if (searchCriteria.Matches(hyperlinkFileWatermark))
                    {
                        yield return hyperlinkFileWatermark;
                    }
                }
            }
        }
    }
}
