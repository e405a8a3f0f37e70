/*
 * Saves a copy of a cell range so that a SheetRangeFormatter can be applied to it and later
 * reverted. The constructor fills a scratch range, held on the first sheet of a new Workbook, from
 * the worksheet's cells, then calls Capture. Begin calls Restore, applies the command to the range
 * and refreshes the grid. End calls Restore, fills the worksheet range back from the scratch copy,
 * and refreshes.
 */
using Aspose.Cells.GridDesktop;

internal sealed class WorksheetChangeTracker : WorksheetViewState
{
    Worksheet worksheet;
    SheetRangeFormatter command;
    Worksheet3 relativecell;
    CellRange6 range;
    private WorksheetChangeTracker(Worksheet worksheet, CellRange6 range, SheetRangeFormatter command)
    {
        this.worksheet = worksheet;
        this.range = range;

        CellRange4 src2 = new CellRange4(range, worksheet.GetSheetModel().GetCells());
        CellRange4 master2 = new CellRange4(range, GetDefaultStyle().GetCells());

        master2.Fill(src2);
        this.command = command;
        Capture(worksheet.GridDesktop, worksheet);
    }
    /// <summary>
    /// The scratch sheet is created on first use and then kept, so End reads the same cells that
    /// the constructor saved.
    /// </summary>
    internal Worksheet3 GetDefaultStyle()
    {
        if (relativecell == null)
        {
            Workbook c = new Workbook();
            relativecell = c.GetWorksheets()[0];
        }
        return relativecell;

    }
    /// <summary>
    /// Returns null for a null worksheet, so callers must check the result.
    /// </summary>
    internal static WorksheetChangeTracker Create(Worksheet worksheet_, CellRange6 range_, SheetRangeFormatter command)
    {
        if (worksheet_ != null)
        {

            return new WorksheetChangeTracker(worksheet_, range_, command);
        }
        return null;
    }


    internal override void Begin()
    {
        Restore();
        command.ApplyRange(worksheet.GetSheetModel().GetCells(), range);
        RefreshGrid();
    }
    internal override void End()
    {
        Restore();
        CellRange4 q = new CellRange4(range, worksheet.GetSheetModel().GetCells());
        CellRange4 master2 = new CellRange4(range, this.GetDefaultStyle().GetCells());
        q.Fill(master2);
        RefreshGrid();
    }
    /// <summary>
    /// True only for the same worksheet instance with row_ and column_ both -1; for example, (same
    /// sheet, -1, 3) returns false.
    /// </summary>
    internal override bool TryBegin(Worksheet sheet_, int row_, int column_)
    {
        WorksheetChangeTracker que = this;
        if (que.worksheet != sheet_)
            return false;
        if (row_ != -1)
            return false;
        return (column_ == -1);
    }
}
