/*
 * Copies chosen worksheets from several source workbooks into one new workbook, then trims it and
 * saves it in the requested format. Sources are handled in list order, and their sheets are
 * appended in range order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal class WorkbookMerger : IStreamProvider3
{
    public System.IO.Stream MergeWorkbooks(List<SourceItem> fileList, DocumentFormat format)
    {
        using (WorkbookDocument workbook = new WorkbookDocument(true))
        {
            // Clears the new workbook first, so the result holds only the copied sheets.
            workbook.resource.Worksheets.Clear();

            foreach (SourceItem file in fileList)
            {
                if (file.GetStream().CanSeek)
                {
                    // Rewinds the stream so loading starts at its beginning even if it was read
                    // before; a stream that cannot seek is used from its current position.
                    file.GetStream().Seek(0, System.IO.SeekOrigin.Begin);
                }

                //Load-options.
                WorkbookLoadRequest loadOptions = new WorkbookLoadRequest(file.GetFormat(), file.GetPassword(), false);
                WorkbookDocument source = new WorkbookDocument(file.GetStream(), loadOptions, false);
                // The range is given the source's sheet count and yields 1-based indexes, hence
                // the minus one below.
                var worksheetIndexs = file.GetRange(source.resource.Worksheets.Count);

                foreach (int worksheetIndex in worksheetIndexs)
                {
                    var sourceSheet = source.resource.Worksheets[worksheetIndex - 1];
                    // Adds a sheet of the source's type and copies the source sheet into it, so
                    // the sheets keep their order.
                    int index = workbook.resource.Worksheets.Add(sourceSheet.Type);
                    workbook.resource.Worksheets[index].Copy(sourceSheet);
                }

                source.resource.Dispose();
            }

            WorkbookTrimmer.TrimWorksheets(workbook.resource);
            // Saves the stream before the using block disposes the workbook.
            return WorkbookTrimmer.SaveWorkbookToStream(workbook.resource, format);
        }
    }
}
