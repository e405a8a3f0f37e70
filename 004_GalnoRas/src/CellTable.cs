/*
 * Represents one row of a TableModel2 as a fixed-size list of cell navigators, one per column,
 * built once in the constructor. Create checks its arguments and is the only way to build one. The
 * indexer reads or replaces cells by 1-based column number, and negative numbers count back from
 * the end. A TableRowElement holding the row's extended properties is built on the first request
 * and reused after that.
 */
using System;
using System.Collections.Generic;

internal sealed class CellTable
{
    /// <summary>
    /// Slot i holds column i+1. The list's length is set at construction, because the indexer
    /// setter only replaces entries and never adds or removes them.
    /// </summary>
    private readonly List<INodeNavigator> cells;

    private readonly TableModel2 baseTable;

    private TableRowElement rowElement;

    /// <summary>
    /// Set in the constructor and changeable through SetRowNumber. The cells built in the
    /// constructor were given the starting row number.
    /// </summary>
    private int rowNumber;

    private CellTable(TableModel2 baseTable, int rowNumber, int cellsCount)
    {
        this.baseTable = baseTable;
        this.SetRowNumber(rowNumber);
        this.cells = new List<INodeNavigator>(cellsCount);
        // Columns are numbered from 1, so a cellsCount of 3 creates references for columns 1, 2
        // and 3.
        for (int column = 1; column <= cellsCount; column++)
        {
            this.cells.Add(new CellRangeSelection(this, new CellReference(rowNumber, column, baseTable)));
        }
    }

    internal static CellTable Create(TableModel2 baseTable, int rowNumber, int cellsCount)
    {
        if (baseTable == null)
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

        return new CellTable(baseTable, rowNumber, cellsCount);
    }

    public TableModel2 GetBaseTable() => this.baseTable;

    public int GetColumnCount() => this.cells.Count;

    public int GetRowNumber() => this.rowNumber;

    internal void SetRowNumber(int rowNumber) => this.rowNumber = rowNumber;

    /// <summary>
    /// Gets or sets the cell by column number.
    /// </summary>
    public INodeNavigator this[int columnNumber]
    {
        get
        {
            // Validate the argument first
            if (columnNumber == 0)
            {
                throw new ArgumentOutOfRangeException("columnNumber", columnNumber, "Row and column numbers are 1-based (start from 1) and thus cannot be 0");
            }

            // With 5 cells, any number from -5 to 5 except 0 passes this check, and 6 or -6
            // throws.
            if (Math.Abs(columnNumber) > this.cells.Count)
            {
                throw new ArgumentOutOfRangeException("columnNumber", columnNumber, string.Format("Specified column number '{0}' exceeds the number of columns in this table ('{1}')", columnNumber, this.cells.Count));
            }

            // Negative numbers count back from the end. With 5 cells, -1 reads cells[4], -5 reads
            // cells[0] and 2 reads cells[1].
            return columnNumber > 0 ? this.cells[columnNumber - 1] : this.cells[this.cells.Count + columnNumber];
        }

        internal set
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (columnNumber == 0)
            {
                throw new ArgumentOutOfRangeException("columnNumber", columnNumber, "Row and column numbers are 1-based (start from 1) and thus cannot be 0");
            }

            if (Math.Abs(columnNumber) > this.cells.Count)
            {
                throw new ArgumentOutOfRangeException("columnNumber", columnNumber, string.Format("Specified column number '{0}' exceeds the number of columns in this table ('{1}')", columnNumber, this.cells.Count));
            }

            // Uses the same mapping as the getter, so a negative column replaces a cell counted
            // from the end.
            if (columnNumber > 0)
            {
                this.cells[columnNumber - 1] = value;
            }
            else
            {
                this.cells[this.cells.Count + columnNumber] = value;
            }
        }
    }

    public TableRowElement GetExtendedProperties()
    {
        // The element and its link to the owner are made only on the first call. An owner set on
        // the base table after that is not applied to the cached element.
        if (this.rowElement == null)
        {
            this.rowElement = new TableRowElement();
            if (this.baseTable.GetOwner() != null)
            {
                ((IResultHolder)this.rowElement).SetResult(this.baseTable.GetOwner());
            }
        }

        return this.rowElement;
    }
}
