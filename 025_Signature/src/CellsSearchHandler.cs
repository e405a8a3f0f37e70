/*
 * Scans the pictures embedded in selected workbook sheets for barcode signatures, adds them to a
 * search result and reports progress once per sheet.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Aspose.Cells;
using Aspose.Cells.Drawing;

using GalnoRas.Signature.Domain;

/// <summary>
/// Excel signature searcher.
/// </summary>
internal sealed class CellsSearchHandler : SearchOptionsHolder
{
    public Workbook Workbook
    {
        get; set;
    }

    #region Excel

    internal override void OnFinalizeState()
    {
        SetPageCounter(SingletonBase<ExcelLoader>.Instance());
    }

    internal void SearchWorkbook(SearchResult result, Workbook excel, SearchSettings handler, BarcodeHelper.SearchInvoker signDetectAlg)
    {
        // The returned list holds 1-based sheet numbers, hence sheetNum - 1 below. A null list
        // means no sheet is searched and no progress is raised.
        IList<int> workSheets = handler.BarcodeSettings(excel.Worksheets.Count);
        if (workSheets != null)
        {
            foreach (int sheetNum in workSheets)
            {
                foreach (Picture image in excel.Worksheets[(sheetNum - 1)].Pictures)
                {
                    // Each picture's bytes serve as the handler's input stream for this iteration
                    // only. The stream is disposed right after ScanBarcodes, so the scan must
                    // finish with it before returning.
                    using (MemoryStream pictureStream = new MemoryStream(image.Data))
                    {
                        handler.InputStream = pictureStream;
                        List<BaseSignature> signs = BarcodeHelper.ScanBarcodes(handler, signDetectAlg);
                        if (signs.Count > 0)
                            result.Signatures.AddRange(signs);
                    }
                }
                RaiseProgress();
            }
        }
    }

    #endregion
}
