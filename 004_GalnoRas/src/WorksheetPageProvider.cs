/*
 * Lists a workbook's worksheets as renderable parts, numbering them in workbook order and skipping
 * hidden sheets unless showHiddenSheets is true.
 */
using Aspose.Cells;
using System.Collections.Generic;

internal sealed class WorksheetPageProvider : IPartsProvider
{
    private readonly Workbook _workbook;
    private readonly bool _showHiddenSheets;
    public WorksheetPageProvider(Workbook workbook, bool showHiddenSheets)
    {
        _workbook = workbook;
        _showHiddenSheets = showHiddenSheets;
    }

    public List<SheetImageRenderer2> GetParts()
    {
        var worksheets = new List<SheetImageRenderer2>();
        int i = 0;
        foreach (Worksheet worksheet in _workbook.Worksheets)
        {
            // The counter advances only for included sheets, so numbering has no gaps. For sheets
            // A, hidden B and C with showHiddenSheets false, A gets 0 and C gets 1.
            if (!(worksheet.IsVisible == false && _showHiddenSheets == false))
            {
                worksheets.Add(new SheetImageRenderer2(i++, worksheet));
            }

        }
        return worksheets;
    }
}
