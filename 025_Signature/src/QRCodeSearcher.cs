/*
 * Finds QR-code signatures in spreadsheet workbooks. The search runs only when the holder is a
 * CellsSearchHandler and its document is a Workbook. For each CellsSearchQRCodeOptions, it builds
 * search settings and has the handler scan the workbook, with CreateSignature as the factory that
 * wraps each recognizer in a CellsQRCodeSignature.
 */
using Aspose.BarCode.BarCodeRecognition;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class QRCodeSearcher : SingletonBase<QRCodeSearcher>, ISearchHandler
{
    public SearchResult Search(SearchResult searchResult, SearchOptionsHolder holder)
    {
        // A null result is replaced so that every caller gets one object back. Holders or
        // documents of other types return it unchanged.
        searchResult = (searchResult ?? new SearchResult());
        CellsSearchHandler handler = holder as CellsSearchHandler;
        if (handler != null)
        {
            Aspose.Cells.Workbook workbook = holder.GetDocument() as Aspose.Cells.Workbook;
            if (workbook != null)
            {
                foreach (SearchOptions options in holder.SearchOptions().GetSearchOptions())
                {
                    CellsSearchQRCodeOptions cellsSearchQRCodeOptions = options as CellsSearchQRCodeOptions;
                    if (cellsSearchQRCodeOptions != null)
                    {
                        SearchSettings settings = cellsSearchQRCodeOptions.BuildQRSearchParameters();
                        handler.SearchWorkbook(searchResult, workbook, settings, new BarcodeHelper.SearchInvoker(this.CreateSignature));
                    }
                }
            }
        }
        return searchResult;
    }
    private BaseSignature CreateSignature(BarCodeReader recognizer, SearchOptions options)
    {
        return new CellsQRCodeSignature(recognizer, options);
    }
}
