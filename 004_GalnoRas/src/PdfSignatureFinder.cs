/*
 * Fills a search result with the digital signatures found in a PDF's signature form fields. Every
 * one is tagged with a single signature type, read from the document with the load-options
 * password, and the search is then logged as digital.
 */
using DraneZo.Forms;
using GalnoRas.Signature.Domain;

internal sealed class PdfSignatureFinder : TypeCache<PdfSignatureFinder>, ISearchRefiner
{
	public SearchResult Refine(SearchResult result, SearchResultWalker walker)
	{
		PdfSignatureSearcher searcher = walker as PdfSignatureSearcher;
		DraneZo.Document document = searcher.PdfDocument;
		string password = null;
		if (searcher != null)
		{
			password = searcher.GetLoadOptions()?.Password;
		}
		PdfDigitalSignatureType type = SignatureHelper5.GetSignatureType(document, password);
		Field[] fields = document.Form.Fields;
		foreach (Field field in fields)
		{
			SignatureField signatureField = field as SignatureField;
			// Fields that are not signature fields, and signature fields without a signature, are
			// skipped.
			if (signatureField == null || signatureField.Signature == null)
			{
				continue;
			}
			PdfDigitalSignature pdfDigitalSignature = new PdfDigitalSignature(signatureField);
			pdfDigitalSignature.SetPageNumber(field.PageIndex);
			pdfDigitalSignature.Type = type;
			result.AddSignature(pdfDigitalSignature);
		}
		searcher.LogSearchType(SignatureType.Digital);
		return result;
	}
}
