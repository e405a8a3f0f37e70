/*
 * Opens a workbook with the format and password from options, deletes the worksheets numbered in
 * its page list, clears the password, then trims the workbook and saves it to the returned stream.
 */
using Aspose.Cells;
using System.IO;

internal sealed class WorkbookSheetTrimmer : FormatHandler
{
  public Stream RemoveWorksheets(Stream input, MergeInput options)
  {
    using (WorkbookDocument document = new WorkbookDocument(input, new WorkbookLoadRequest(options.GetFormat(), options.GetPassword()), true))
    {
      // The list is sorted in place and walked from the end, which keeps lower sheet numbers valid
      // after each removal and lets duplicates be skipped. For example, pages 3, 1, 3 on three
      // sheets remove sheet 3 once, then sheet 1.
      options.GetPages().Sort();
      for (int index = options.GetPages().Count - 1; index >= 0; --index)
      {
        int num = options.GetPages()[index];
        if (index + 1 < options.GetPages().Count && options.GetPages()[index + 1] == num)
          continue;
        int count = document.resource.Worksheets.Count;
        if (count >= num)
        {
          // A lone remaining sheet is emptied instead of removed, so the workbook keeps one sheet.
          if (count == 1)
            document.resource.Worksheets[0].Cells.Clear();
          else
            document.resource.Worksheets.RemoveAt(num - 1);
        }
      }
      document.resource.Settings.Password = string.Empty;
      WorkbookTrimmer.TrimWorksheets(document.resource);
      return WorkbookTrimmer.SaveWorkbookToStream(document.resource, options.GetFormat());
    }
  }
}
