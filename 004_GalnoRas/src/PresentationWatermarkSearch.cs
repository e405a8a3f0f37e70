/*
 * Yields the watermark candidates found in a slide's charts, controlled by the caller's
 * searchable-object flags. Each chart becomes a background candidate, and when hyperlinks are
 * requested that candidate is wrapped into hyperlink candidates for two action types. Only
 * candidates that pass the search criteria are yielded, and the results are produced lazily as the
 * caller enumerates.
 */
using System.Collections.Generic;
using GalnoRas.Watermark.Contents.Presentation;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Search.SearchCriteria;
using GalnoRas.Watermark.Search.Watermarks;

/// <summary>
/// Searches watermark inside slides.
/// </summary>
internal sealed class PresentationWatermarkSearch : ContentSearcher<PresentationBaseSlide>
{
    /// <summary>
    /// Gets all possible watermarks for slides.
    /// </summary>
    public override IEnumerable<PossibleWatermark> SearchContentPart(PresentationBaseSlide slide, SearchCriteria searchCriteria, SearchableObjects searchableObjects)
    {
        // Charts are visited if either flag is set, because hyperlink candidates are built on top
        // of the chart background candidate.
        if ((searchableObjects.PresentationSearchableObjects & (PresentationSearchableObjects.ChartsBackgrounds | PresentationSearchableObjects.Hyperlinks)) != 0)
        {
            foreach (var chart in slide.Charts)
            {
                var possibleWatermark = new PresentationChartBackgroundPossibleWatermark(chart);

                // check if the possible watermark satisfies the search criteria
                if ((searchableObjects.PresentationSearchableObjects & PresentationSearchableObjects.ChartsBackgrounds) != 0 && searchCriteria.Matches(possibleWatermark))
                {
                    yield return possibleWatermark;
                }

                if ((searchableObjects.PresentationSearchableObjects & PresentationSearchableObjects.Hyperlinks) != 0)
                {
                    // Steps through two consecutive action types, MouseClick and the one after it,
                    // and tests one hyperlink candidate for each.
                    for (var actionType = PresentationHyperlinkActionType.MouseClick; actionType <= PresentationHyperlinkActionType.MouseClick + 1; ++actionType)
                    {
                        var watermark = new PresentationHyperlinkPossibleWatermark(possibleWatermark, chart, actionType);
                        if (searchCriteria.Matches(watermark)) { yield return watermark; }
                    }
                }
            }
        }
    }
}
