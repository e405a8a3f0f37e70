/*
 * Lists the workbook's worksheets as render jobs, skipping hidden ones unless told to include
 * them.
 */
using System.Collections.Generic;
using Aspose.Cells;

internal sealed class WorksheetItemProvider : IItemProvider
{
    private readonly Workbook _workbook;

    private readonly bool _includeHidden;

    public WorksheetItemProvider(Workbook workbook, bool includeHidden)
    {
        this._workbook = workbook;
        this._includeHidden = includeHidden;
    }

    public List<SheetRenderJob> GetItems()
    {
        List<SheetRenderJob> list = new List<SheetRenderJob>();
        int num = 0;
        foreach (Worksheet worksheet in this._workbook.Worksheets)
        {
            if (worksheet.IsVisible || this._includeHidden)
            {
                // The job number counts only the sheets that are added. With sheets visible,
                // hidden, visible and hidden sheets excluded, the jobs are numbered 0 and 1.
                list.Add(new SheetRenderJob(num++, worksheet));
            }
        }
        return list;
    }
}
