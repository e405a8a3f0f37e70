/// <summary>
/// Refines a search result by having the walker visit its barcodes with a handler built on
/// ImageMatcher.CreateBarcodeSignature, returning the same result.
/// </summary>
internal sealed class SearchResultVisitor : TypeCache<SearchResultVisitor>, ISearchRefiner
{
    public GalnoRas.Signature.Domain.SearchResult Refine(GalnoRas.Signature.Domain.SearchResult result, SearchResultWalker walker)
    {
        walker.VisitBarcodes(result, new BarcodeVerifier2.SearchHandler(ImageMatcher.CreateBarcodeSignature));
        return result;
    }
}
