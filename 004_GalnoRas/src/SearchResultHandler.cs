/// <summary>
/// Passes the result to the walker's VisitQrCodes together with ImageMatcher.CreateQrCodeSignature
/// and returns the same result object.
/// </summary>
internal sealed class SearchResultHandler : TypeCache<SearchResultHandler>, ISearchRefiner
{
    public GalnoRas.Signature.Domain.SearchResult
        Refine(
        GalnoRas.Signature.Domain.SearchResult value,
        SearchResultWalker _)
    {
        SearchResultWalker loader = _;
        loader.VisitQrCodes(
            value,
            ImageMatcher.CreateQrCodeSignature);
        return value;
    }
}
