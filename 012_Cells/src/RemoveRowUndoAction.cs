/*
 * Records a worksheet and row index and captures grid state at construction. Begin and End each
 * restore that state, call a worksheet row method (ccxf or ccwy) with rowIndex and false, then
 * refresh the grid.
 */
using Aspose.Cells.GridDesktop;
using Aspose.Cells.GridDesktop.Data;
using System.Collections;

internal sealed class RemoveRowUndoAction : WorksheetViewState
{
    private Worksheet worksheet;
    private int rowIndex;
    private ArrayList savedCells;
    private ArrayList savedStyles;
    private ArrayList savedMerges;
    private ArrayList savedObjects;
    private GridRow savedRow;
    private Style savedStyle;
    private GridFont savedFont;
    internal ArrayList pendingItems;

    private RemoveRowUndoAction(Worksheet wsht, int index, GridRow grow)
    {
        this.worksheet = wsht;
        this.rowIndex = index;
        this.Capture(wsht.GridDesktop, wsht);
    }

    internal static RemoveRowUndoAction Create(Worksheet wsht, int index, GridRow grow)
    {
        // A null sheet or a negative index yields null instead of an action, so callers must check
        // the result.
        if ((wsht != null) && (index >= 0))
        {
            return new RemoveRowUndoAction(wsht, index, grow);
        }

        return null;
    }

    internal override bool TryBegin(Worksheet sheet, int row, int column)
    {
        if (this.worksheet != sheet)
        {
            return false;
        }

        // Accepts only its own worksheet, and only when both row and column are -1.
        return (row == -1) && (column == -1);
    }

    internal override void Begin()
    {
        this.Restore();
        this.worksheet.ccxf(this.rowIndex, false);
        this.RefreshGrid();
    }

    internal override void End()
    {
        this.Restore();
        this.worksheet.ccwy(this.rowIndex, false);
        this.RefreshGrid();
    }
}
