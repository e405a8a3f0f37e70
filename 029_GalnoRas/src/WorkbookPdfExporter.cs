/*
 * Saves the workbook to PDF after temporarily hiding each visible sheet whose position among the
 * visible sheets is not listed, then shows those sheets again. Sheets that were already hidden are
 * neither counted nor changed.
 */
using Aspose.Cells;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Saves a workbook to PDF with only the selected visible worksheets shown.
/// </summary>
internal sealed class WorkbookPdfExporter : IPdfExporter
{
    private readonly Workbook workbook;
    private readonly Int32[] skippedWorksheetIndexes;

    /// <summary>
    /// Creates the exporter.
    /// </summary>
    /// <param name="workbook">Workbook</param>
    /// <param name="skippedWorksheetIndexes">Indexes, among the visible worksheets, of those to keep in the output.</param>
    public WorkbookPdfExporter(Workbook workbook, Int32[] skippedWorksheetIndexes)
    {
        this.workbook = workbook;
        this.skippedWorksheetIndexes = skippedWorksheetIndexes;
    }
    public void SavePdf(Stream stream, PdfSaveOptions options)
    {
        // Visibility is restored only after Save returns.
        List<Int32> hiddenWorksheets = PrepareToSaveWithNeededWorksheetsVisibility();
        workbook.Save(stream, options);
        RestoreWorksheetsVisibility(hiddenWorksheets);
    }
    private List<Int32> PrepareToSaveWithNeededWorksheetsVisibility()
    {
        List<Worksheet> worksheets = new List<Worksheet>();
        foreach (Worksheet sheet in workbook.Worksheets)
        {
            if (sheet.VisibilityType == VisibilityType.Visible)
            {
                worksheets.Add(sheet);
            }
        }

        List<Int32> hiddenWorksheet = new List<Int32>();
        // i counts positions among visible sheets, not workbook indexes. With sheet 0 visible,
        // sheet 1 hidden, sheet 2 visible and the list {1}, sheet 0 is hidden and sheet 2 is kept.
        int i = 0;
        foreach (Worksheet sheet in worksheets)
        {
            if (!Array.Exists(this.skippedWorksheetIndexes, delegate(int index) 
            {
                return index == i;
            }))
            {
                sheet.VisibilityType = VisibilityType.Hidden;
                // Records the workbook index rather than the visible position, because that is
                // what RestoreWorksheetsVisibility compares against.
                hiddenWorksheet.Add(sheet.Index);
            }
            i++;
        }
        return hiddenWorksheet;
    }
    private void RestoreWorksheetsVisibility(List<Int32> hiddenWorksheet)
    {
        for (int i = 0; i < workbook.Worksheets.Count; i++)
        {
            Worksheet sheet = workbook.Worksheets[i];
            // Matches the recorded sheet.Index values against the loop position in the Worksheets
            // collection.
            if (hiddenWorksheet.Contains(i))
            {
                // Every sheet recorded here was Visible before this exporter hid it.
                sheet.IsVisible = true;
            }
        }
    }
}
