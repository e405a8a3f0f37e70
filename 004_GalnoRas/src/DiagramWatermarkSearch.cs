/*
 * Yields diagram header and footer slots as possible watermarks, but only when the
 * searchable-object flags include HeadersFooters. Each slot is wrapped in a
 * DiagramHeaderFooterPossibleWatermark and kept only if the search criteria match it.
 */
using GalnoRas.Watermark.Contents.Diagram;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Search.SearchCriteria;
using GalnoRas.Watermark.Search.Watermarks;

using System.Collections.Generic;

internal sealed class DiagramWatermarkSearch : ContentSearcher<DiagramContent>
{
    public override IEnumerable<PossibleWatermark> SearchContentPart(DiagramContent content, SearchCriteria searchCriteria, SearchableObjects searchableObjects)
    {
        // This is a bitwise test, so flag sets without HeadersFooters yield an empty sequence.
        if ((searchableObjects.DiagramSearchableObjects & DiagramSearchableObjects.HeadersFooters) != 0)
        {
            int i = 0;
            // Casts the values 0 through 5 inclusive to DiagramHeaderFooterKey, so six slots are
            // tried for each content.
            while (i <= 5)
            {
                var possWatermark = new DiagramHeaderFooterPossibleWatermark(content, (DiagramHeaderFooterKey)i);
                if (searchCriteria.Matches(possWatermark))
                {
                    yield return possWatermark;
                }

                i++;
            }
        }
    }
}
