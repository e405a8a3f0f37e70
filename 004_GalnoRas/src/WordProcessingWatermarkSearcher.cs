/*
 * Searches one word processing section for possible watermarks by passing the section, its native
 * section, the criteria and only the word processing subset of searchable objects to the shared
 * composite node finder.
 */
using System.Collections.Generic;
using GalnoRas.Watermark.Contents.WordProcessing;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Search.SearchCriteria;

internal sealed class WordProcessingWatermarkSearcher : ContentSearcher<WordProcessingSection>
{
    public override IEnumerable<PossibleWatermark> SearchContentPart(WordProcessingSection section, SearchCriteria searchCriteria, SearchableObjects searchableObjects)
    {
        return
            WatermarkFinder.FindInCompositeNodes(
                section,
                section.GetNativeSection(),
                searchCriteria,
                searchableObjects.WordProcessingSearchableObjects);
    }
}
