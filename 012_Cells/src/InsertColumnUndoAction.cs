/*
 * A reversible step bound to one worksheet and one column index. The constructor captures the grid
 * view state. Begin and End each restore that state, call ccwx or ccxc with the column, then
 * refresh the grid. Create returns null for a null worksheet or a negative column instead of
 * building a step.
 */
using Aspose.Cells.GridDesktop;

internal sealed class InsertColumnUndoAction : WorksheetViewState
{
    private Worksheet worksheet;
    private int columnIndex;

    private InsertColumnUndoAction(Worksheet worksheet, int columnIndex)
    {
        this.worksheet = worksheet;
        this.columnIndex = columnIndex;
        base.Capture(worksheet.GridDesktop, worksheet);
    }

    internal static InsertColumnUndoAction Create(Worksheet worksheet, int columnIndex)
    {
        if ((worksheet != null) && (columnIndex >= 0))
        {
            return new InsertColumnUndoAction(worksheet, columnIndex);
        }
        return null;
    }

    internal override void Begin()
    {
        base.Restore();
        this.worksheet.ccwx(this.columnIndex, false);
        base.RefreshGrid();
    }

    internal override void End()
    {
        base.Restore();
        this.worksheet.ccxc(this.columnIndex, false);
        base.RefreshGrid();
    }

    /// <summary>
    /// Matches only the same worksheet with both indices -1, so any call that names a specific cell
    /// is declined.
    /// </summary>
    internal override bool TryBegin(Worksheet sheet, int rowIndex, int colIndex)
    {
        return ((sheet == this.worksheet) && (rowIndex == -1) && (colIndex == -1));
    }
}
