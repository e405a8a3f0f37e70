/// <summary>
/// Refines a result in place: the walker visits its barcodes using
/// ImageMatcher.CreateBarcodeSignature, and the same result is returned.
/// </summary>
internal sealed class SearchResultEnricher : TypeCache<SearchResultEnricher>, ISearchRefiner {
	public GalnoRas.Signature.Domain.SearchResult Refine(GalnoRas.Signature.Domain.SearchResult result, SearchResultWalker walker) {
		walker.VisitBarcodes(result, new BarcodeVerifier2.SearchHandler(ImageMatcher.CreateBarcodeSignature));
		return result;
	}
}
