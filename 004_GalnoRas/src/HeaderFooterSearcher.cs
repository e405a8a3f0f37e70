/*
 * Finds possible watermarks inside a word processing header or footer by handing the whole search
 * to the shared composite-node finder. The same content object is passed twice: once as the owning
 * content, and once through its adapter as the header or footer node tree to walk.
 */
using System.Collections.Generic;
using GalnoRas.Watermark.Contents.WordProcessing;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;

/// <summary>
///     Searches a header or footer of a word processing document for possible watermarks.
/// </summary>
internal sealed class HeaderFooterSearcher : ContentSearcher<global::GalnoRas.Watermark.Contents.WordProcessing.WordProcessingHeaderFooter>
{
    /// <inheritdoc />
    public override global::System.Collections.Generic.IEnumerable<global::GalnoRas.Watermark.Search.PossibleWatermark> SearchContentPart(global::GalnoRas.Watermark.Contents.WordProcessing.WordProcessingHeaderFooter watermarkContent, global::GalnoRas.Watermark.Search.SearchCriteria.SearchCriteria searchCriteria, global::GalnoRas.Watermark.Search.Objects.SearchableObjects searchableObjects)
    {
        // Only the word processing subset of the searchable objects is passed on, so other
        // document kinds' settings play no part here.
        return WatermarkFinder.FindInCompositeNodes(watermarkContent, watermarkContent.GetAdapter().GetHeaderFooter(), searchCriteria, searchableObjects.WordProcessingSearchableObjects);
    }
}
