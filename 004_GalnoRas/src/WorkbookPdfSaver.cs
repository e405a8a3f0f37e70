/*
 * Saves an Aspose.Cells workbook as PDF with only chosen sheets visible. Before saving, each
 * visible sheet is visited with filter.Index holding its position among visible sheets. A sheet is
 * hidden when no sheetIndexes entry passes filter.IsSelected. Export changes the workbook itself,
 * so the hidden sheets stay hidden afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Cells;

internal sealed partial class WorkbookPdfSaver : IPdfExporter
{
    public WorkbookPdfSaver(Workbook workbook, int[] sheetIndexes)
    {
        this.workbook = workbook;
        this.sheetIndexes = sheetIndexes;
    }

    public void Export(Stream stream, PdfSaveOptions options)
    {
        this.HideUnselectedSheets();
        this.workbook.Save(stream, options);
    }

    private void HideUnselectedSheets()
    {
        WorkbookPdfSaver.SheetFilter filter = new WorkbookPdfSaver.SheetFilter();
        // Visible sheets are collected first, so hiding sheets inside the second loop cannot
        // change which sheets get counted.
        List<Worksheet> list = new List<Worksheet>();
        foreach (Worksheet worksheet in this.workbook.Worksheets)
        {
            if (worksheet.VisibilityType == VisibilityType.Visible)
            {
                list.Add(worksheet);
            }
        }
        // Index counts only visible sheets, so already-hidden sheets never advance it.
        filter.Index = 0;
        foreach (Worksheet worksheet2 in list)
        {
            // The delegate is created once and bound to the filter instance, so it sees each new
            // Index value without being rebuilt.
            if (!Array.Exists<int>(this.sheetIndexes, filter.CachedPredicate ?? (filter.CachedPredicate = new Predicate<int>(filter.IsSelected))))
            {
                worksheet2.VisibilityType = VisibilityType.Hidden;
            }
            // Index advances for kept and newly hidden sheets alike.
            filter.Index++;
        }
    }

    private readonly Workbook workbook;

    private readonly int[] sheetIndexes;

    private sealed partial class SheetFilter
    {
        public int Index;

        public Predicate<int> CachedPredicate;
    }
}
