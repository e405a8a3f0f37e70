/*
 * Walks the result's barcodes with a handler wrapping ImageMatcher.CreateBarcodeSignature, then
 * returns the same instance it was given.
 */
using GalnoRas.Signature.Domain;

internal sealed class BarcodeSearchRefiner : TypeCache<BarcodeSearchRefiner>, ISearchRefiner
{
    public SearchResult Refine(SearchResult result, SearchResultWalker walker)
    {
        walker.VisitBarcodes(result, new BarcodeVerifier2.SearchHandler(ImageMatcher.CreateBarcodeSignature));
        return result;
    }
}
