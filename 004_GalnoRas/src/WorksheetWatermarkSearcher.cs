/*
 * Lazily yields candidate watermarks from each chart of a worksheet: the chart's background and
 * its hyperlink. Each kind is gated by its own searchable-object flag, and every candidate must
 * also pass the search criteria.
 */
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Spreadsheet;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Search.SearchCriteria;
using GalnoRas.Watermark.Search.Watermarks;
using System.Collections.Generic;

internal sealed class WorksheetWatermarkSearcher : ContentSearcher<SpreadsheetWorksheet>
{
    public override IEnumerable<PossibleWatermark> SearchContentPart(SpreadsheetWorksheet worksheet, SearchCriteria criteria, SearchableObjects searchableObjects)
    {
        // When neither flag is set, no chart is visited at all.
        if ((searchableObjects.SpreadsheetSearchableObjects & (SpreadsheetSearchableObjects.ChartsBackgrounds | SpreadsheetSearchableObjects.Hyperlinks)) == 0)
        {
            yield break;
        }

        foreach (SpreadsheetChart chart in worksheet.Charts)
        {
            var chartWatermark = new SpreadsheetChartBackgroundPossibleWatermark(chart);
            if ((searchableObjects.SpreadsheetSearchableObjects & SpreadsheetSearchableObjects.ChartsBackgrounds) != 0 && criteria.Matches(chartWatermark))
            {
                yield return chartWatermark;
            }

            if ((searchableObjects.SpreadsheetSearchableObjects & SpreadsheetSearchableObjects.Hyperlinks) != 0)
            {
                // The hyperlink candidate wraps the background candidate, which is built for every
                // chart even when background search is off.
                var hyperlinkWatermark = new HyperlinkPossibleWatermark(chartWatermark, (IHyperlinkHolder)chart);
                if (criteria.Matches(hyperlinkWatermark))
                {
                    yield return hyperlinkWatermark;
                }
            }
        }
    }
}
