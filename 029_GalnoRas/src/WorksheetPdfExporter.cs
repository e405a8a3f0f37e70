/*
 * Copies the chosen worksheets into the same workbook, hides every sheet whose index is below that
 * of the first copy, and saves the workbook to the stream with the given options, leaving the
 * copies visible.
 */
using System;
using System.IO;
using Aspose.Cells;

/// <summary>
/// Exports the selected worksheets of a workbook to PDF.
/// </summary>
internal sealed class WorksheetPdfExporter : IPdfExporter
{
    #region Fields

    private readonly Workbook workbook;
    private readonly Int32[] worksheetIndexes;

    #endregion

    #region Constructors and Destructors

    public WorksheetPdfExporter(Workbook workbook, Int32[] worksheetIndexes)
    {
        this.workbook = workbook;
        this.worksheetIndexes = worksheetIndexes;
    }

    #endregion

    #region Public Methods and Operators

    public void SavePdf(Stream output, PdfSaveOptions options)
    {
        Int32 firstCopyIndex = 0;
        foreach (Int32 index in this.worksheetIndexes)
        {
            // The copies stay in the workbook after saving, and a repeated index yields a repeated
            // copy. With no indexes, firstCopyIndex stays 0, nothing is hidden and the whole
            // workbook is saved.
            Int32 copyIndex = this.workbook.Worksheets.AddCopy(index);
            if (firstCopyIndex == 0)
            {
                firstCopyIndex = copyIndex;
            }
        }

        this.HideWorksheetsBefore(firstCopyIndex);
        this.workbook.Save(output, options);
    }

    #endregion

    #region Private Methods

    private void HideWorksheetsBefore(Int32 index)
    {
        foreach (Worksheet worksheet in this.workbook.Worksheets)
        {
            if (worksheet.Index < index)
            {
                worksheet.VisibilityType = VisibilityType.Hidden;
            }
        }
    }

    #endregion
}
