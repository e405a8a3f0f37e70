/*
 * Stores an immutable table cell location: a row and column index plus row and column spans.
 */
using System;

internal sealed class TableCellPosition
{
    private readonly int rowIndex;
    private readonly int rowSpan;
    private readonly int columnIndex;
    private readonly int columnSpan;

    /// <summary>
    /// Indexes may be 0 but spans must be at least 1; a cell at row 2 with rowSpan 2 covers rows 2
    /// and 3.
    /// </summary>
    public TableCellPosition(int rowIndex, int columnIndex, int rowSpan, int columnSpan)
    {
        if (rowIndex < 0)
        {
            throw new ArgumentOutOfRangeException("rowIndex");
        }

        if (columnIndex < 0)
        {
            throw new ArgumentOutOfRangeException("columnIndex");
        }

        if (rowSpan <= 0)
        {
            throw new ArgumentOutOfRangeException("rowSpan");
        }

        if (columnSpan <= 0)
        {
            throw new ArgumentOutOfRangeException("columnSpan");
        }

        this.rowIndex = rowIndex;
        this.rowSpan = rowSpan;
        this.columnIndex = columnIndex;
        this.columnSpan = columnSpan;
    }

    public int RowIndex()
    {
        return rowIndex;
    }

    public int RowSpan()
    {
        return rowSpan;
    }

    public int ColumnIndex()
    {
        return columnIndex;
    }

    public int ColumnSpan()
    {
        return columnSpan;
    }
}
