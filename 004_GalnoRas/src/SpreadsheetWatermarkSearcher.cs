/*
 * Yields at most one possible watermark per worksheet. That candidate is the background image,
 * returned when background search is enabled in the searchable-object flags, the image exists and
 * it meets the criteria.
 */
using System.Collections.Generic;
using GalnoRas.Watermark.Contents.Spreadsheet;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Search.Watermarks;

internal sealed class SpreadsheetWatermarkSearcher : ContentSearcher<SpreadsheetWorksheet>
{
    public override IEnumerable<PossibleWatermark> SearchContentPart(SpreadsheetWorksheet container, GalnoRas.Watermark.Search.SearchCriteria.SearchCriteria criteria, SearchableObjects searchableObjects)
    {
        var blocks = container;
        var so = searchableObjects;
        var sc = criteria;

        // Checking Worksheet background image
        if ((so.SpreadsheetSearchableObjects & SpreadsheetSearchableObjects.WorksheetBackgrounds) != 0 && blocks.BackgroundImage != null)
        {
            // Reached only when the WorksheetBackgrounds bit is set, whatever other flags are set,
            // and the worksheet has a background image.
            var pw = new SpreadsheetBackgroundPossibleWatermark(blocks);

            // Check against criteria
            if (sc.Matches(pw))
            {
                yield return pw;
            }
        }

        // This is an iterator, so none of the checks run until the result is enumerated.
        yield break;
    }
}
