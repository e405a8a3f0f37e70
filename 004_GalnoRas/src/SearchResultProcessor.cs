/*
 * Refine has the walker visit the result's QR codes with a handler built on CreateQrCodeSignature,
 * then returns the same result instance.
 */
using GalnoRas.Signature.Domain;

internal sealed class SearchResultProcessor : TypeCache<SearchResultProcessor>, ISearchRefiner
{
	public SearchResult Refine(SearchResult result, SearchResultWalker walker)
	{
		walker.VisitQrCodes(result, new BarcodeVerifier2.SearchHandler(ImageMatcher.CreateQrCodeSignature));
		return result;
	}
}
