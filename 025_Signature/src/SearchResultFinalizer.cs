/*
 * Returns the search result unchanged. holder must be a CellsSearchHandler, because any other
 * holder makes the Workbook read throw.
 */
using GalnoRas.Signature.Domain;

/// <summary>
/// Completes search results.
/// </summary>
internal sealed class SearchResultFinalizer : SingletonBase<SearchResultFinalizer>, ISearchHandler
{
    public SearchResult ApplyResult(SearchResult result, SearchOptionsHolder holder)
    {
        Aspose.Cells.Workbook workbook = (holder as CellsSearchHandler).Workbook;
        return result;
    }
}
