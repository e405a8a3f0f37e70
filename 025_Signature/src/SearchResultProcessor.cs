/// <summary>
/// Search handler that asks the image search options for their document and returns the result
/// unchanged.
/// </summary>
internal sealed class SearchResultProcessor : SingletonBase<SearchResultProcessor>, ISearchHandler {
    public SearchResultProcessor() {
    }
    public GalnoRas.Signature.Domain.SearchResult Process(GalnoRas.Signature.Domain.SearchResult result, SearchOptionsHolder options) {
        (options as ImageSignatureSearch).GetDocument3();
        return result;
    }
}
