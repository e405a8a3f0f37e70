/*
 * A search step that calls GetDocument3 on the holder viewed as an ImageSignatureSearch, ignores
 * the return value and hands the result back unchanged.
 */
using GalnoRas.Signature.Domain;

internal sealed class CleanupSearcher : SingletonBase<CleanupSearcher>, ISearchHandler
{
    public SearchResult Search(SearchResult result, SearchOptionsHolder holder)
    {
        (holder as ImageSignatureSearch).GetDocument3();
        return result;
    }
}
