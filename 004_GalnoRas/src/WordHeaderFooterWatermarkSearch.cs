/*
 * Finds possible watermarks for a word-processing header or footer by passing the shapes of its
 * section to WatermarkFinder, together with the header or footer and the word-processing
 * searchable objects.
 */
using System.Collections.Generic;
using GalnoRas.Watermark.Contents.WordProcessing;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using GalnoRas.Watermark.Search.SearchCriteria;

internal sealed class WordHeaderFooterWatermarkSearch : ContentSearcher<WordProcessingHeaderFooter>
{
    public override IEnumerable<PossibleWatermark> SearchContentPart(WordProcessingHeaderFooter content, SearchCriteria criteria, SearchableObjects searchableObjects)
    {
        return WatermarkFinder.FindInShapes(content.Section.Shapes,
            content, criteria, searchableObjects.WordProcessingSearchableObjects);
    }
}
