using GalnoRas.Signature.Domain;

/// <summary>
/// Refines search results by verifying found QR-codes
/// </summary>
internal sealed class SearchResultProcessor3 : TypeCache<SearchResultProcessor3>, ISearchRefiner
{
    /// <summary>
    /// Each QR code found in the result is checked through the handler; the same result object is
    /// returned.
    /// </summary>
    public SearchResult Refine(SearchResult value, SearchResultWalker walker)
    {
        walker.VisitQrCodes(value, new BarcodeVerifier2.SearchHandler(ImageMatcher.CreateQrCodeSignature));
        return value;
    }
}
