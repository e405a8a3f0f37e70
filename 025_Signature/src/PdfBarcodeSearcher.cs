/*
 * Finds barcodes in PDF documents: a PdfImageSearch holder extracts images from its DraneZo
 * document once per PdfSearchBarcodeOptions, using settings built from that option.
 * CreateSignature is passed as the SearchInvoker callback, so each BarCodeReader hit becomes a
 * PdfBarcodeSignature.
 */
using Aspose.BarCode.BarCodeRecognition;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class PdfBarcodeSearcher : SingletonBase<PdfBarcodeSearcher>, ISearchHandler
{
    /// <summary>
    /// A holder that is not a PdfImageSearch, or that has no DraneZo document, returns the
    /// result unchanged. Only PdfSearchBarcodeOptions are used, with one pass each.
    /// </summary>
    public SearchResult Search(SearchResult result, SearchOptionsHolder holder)
    {
        PdfImageSearch search = holder as PdfImageSearch;
        if (search != null)
        {
            DraneZo.Document document = search.GetDocument() as DraneZo.Document;
            if (document != null)
            {
                foreach (SearchOptions searchOptions in holder.SearchOptions().GetBarcodeOptions())
                {
                    PdfSearchBarcodeOptions searchBarcodeOptions = searchOptions as PdfSearchBarcodeOptions;
                    if (searchBarcodeOptions != null)
                    {
                        SearchSettings settings = searchBarcodeOptions.BuildBarcodeSearchParameters();
                        // The same result instance goes into every pass, and Search returns that
                        // instance.
                        search.ExtractImages(result, document, settings, new BarcodeHelper.SearchInvoker(this.CreateSignature));
                    }
                }
            }
        }
        return result;
    }

    private BaseSignature CreateSignature(BarCodeReader reader, SearchOptions options)
    {
        return (BaseSignature) new PdfBarcodeSignature(reader, options);
    }
}
