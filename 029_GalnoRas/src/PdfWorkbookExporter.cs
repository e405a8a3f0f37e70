/*
 * Builds one PDF from a list of sheet render jobs by appending a new sheet per job to the same
 * workbook, then saving. Before copying, tables on sheets printed by range are turned into plain
 * ranges. Each job takes one of three paths: copy the whole sheet, copy the whole sheet with a
 * print area when printable shapes cross the range edge, or create a new sheet with only the range
 * pasted; each added sheet is fitted to one page. Visible sheets in front of the first added one
 * are hidden for the save and shown again afterwards, while the added sheets stay in the workbook.
 */
using System.Collections.Generic;
using System.IO;
using Aspose.Cells;

/// <summary>
/// Saves the sheets or print areas of a workbook into a single PDF.
/// </summary>
internal sealed class PdfWorkbookExporter : IPdfExporter
{
    private readonly Workbook _workbook;
    private readonly List<SheetRenderJob> _printablePages;

    public PdfWorkbookExporter(Workbook workbook, List<SheetRenderJob> printablePages)
    {
        _workbook = workbook;
        _printablePages = printablePages;
    }

    public void SavePdf(Stream stream, PdfSaveOptions saveOptions)
    {
        this.PrepareWorkbookToRender();
        var firstSheetIndex = 0;
        foreach (var printablePage in _printablePages)
        {
            int index;
            // Whole sheets are copied; a range that printable shapes straddle copies the whole
            // sheet and limits it with a print area; any other range gets a new sheet holding only
            // the pasted cells.
            if (printablePage.IsWholeSheet())
                index = CopyWholeWorksheet(printablePage);
            else if (HasOverlapses(printablePage.GetSheet(), printablePage.PrintRange()))
                index = CopyWorksheet(printablePage, _workbook);
            else
                index = CreateWorksheet(printablePage, _workbook);
            // Keeps the index of the first added sheet; 0 is read as not yet set.
            if (firstSheetIndex == 0)
                firstSheetIndex = index;
        }
        // Sheets before the first added one are hidden before saving, and the returned set says
        // which ones to show again afterwards.
        var visibleIndexes = GetVisibleIndexes(firstSheetIndex);
        _workbook.Save(stream, saveOptions);
        RestoreVisibility(visibleIndexes);
    }

    private int CopyWholeWorksheet(SheetRenderJob printablePage)
    {
        var index = _workbook.Worksheets.AddCopy(printablePage.GetSheet().Index);
        _workbook.Worksheets[index].PageSetup.SetFitToPages(1, 1);
        return index;
    }

    /// <summary>
    /// Gathers each distinct sheet used by a range job and converts all its tables to ordinary cell
    /// ranges, from the last table to the first.
    /// </summary>
    private void PrepareWorkbookToRender()
    {
        int index;
        var listObjectSheets = new List<Worksheet>();
        foreach (var printablePage in _printablePages)
        {
            if (!printablePage.IsWholeSheet() && !listObjectSheets.Contains(printablePage.GetSheet()))
                listObjectSheets.Add(printablePage.GetSheet());
        }
        foreach (var worksheet in listObjectSheets)
        {
            for (index = worksheet.ListObjects.Count - 1; index >= 0; index--)
            {
                worksheet.ListObjects[index].ConvertToRange();
            }
        }
    }

    private static int CreateWorksheet(SheetRenderJob printablePage, Workbook workbook)
    {
        var index = workbook.Worksheets.Add();
        var sheet = workbook.Worksheets[index];
        // The target range uses the source address, so cells land at the same positions; the page
        // setup is then copied and the print area set to that address.
        var area = sheet.Cells.CreateRange(printablePage.PrintRange().Address);
        var pasteOptions = new PasteOptions();
        pasteOptions.PasteType = PasteType.All;
        area.Copy(printablePage.PrintRange(), pasteOptions);
        var copyOptions = new CopyOptions();
        sheet.PageSetup.Copy(printablePage.GetSheet().PageSetup, copyOptions);
        sheet.PageSetup.PrintArea = printablePage.PrintRange().Address;
        sheet.PageSetup.SetFitToPages(1, 1);
        return index;
    }

    private static int CopyWorksheet(SheetRenderJob printablePage, Workbook workbook)
    {
        var index = workbook.Worksheets.AddCopy(printablePage.GetSheet().Index);
        var sheet = workbook.Worksheets[index];
        sheet.PageSetup.PrintArea = printablePage.PrintRange().Address;
        sheet.PageSetup.SetFitToPages(1, 1);
        return index;
    }

    private HashSet<int> GetVisibleIndexes(int firstSheetIndex)
    {
        var visibleIndexes = new HashSet<int>();
        foreach (Worksheet worksheet in _workbook.Worksheets)
        {
            // Only sheets this call hides are recorded, so RestoreVisibility leaves sheets that
            // were already hidden as they were.
            if (worksheet.Index < firstSheetIndex && worksheet.VisibilityType == VisibilityType.Visible)
            {
                worksheet.VisibilityType = VisibilityType.Hidden;
                visibleIndexes.Add(worksheet.Index);
            }
        }
        return visibleIndexes;
    }

    private void RestoreVisibility(HashSet<int> visibleIndexes)
    {
        foreach (Worksheet worksheet in _workbook.Worksheets)
        {
            if(visibleIndexes.Contains(worksheet.Index))
                worksheet.VisibilityType = VisibilityType.Visible;
        }
    }

    /// <summary>
    /// True only for a partial overlap; a shape that misses the range or lies fully inside it gives
    /// false. With FirstRow 2 and RowCount 4 the range ends at row 5, so a shape on rows 4 to 7
    /// overlaps, while one on rows 3 to 4 within the columns does not, nor does one on rows 6 to 8.
    /// </summary>
    private static bool IsOverlapsWithRange(Aspose.Cells.Drawing.Shape shape, Aspose.Cells.Range range)
    {
        var rangeStartsRow = range.FirstRow;
        var rangeStartsColumn = range.FirstColumn;
        var rangeEndsRow = rangeStartsRow + range.RowCount - 1;
        var rangeEndsColumn = rangeStartsColumn + range.ColumnCount - 1;
        var shapeStartsRow = shape.UpperLeftRow;
        var shapeStartsColumn = shape.UpperLeftColumn;
        var shapeEndsRow = shape.LowerRightRow;
        var shapeEndsColumn = shape.LowerRightColumn;
        if (shapeEndsRow < rangeStartsRow || shapeEndsColumn < rangeStartsColumn)
            return false;
        if (shapeStartsRow > rangeEndsRow || shapeStartsColumn > rangeEndsColumn)
            return false;
        if (
            shapeStartsRow >= rangeStartsRow
            && shapeStartsColumn >= rangeStartsColumn
            && shapeEndsRow <= rangeEndsRow
            && shapeEndsColumn <= rangeEndsColumn
           )
            return false;
        return true;
    }

    private static bool HasOverlapses(Aspose.Cells.Worksheet worksheet, Aspose.Cells.Range area)
    {
        foreach (Aspose.Cells.Drawing.Shape shape in worksheet.Shapes)
        {
            // Hidden, non-printable and grouped shapes are ignored.
            if (shape.IsHidden || !shape.IsPrintable || shape.IsInGroup || !IsOverlapsWithRange(shape, area))
                continue;
            return true;
        }
        return false;
    }
}
