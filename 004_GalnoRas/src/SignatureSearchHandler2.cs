/*
 * Adds signatures to a search result only when the walker is a SearchContext whose document is a
 * spreadsheet workbook. Each non-null option from the target produces one signature, chosen by its
 * page number. The loop stops once the context reports cancellation, which is checked after every
 * option.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class SignatureSearchHandler2 : TypeCache<SignatureSearchHandler2>, ISearchRefiner
{
	public SearchResult Refine(SearchResult result, SearchResultWalker searchableDocument)
	{
		SearchContext businessObjectSearchableDocument = searchableDocument as SearchContext;
		if(businessObjectSearchableDocument != null && searchableDocument.GetDocument().__nd86e15a59ac4ef4e4f32b8bb() is Aspose.Cells.Workbook)
		{
			foreach(SearchOptions option in searchableDocument.GetTarget().afag())
			{
				if(option != null)
				{
					BaseSignature signature = CreateSignature(option);
					result.AddSignature(signature);
				}
				if(businessObjectSearchableDocument.GetIsCanceled())
					break;
			}
		}

		return result;
	}

	private BaseSignature CreateSignature(SearchOptions searchOptions)
	{
		BaseSignature baseSignature = null;
		// Page numbers 1, 2 and 3 select barcode, QR-code and cell-A1 metadata signatures; any
		// other value gives null.
		switch(searchOptions.PageNumber)
		{
			case 1:
				baseSignature = new BarcodeSignature();
				break;
			case 2:
				baseSignature = new QrCodeSignature();
				break;
			case 3:
				baseSignature = new SpreadsheetMetadataSignature("A1");
				break;
			default:
				baseSignature = null;
				break;
		}
		return baseSignature;
	}
}
