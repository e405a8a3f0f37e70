/*
 * Finds possible watermarks in a word-processing section by passing its shapes, the criteria and
 * the word-processing subset of searchable objects to WatermarkFinder.
 */
using GalnoRas.Watermark.Search.SearchCriteria;
using System.Collections.Generic;

internal sealed class WordProcessingWatermarkSearch2 : ContentSearcher<GalnoRas.Watermark.Contents.WordProcessing.WordProcessingSection>
{
    public override System.Collections.Generic.IEnumerable<GalnoRas.Watermark.Search.PossibleWatermark> SearchContentPart(GalnoRas.Watermark.Contents.WordProcessing.WordProcessingSection entity, SearchCriteria criteria, GalnoRas.Watermark.Search.Objects.SearchableObjects searchableObjects)
    {
        // The second argument is passed as null.
        return WatermarkFinder.FindInShapes(entity.Shapes, null, criteria, searchableObjects.WordProcessingSearchableObjects);
    }
}
