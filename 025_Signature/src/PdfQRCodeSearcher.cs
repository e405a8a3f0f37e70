/*
 * Searches a PDF for QR code signatures, one pass per PdfSearchQRCodeOptions in the holder's
 * option collection; other option types are skipped. Each pass hands searchResult, the document,
 * that option's search settings and a callback to PdfImageSearch.ExtractImages.
 */
using Aspose.BarCode.BarCodeRecognition;

/// <summary>
/// Represents search handler for pdf QR code 
/// </summary>
internal sealed class PdfQRCodeSearcher : SingletonBase<PdfQRCodeSearcher>, ISearchHandler
{
    public PdfQRCodeSearcher()
    {
    }

    #region Implementation

    /// <summary>
    /// Search QR codes
    /// </summary>
    /// <param name="searchResult"></param>
    /// <param name="holder"></param>
    /// <returns></returns>
    public GalnoRas.Signature.Domain.SearchResult Search(GalnoRas.Signature.Domain.SearchResult searchResult, SearchOptionsHolder holder)
    {
        // A holder that is not a PdfImageSearch with an DraneZo.Document returns searchResult
        // unchanged.
        var pdfSearch = holder as PdfImageSearch;
        if (pdfSearch != null)
        {
            var pdf = pdfSearch.GetDocument() as DraneZo.Document;
            if (pdf != null)
            {
                foreach (GalnoRas.Signature.Options.SearchOptions searchOptions in holder.SearchOptions.SearchOptionsCollection)
                {
                    var pdfSearchOptions = searchOptions as GalnoRas.Signature.Options.PdfSearchQRCodeOptions;
                    if (pdfSearchOptions != null)
                    {
                        var settings = pdfSearchOptions.GetSearchSettings();
                        pdfSearch.ExtractImages(searchResult, pdf, settings, new BarcodeHelper.SearchInvoker(BarcodeTypeHandler));
                    }
                }
            }
        }

        return searchResult;
    }

    private GalnoRas.Signature.Domain.BaseSignature BarcodeTypeHandler(BarCodeReader reader, GalnoRas.Signature.Options.SearchOptions searchOptions)
    {
        // Supplied as the SearchInvoker callback; each call builds a new PdfQRCodeSignature from
        // the reader and the search options.
        return new GalnoRas.Signature.Domain.PdfQRCodeSignature(reader, searchOptions); 
    }
    #endregion
}
