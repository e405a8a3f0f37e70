/*
 * Finds possible watermarks in a content part that match search criteria over the given searchable
 * objects. It also reports the Type of search result it produces.
 */
using System;
using System.Collections.Generic;

internal interface IWatermarkSearcher
{
    Type GetSearchResultType();

    IEnumerable<GalnoRas.Watermark.Search.PossibleWatermark> FindWatermarks(
        GalnoRas.Watermark.Contents.ContentPart part,
        GalnoRas.Watermark.Search.SearchCriteria.SearchCriteria criteria,
        GalnoRas.Watermark.Search.Objects.SearchableObjects searchableObjects);
}
