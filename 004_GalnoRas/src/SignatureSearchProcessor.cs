/*
 * Adds signatures to a search result when the walker is a presentation searcher with a non-null
 * presentation, creating one signature per non-null search option of the walker's target.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class SignatureSearchProcessor : TypeCache<SignatureSearchProcessor>, ISearchRefiner
{
	public SearchResult Refine(SearchResult result, SearchResultWalker walker)
	{
		PresentationSignatureSearcher searcher = walker as PresentationSignatureSearcher;
		if (searcher != null && searcher.Presentation() != null)
		{
			foreach (SearchOptions item in walker.GetTarget().GetSearchOptions())
			{
				if (item != null)
				{
					BaseSignature value = CreateSignature(item);
					result.AddSignature(value);
				}
				// Cancellation is checked after each option, so the current option is already
				// handled before the loop stops.
				if (searcher.GetIsCanceled())
				{
					break;
				}
			}
		}
		return result;
	}

	private BaseSignature CreateSignature(SearchOptions options)
	{
		BaseSignature result = null;
		int? pageNumber = options.PageNumber;
		if (pageNumber.HasValue)
		{
			// PageNumber picks the type: 1 gives a barcode, 2 a QR code, 3 presentation metadata
			// with "A1"; any other or missing value yields null, which Refine still adds.
			switch (pageNumber.GetValueOrDefault())
			{
			default:
				result = null;
				break;
			case 1:
				result = new BarcodeSignature();
				break;
			case 2:
				result = new QrCodeSignature();
				break;
			case 3:
				result = new PresentationMetadataSignature("A1");
				break;
			}
		}
		else
		{
			result = null;
		}
		return result;
	}
}
