/*
 * Per-row layout state: the Row, a CellContext array sized at construction, and plain get/set
 * values for the first-cell, last-cell and spanned flags, the span count and the width percent.
 * The array starts with every entry null. GetCells returns the array itself, so callers fill it in
 * place.
 */
using ZenbeMex.Tables;

internal sealed class RowState
{
    private readonly Row row;
    private readonly CellContext[] cells;
    private bool firstCell;
    private int spanCount;
    private double widthPercent;
    private bool lastCell;
    private bool spanned;

    internal RowState(int cellCount, Row row)
    {
        cells = new CellContext[cellCount];
        this.row = row;
    }

    internal Row GetRow() => row;

    internal CellContext[] GetCells() => cells;

    internal bool IsFirstCell() => firstCell;

    internal void SetFirstCell(bool value) => firstCell = value;

    internal int GetSpanCount() => spanCount;

    internal void SetSpanCount(int value) => spanCount = value;

    internal double GetWidthPercent() => widthPercent;

    internal void SetWidthPercent(double value) => widthPercent = value;

    internal bool IsLastCell() => lastCell;

    internal void SetLastCell(bool value) => lastCell = value;

    internal bool IsSpanned() => spanned;

    internal void SetSpanned(bool value) => spanned = value;
}
