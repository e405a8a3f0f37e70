using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Cells;
using Aspose.Cells.Tables;

/// <summary>
/// Appends one copy sheet per selected area to the given workbook, hides the sheets before the
/// first copy, and saves. The workbook passed in is modified.
/// </summary>
internal sealed class WorksheetPdfExporter : IPdfExporter
{
    public WorksheetPdfExporter(Workbook workbook, List<SheetImageRenderer2> docAreaToPrint)
    {
        this.workbook = workbook;
        this.pages = docAreaToPrint;
    }

    public void Export(Stream outputStream, PdfSaveOptions saveOptions)
    {
        // Runs before any area is copied, so the copies are taken from sheets whose tables are
        // already plain ranges.
        this.ConvertTablesToRanges();
        int sheetIndex = 0;
        foreach (SheetImageRenderer2 page in this.pages)
        {
            // Keeps the index of the first copy. Copies are appended after the existing sheets, so
            // everything before it is an original sheet. With no pages the index stays 0 and
            // nothing is hidden.
            int currentIndex = page.IsEntireSheet() ? this.CopyWholeSheet(page) : this.CopyArea(page);
            if (sheetIndex == 0)
                sheetIndex = currentIndex;
        }
        this.HideSheetsBefore(sheetIndex);
        this.workbook.Save(outputStream, saveOptions);
    }

    private int CopyWholeSheet(SheetImageRenderer2 page)
    {
        int index = this.workbook.Worksheets.AddCopy(page.GetSheet().Index);
        // One page wide by one page tall.
        this.workbook.Worksheets[index].PageSetup.SetFitToPages(1, 1);
        return index;
    }

    private void ConvertTablesToRanges()
    {
        List<Worksheet> names = new List<Worksheet>();
        foreach (SheetImageRenderer2 page in this.pages)
        {
            bool flag = !page.IsEntireSheet();
            if (flag)
            {
                // A sheet is converted only once, even when several areas come from it.
                bool flag2 = !names.Contains(page.GetSheet());
                if (flag2)
                {
                    names.Add(page.GetSheet());
                }
            }
        }
        foreach (Worksheet name in names)
        {
            this.ConvertTablesToRanges(name);
        }
    }

    private void ConvertTablesToRanges(Worksheet sheet)
    {
        for (int i = sheet.ListObjects.Count - 1; i >= 0; i--)
        {
            sheet.ListObjects[i].ConvertToRange();
        }
    }

    private int CopyArea(SheetImageRenderer2 page)
    {
        int index = this.workbook.Worksheets.Add();
        Worksheet worksheet = this.workbook.Worksheets[index];
        this.CopyValues(worksheet, page);
        // The values were pasted at the source address, so the same address serves as the print
        // area.
        worksheet.PageSetup.PrintArea = page.GetRange().Address;
        worksheet.PageSetup.SetFitToPages(1, 1);
        return index;
    }

    private void CopyValues(Worksheet worksheet, SheetImageRenderer2 page)
    {
        // The destination range uses the source's address, so the cells keep their positions.
        Range visibleCells = worksheet.Cells.CreateRange(page.GetRange().Address);
        PasteOptions options = new PasteOptions
        {
            PasteType = PasteType.All
        };
        visibleCells.Copy(page.GetRange(), options);
        CopyOptions copyOptions = new CopyOptions();
        // Copied before CopyArea sets the print area and fit-to-page, so those two settings
        // override the copied ones.
        worksheet.PageSetup.Copy(page.GetSheet().PageSetup, copyOptions);
    }

    private void HideSheetsBefore(int index)
    {
        foreach (Worksheet sheet in this.workbook.Worksheets)
        {
            bool flag = sheet.Index < index;
            if (flag)
            {
                sheet.VisibilityType = VisibilityType.Hidden;
            }
        }
    }

    private readonly Workbook workbook;

    private readonly List<SheetImageRenderer2> pages;
}
