/*
 * Adapts the type-agnostic watermark searcher contract to subclasses that each handle one content
 * part type: FindWatermarks casts the part to TContentPart and delegates to SearchContentPart, and
 * GetSearchResultType reports that type.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Search;
using GalnoRas.Watermark.Search.Objects;
using SearchCriteria = GalnoRas.Watermark.Search.SearchCriteria.SearchCriteria;

internal abstract class ContentSearcher<TContentPart> : IWatermarkSearcher where TContentPart : ContentPart
{
    public abstract IEnumerable<PossibleWatermark> SearchContentPart(TContentPart part, SearchCriteria criteria, SearchableObjects objects);

    public Type GetSearchResultType()
    {
        return typeof(TContentPart);
    }

    public IEnumerable<PossibleWatermark> FindWatermarks(ContentPart part, SearchCriteria criteria, SearchableObjects objects)
    {
        // A part of any other type throws InvalidCastException at this cast.
        return SearchContentPart((TContentPart)part, criteria, objects);
    }
}
