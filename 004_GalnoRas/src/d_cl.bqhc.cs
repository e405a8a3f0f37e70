/*
 * Splits a workbook into separate workbooks by worksheet, either into ranges of sheets or into
 * single sheets. Both methods load the source once. For each part they create an empty workbook,
 * copy the chosen sheets into it and save it in the source format as a StreamContext. When
 * GalnoRas.Merger.License.IsLicensed is false, the result holds at most three parts.
 */
using System.IO;
using System.Linq;
using System;
using Aspose.Cells;

internal sealed class WorkbookSplitter : PageSplitter
{
    protected override EntryCollectionHolder SplitByLines(Stream stream, DocumentFormat format, string tag, int[] pages)
    {
        EntryCollectionHolder signResult = new EntryCollectionHolder();

        WorkbookLoadRequest loadRequest = new WorkbookLoadRequest(format, tag);
        using (WorkbookDocument excelContainer = new WorkbookDocument(stream, loadRequest, true))
        {
            // Adjacent split points bound each part, so part i copies zero-based sheets pg[i-1]
            // through pg[i]-1. Example: points {0, 2, 5} give sheets 0-1 and 2-4.
            var pg = PageSplitter.BuildInclusiveSplitPoints(pages, excelContainer.GetEntryCount());
            for (int i = 1; i < pg.Length; i++)
            {
                // The limit is checked on every pass, so an unlicensed run skips the remaining
                // parts instead of failing.
                if (signResult.GetEntries().Count < 3 || GalnoRas.Merger.License.IsLicensed)
                {
                    using (WorkbookDocument container = new WorkbookDocument(true))
                    {
                        // Clearing the new workbook's default sheets makes the output hold only
                        // the copied sheets.
                        container.resource.Worksheets.Clear();
                        for (int num = pg[i - 1]; num < pg[i]; num++)
                        {
                            Aspose.Cells.Worksheet sheet = excelContainer.resource.Worksheets[num];
                            // A sheet of the same type is added first and then filled by Copy from
                            // the source sheet.
                            int index = container.resource.Worksheets.Add(sheet.Type);
                            container.resource.Worksheets[index].Copy(sheet);
                        }

                        StreamContext result = CreateExcelContainer(container.resource, format);
                        signResult.GetEntries().Add(result);
                    }
                }
            }
        }
        return signResult;
    }


    protected override EntryCollectionHolder SplitByPages(Stream stream, DocumentFormat format, string tag, int[] pages)
    {
        EntryCollectionHolder signResult = new EntryCollectionHolder();

        WorkbookLoadRequest loadRequest = new WorkbookLoadRequest(format, tag);
        using (WorkbookDocument excelContainer = new WorkbookDocument(stream, loadRequest, true))
        {
            // Page numbers are one-based sheet numbers, and a number repeated in pages produces a
            // duplicate part.
            foreach (var num in pages)
            {
                if (signResult.GetEntries().Count < 3 || GalnoRas.Merger.License.IsLicensed)
                {
                    using (WorkbookDocument container = new WorkbookDocument(true))
                    {
                        container.resource.Worksheets.Clear();
                        Aspose.Cells.Worksheet sheet = excelContainer.resource.Worksheets[num - 1];
                        int index = container.resource.Worksheets.Add(sheet.Type);
                        container.resource.Worksheets[index].Copy(sheet);
                        StreamContext result = CreateExcelContainer(container.resource, format);
                        // The one-based sheet number is stored on the part through SetLength.
                        result.SetLength(num);
                        signResult.GetEntries().Add(result);
                    }
                }
            }
        }

        return signResult;
    }

    private StreamContext CreateExcelContainer(Workbook cells, DocumentFormat format)
    {
        // The format is used both to save the workbook and to tag the resulting StreamContext.
        return new StreamContext(WorkbookTrimmer.SaveWorkbookToStream(cells, format), format);
    }
}
