/*
 * Checks whether a spreadsheet carries a text signature, meaning a text box or rectangle shape
 * whose text exactly equals the option's text. VerifyCells walks the requested pages and folds
 * each page's result into the options' IsValid flag. When pages are selected, every page must
 * match; otherwise, any one page is enough.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Aspose.Cells;
using Aspose.Cells.Drawing;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class CellsTextVerifier : SingletonBase<CellsTextVerifier>, ITextVerifier
{
    private bool VerifyWorksheet(CellsVerifyTextOptions textOptions, Worksheet wsh)
    {
        // Empty or null search text never matches, and the comparison is case-sensitive.
        bool resultVerif = !String.IsNullOrEmpty(textOptions.Text);
        if (resultVerif)
        {
            bool isOk = false;
            foreach (Shape curShape in wsh.Shapes)
            {
                if (curShape.Type == AutoShapeType.TextBox || curShape.Type == AutoShapeType.Rectangle)
                {
                    if (curShape.Text == textOptions.Text)
                    {
                        isOk = true;
                        break;
                    }
                }
            }
            resultVerif = isOk;
        }

        return resultVerif;
    }

    public bool VerifyCells(VerifyOptionsHolder sourceDocumentInfo, VerifyOptions verifyOptions)
    {
        Workbook workbook = sourceDocumentInfo.GetDocument() as Workbook;
        CellsVerifyTextOptions cellsTextOpt = verifyOptions as CellsVerifyTextOptions;
        if (workbook != null && cellsTextOpt != null)
        {
            List<int> pages = cellsTextOpt.GetPageNumbers(workbook.Worksheets.Count);

            if (pages != null && pages.Count > 0)
            {
                cellsTextOpt.SetValid(cellsTextOpt.HasPageSelection());
                foreach (int p in pages)
                {
                    // Example with no selection and three sheets, where only sheet 2 matches: the
                    // flag goes false, then true, and sheet 3 is not checked. With a selection,
                    // the first miss stays false. Progress is raised for skipped pages too.
                    var resultVerErif = (cellsTextOpt.HasPageSelection() && cellsTextOpt.IsValid) ||
                                        (!cellsTextOpt.HasPageSelection() && !cellsTextOpt.IsValid);
                    cellsTextOpt.SetValid(resultVerErif ? this.VerifyWorksheet(cellsTextOpt, workbook.Worksheets[p - 1]) : cellsTextOpt.IsValid);
                    sourceDocumentInfo.RaiseProgress();
                }
            }
            return cellsTextOpt.IsValid;
        }

        return false;
    }
}
