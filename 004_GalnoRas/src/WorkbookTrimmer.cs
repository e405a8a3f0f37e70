using System.IO;
using Aspose.Cells;

/// <summary>
/// Utilities for trimming and saving workbooks.
/// </summary>
internal static class WorkbookTrimmer
{
    internal static void TrimWorksheets(Workbook workbook)
    {
        // Licensed use, or a workbook with three sheets or fewer, leaves the workbook untouched.
        if (!GalnoRas.Merger.License.IsLicensed && workbook.Worksheets.Count > 3)
        {
            for (int worksheetIndex = workbook.Worksheets.Count;
                 worksheetIndex > 3;
                 worksheetIndex--)
            {
                // Removes from the end so the remaining indexes do not shift; with 5 sheets,
                // indexes 4 and 3 go, keeping the first three.
                workbook.Worksheets.RemoveAt(worksheetIndex - 1);
            }
        }
    }

    /// <summary>
    /// Saves a workbook as a stream using the specified file type.
    /// </summary>
    /// <param name="workbook">The <see cref="Workbook" /> to save.</param>
    /// <param name="fileType">Type of the file.</param>
    /// <returns>The stream containing serialized workbook.</returns>
    internal static Stream SaveWorkbookToStream(Workbook workbook, DocumentFormat fileType)
    {
        SaveOptions options = SaveOptionsFactory.CreateCellsOptions(SaveFormatMapper2.ToCellsFormat(fileType));
        // The whole serialized workbook is held in memory.
        MemoryStream documentStream = new MemoryStream();
        workbook.Save(documentStream, options);
        StreamUtilities2.DisposeSafely(ref documentStream);
        return documentStream;
    }
}
