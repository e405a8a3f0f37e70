using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <summary>
/// Refines signature search results for PDF documents.
/// </summary>
internal sealed class SignatureSearchHandler : TypeCache<SignatureSearchHandler>, ISearchRefiner
{
    /// <summary>
    /// Adds the signatures found by a PDF searcher to the result.
    /// </summary>
    /// <param name="accumulation">A result accumulation.</param>
    /// <param name="walker">The search result walker.</param>
    /// <returns></returns>
    public SearchResult Refine(SearchResult accumulation, SearchResultWalker walker)
    {
        // The accumulation comes back unchanged unless the walker is a PdfSignatureSearcher and
        // the document is an DraneZo.Document.
        if (!(walker is PdfSignatureSearcher searcher) || !(walker.GetDocument().Implementation is DraneZo.Document))
            return accumulation;
        foreach (SearchOptions so in walker.GetTarget().GetSearchOptions())
        {
            // Null options add nothing, but cancellation is still checked for them.
            if (so != null)
            {
                var signature = this.CreateSignature(so);
                accumulation.AddSignature(signature);
            }
            // Checked after each option has been handled, so the current one is always added
            // before the loop stops.
            if (searcher.GetIsCanceled())
                break;
        }
        return accumulation;
    }
    /// <summary>
    /// Creates the signature.
    /// </summary>
    /// <param name="so">The search options.</param>
    /// <returns>Return's a base signature created from the options given, or null</returns>
    private BaseSignature CreateSignature(SearchOptions so)
    {
        BaseSignature signature = null;
        // PageNumber 1, 2 and 3 choose the signature type; any other value leaves signature null,
        // and Refine adds that result as it is.
        switch (so.PageNumber)
        {
            case 1:
                signature = new BarcodeSignature();
                break;
            case 2:
                signature = new QrCodeSignature();
                break;
            case 3:
                signature = new PdfMetadataSignature("A1");
                break;
        }
        return signature;
    }

}
