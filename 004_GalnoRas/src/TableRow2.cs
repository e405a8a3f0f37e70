using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class TableRow2
{
    private readonly List<ICell2> cells;
    private readonly TableModel parentTable;
    private TableRowElement2 rowStyle;
    private int rowIndex;

    /// <summary>
    /// Fills columns 1 to cellsCount, each cell addressed by this row number and its column.
    /// </summary>
    private TableRow2(TableModel parentTable, int rowNumber, int cellsCount)
    {
        this.parentTable = parentTable;
        SetRowIndex(rowNumber);
        cells = new List<ICell2>(cellsCount);
        for (var i = 1; i <= cellsCount; i++)
        {
            var cellAddress = new CellReference2(rowNumber, i, parentTable);
            cells.Add(new ITableModel(this, cellAddress));
        }
    }

    /// <summary>
    /// Creates a new instance of the <see cref="TableRow2"/> class.
    /// </summary>
    /// <param name="parentTable">The table that contains this row.</param>
    /// <param name="rowNumber">1-based index of the row in the table.</param>
    /// <param name="cellsCount">Number of cells that this row should have.</param>
    /// <returns>New instance of <see cref="TableRow2"/>.</returns>
    /// <exception cref="T:System.ArgumentNullException"><paramref name="parentTable"/> is null.</exception>
    /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="cellsCount"/> is zero or negative- or- <paramref name="rowNumber" /> is zero or negative.</exception>
    internal static TableRow2 Create(TableModel parentTable, int rowNumber, int cellsCount)
    {
        if (parentTable == null)
        {
            throw new ArgumentNullException("baseTable");
        }
        if (rowNumber < 1)
        {
            throw new ArgumentOutOfRangeException("rowNumber", rowNumber, "Row and column numbers are 1-based (start from 1) and thus cannot be 0");
        }
        if (cellsCount < 1)
        {
            throw new ArgumentOutOfRangeException("cellsCount");
        }
        return new TableRow2(parentTable, rowNumber, cellsCount);
    }

    /// <summary>
    /// Gets the table that contains this row.
    /// </summary>
    public TableModel GetBaseTable()
    {
        return parentTable;
    }

    /// <summary>Gets the number of cells that the row has.</summary>
    /// <returns>The number of cells in the row.</returns>
    public int GetCellCount()
    {
        return cells.Count;
    }

    /// <summary>
    /// Gets the 1-based index of this row in its containing table.
    /// </summary>
    public int GetRowIndex() { return rowIndex; }

    internal void SetRowIndex(int value)
    {
        rowIndex = value;
    }

    /// <summary>Gets a cell by its column index.</summary>
    /// <param name="columnNumber">1-based index of the cell (or the column number) to return; negative values count from the end.</param>
    /// <returns>A cell at the specified index (or column).</returns>
    /// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="columnNumber"/> is zero- or -its absolute value is greater then the actual number of columns.</exception>
    [IndexerName("Cells")]
    public ICell2 this[int columnNumber]
    {
        get
        {
            if (columnNumber == 0)
            {
                throw new ArgumentOutOfRangeException("columnNumber", columnNumber, "Row and column numbers are 1-based (start from 1) and thus cannot be 0");
            }
            // With 3 cells, the valid numbers are 1..3 and -3..-1. int.MinValue makes Math.Abs
            // throw OverflowException before this check can report it.
            if (Math.Abs(columnNumber) > cells.Count)
            {
                throw new ArgumentOutOfRangeException("columnNumber", columnNumber, string.Format("Specified column number '{0}' exceeds the number of columns in this table ('{1}')", columnNumber, cells.Count));
            }
            if (columnNumber > 0)
            {
                return cells[columnNumber - 1];
            }
            else
            {
                // A negative number counts from the end: -1 gives the last cell, and -3 with 3
                // cells gives the first.
                return cells[cells.Count + columnNumber];
            }
        }
        internal set
        {
            // The setter takes the same column numbers as the getter but rejects null cells, so
            // every slot stays filled.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (columnNumber == 0)
            {
                throw new ArgumentOutOfRangeException("columnNumber", columnNumber, "Row and column numbers are 1-based (start from 1) and thus cannot be 0");
            }
            if (Math.Abs(columnNumber) > cells.Count)
            {
                throw new ArgumentOutOfRangeException("columnNumber", columnNumber, string.Format("Specified column number '{0}' exceeds the number of columns in this table ('{1}')", columnNumber, cells.Count));
            }
            if (columnNumber > 0)
            {
                cells[columnNumber - 1] = value;
            }
            else
            {
                cells[cells.Count + columnNumber] = value;
            }
        }
    }

    /// <summary>
    /// The style is created once and reused. The owner is copied only at creation, and only if the
    /// table has one then.
    /// </summary>
    public TableRowElement2 GetOrCreateStyle()
    {
        if (rowStyle == null)
        {
            rowStyle = new TableRowElement2();
            if (parentTable.Owner() != null)
                ((IQueueHolder)rowStyle).SetOwner(parentTable.Owner());
        }
        return rowStyle;
    }
}
