using DraneZo.Forms;

/// <summary>
/// Represents search handler for Pdf digital signatures inside field 
/// </summary>
internal sealed class PdfSignatureFieldSearcher : SingletonBase<PdfSignatureFieldSearcher>, ISearchHandler
{
    public PdfSignatureFieldSearcher()
    {
    }

    #region Implementation

    /// <summary>
    /// Search digital field signatures
    /// </summary>
    /// <param name="searchResult"></param>
    /// <param name="holder"></param>
    /// <returns></returns>
    public GalnoRas.Signature.Domain.SearchResult Search(GalnoRas.Signature.Domain.SearchResult searchResult, SearchOptionsHolder holder)
    {
        // The holder must be a PdfImageSearch, or the cast yields null and this line throws.
        DraneZo.Document pdfDocument = (holder as PdfImageSearch).Document;

        foreach (DraneZo.Forms.Field field in pdfDocument.Form.Fields)
        {
            SignatureField signature;

            signature = field as SignatureField;
            // Only signature fields that actually hold a signature are reported, and empty ones
            // are skipped. Hits are added to the searchResult passed in, which is also returned.
            if (signature != null && signature.Signature != null)
            {
                var sig = new GalnoRas.Signature.Domain.PDFDigitalSignature(signature);
                searchResult.Add(sig);
            }
        }
        return searchResult;
    }
    #endregion
}
