/*
 * Tracks a rectangular selection of table cells held as a first and a last cell reference, and
 * reports its size, steps to neighbouring cells and grows it. The size and corner methods compute
 * on demand from the two references. A one-cell selection, where the references compare equal,
 * short-circuits each of them to the first cell or a count of 1. Only lastCell changes after
 * construction: the insert methods write new cells into the base table and then move lastCell to
 * the last cell written. Cells is fetched from the owning table on every access, and Style builds
 * one format object lazily.
 */
using System;
using System.Collections.Generic;

internal sealed class CellRangeSelection : INodeNavigator
{
    private readonly CellTable table;
    /// <summary>
    /// Stays null until the first Style() call, which creates it; later calls reuse it.
    /// </summary>
    private TableDataCell style;
    private CellReference firstCell;
    /// <summary>
    /// InsertRows and InsertColumns move it to the last cell they add.
    /// </summary>
    private CellReference lastCell;

    internal CellRangeSelection(CellTable table, CellReference firstCell, CellReference lastCell)
    {
        this.table = table;
        SetFirstCell(firstCell);
        SetLastCell(lastCell);
    }

    /// <summary>
    /// Compares the two references with the != operator; when they are equal, every size method
    /// reports 1 and both corner methods return the first cell.
    /// </summary>
    public bool IsMultiCell()
    {
        return FirstCell() != LastCell();
    }

    public CellReference FirstCell()
    {
        return firstCell;
    }

    private void SetFirstCell(CellReference value)
    {
        firstCell = value;
    }

    public CellReference TopLeftCell()
    {
        if (!IsMultiCell())
        {
            return FirstCell();
        }
        return Cells.CreatePosition(FirstCell().RowNumber(), LastCell().ColumnNumber());
    }

    public CellReference LastCell()
    {
        return lastCell;
    }

    private void SetLastCell(CellReference value)
    {
        lastCell = value;
    }

    public CellReference BottomRightCell()
    {
        if (!IsMultiCell())
        {
            return FirstCell();
        }
        return Cells.CreatePosition(LastCell().RowNumber(), FirstCell().ColumnNumber());
    }

    public int ColumnCount()
    {
        if (!IsMultiCell())
        {
            return 1;
        }
        // BottomRightCell takes its column from the first cell, so for (2,1) to (4,3) this gives 3
        // - 1 + 1 = 3.
        return LastCell().ColumnNumber() - BottomRightCell().ColumnNumber() + 1;
    }

    public int RowCount()
    {
        if (!IsMultiCell())
        {
            return 1;
        }
        return LastCell().RowNumber() - FirstCell().RowNumber() + 1;
    }

    public int CellCount()
    {
        if (!IsMultiCell())
        {
            return 1;
        }
        // For (2,1) to (4,3): columns 3 - 1 + 1 = 3, rows 4 - 2 + 1 = 3, so 9 cells.
        int columns = LastCell().ColumnNumber() - FirstCell().ColumnNumber() + 1;
        int rows = LastCell().RowNumber() - FirstCell().RowNumber() + 1;
        return columns * rows;
    }

    public CellReference Position
    {
        get
        {
            return FirstCell();
        }
    }

    public TableModel2 Cells
    {
        get
        {
            return table.GetBaseTable();
        }
    }

    /// <summary>
    /// Neighbour lookups look only at the first cell, whatever the selection's size. Positions are
    /// 1-based, so column 1 has no left neighbour and null is returned.
    /// </summary>
    public INodeNavigator LeftRange
    {
        get
        {
            CellReference first = FirstCell();
            if (first.ColumnNumber() == 1)
            {
                return null;
            }
            return Cells.GetCell(first.RowNumber(), first.ColumnNumber() - 1);
        }
    }

    /// <summary>
    /// Right and down return null at the last column or row, as the base table reports them.
    /// </summary>
    public INodeNavigator RightRange
    {
        get
        {
            CellReference first = FirstCell();
            if (first.ColumnNumber() == Cells.GetColumnCount())
            {
                return null;
            }
            return Cells.GetCell(first.RowNumber(), first.ColumnNumber() + 1);
        }
    }

    public INodeNavigator UpRange
    {
        get
        {
            CellReference first = FirstCell();
            if (first.RowNumber() == 1)
            {
                return null;
            }
            return Cells.GetCell(first.RowNumber() - 1, first.ColumnNumber());
        }
    }

    public INodeNavigator DownRange
    {
        get
        {
            CellReference first = FirstCell();
            if (first.RowNumber() == Cells.GetRowCount())
            {
                return null;
            }
            return Cells.GetCell(first.RowNumber() + 1, first.ColumnNumber());
        }
    }

    /// <summary>
    /// Extends the selection downward by writing new RangeCell objects into the base table, with
    /// the request clamped to the rows that remain; returns the rows actually added, which can be
    /// 0.
    /// </summary>
    public int InsertRows(int numberOfLowerRows)
    {
        if (numberOfLowerRows < 1)
        {
            throw new ArgumentOutOfRangeException("numberOfLowerRows");
        }
        // Example: rows 2 to 3 of a 5-row table leave 5 - 3 = 2 rows, so a request for 4 is cut to
        // 2.
        int available = Cells.GetRowCount() - BottomRightCell().RowNumber();
        if (available < numberOfLowerRows)
        {
            numberOfLowerRows = available;
        }
        if (numberOfLowerRows == 0)
        {
            return numberOfLowerRows;
        }
        var cells = new List<RangeCell>(ColumnCount() * numberOfLowerRows);
        // Row by row: for columns 1 to 2 and 2 new rows this builds (4,1), (4,2), (5,1), (5,2).
        for (int row = 1; row <= numberOfLowerRows; row++)
        {
            for (int column = 0; column < ColumnCount(); column++)
            {
                CellReference position = Cells.CreatePosition(BottomRightCell().RowNumber() + row, BottomRightCell().ColumnNumber() + column);
                cells.Add(new RangeCell(this, position));
            }
        }
        // All cells are built before the first SetCell call, and lastCell is moved only after
        // these calls. BottomRightCell and ColumnCount read lastCell, so moving it earlier would
        // shift the positions mid-loop.
        foreach (RangeCell cell in cells)
        {
            Cells.SetCell(cell);
        }
        // The final cell built, (5,2) in the example, becomes the new last cell.
        SetLastCell(cells[cells.Count - 1].Position);
        return numberOfLowerRows;
    }

    /// <summary>
    /// Grows the selection to the right in the same way: it clamps to the columns left after
    /// TopLeftCell's column, builds cells column by column and moves lastCell to the last one
    /// built.
    /// </summary>
    public int InsertColumns(int numberOfDextralColumns)
    {
        if (numberOfDextralColumns < 1)
        {
            throw new ArgumentOutOfRangeException("numberOfDextralColumns");
        }
        // Example: rows 1 to 2 and columns 1 to 2 of a 4-column table leave 4 - 2 = 2 columns,
        // giving (1,3), (2,3), (1,4), (2,4), with (2,4) the new last cell.
        int available = Cells.GetColumnCount() - TopLeftCell().ColumnNumber();
        if (available < numberOfDextralColumns)
        {
            numberOfDextralColumns = available;
        }
        if (numberOfDextralColumns == 0)
        {
            return numberOfDextralColumns;
        }
        var cells = new List<RangeCell>(RowCount() * numberOfDextralColumns);
        for (int column = 1; column <= numberOfDextralColumns; column++)
        {
            for (int row = 0; row < RowCount(); row++)
            {
                CellReference position = Cells.CreatePosition(TopLeftCell().RowNumber() + row, TopLeftCell().ColumnNumber() + column);
                cells.Add(new RangeCell(this, position));
            }
        }
        foreach (RangeCell cell in cells)
        {
            Cells.SetCell(cell);
        }
        SetLastCell(cells[cells.Count - 1].Position);
        return numberOfDextralColumns;
    }

    /// <summary>
    /// The format is bound to the base table's owner only if an owner exists at the first call;
    /// later calls return the same object.
    /// </summary>
    public TableDataCell Style()
    {
        if (style == null)
        {
            style = new TableDataCell();
            if (table.GetBaseTable().GetOwner() != null)
            {
                ((IResultHolder)style).SetResult(table.GetBaseTable().GetOwner());
            }
        }
        return style;
    }
}
