/*
 * Has the walker visit a search result's barcodes, creating barcode signatures, and returns the
 * same result.
 */
using GalnoRas.Signature.Domain;

internal sealed class SearchResultProcessor2 : TypeCache<SearchResultProcessor2>, ISearchRefiner {
 public SearchResult Refine(SearchResult result, SearchResultWalker walker) {
  walker.VisitBarcodes(result, new BarcodeVerifier2.SearchHandler(ImageMatcher.CreateBarcodeSignature));
  return result;
 }
}
