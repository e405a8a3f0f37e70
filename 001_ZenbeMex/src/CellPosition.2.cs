/*
 * Immutable value that pairs a cell with a caller-supplied column index and a row index looked up
 * once, at construction, by TableGeometry2.GetRowIndex. A default instance has a null cell and
 * zero indices.
 */
using System.Diagnostics;
using ZenbeMex.Tables;

internal struct CellPosition
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Cell cell;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int rowIndex;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int columnIndex;

    internal CellPosition(Cell cell, int columnIndex)
    {
        this.cell = cell;
        this.columnIndex = columnIndex;
        rowIndex = TableGeometry2.GetRowIndex(cell);
    }

    internal Cell GetCell()
    {
        return cell;
    }

    internal int GetRowIndex()
    {
        return rowIndex;
    }

    internal int GetColumnIndex()
    {
        return columnIndex;
    }
}
