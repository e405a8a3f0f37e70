/*
 * Maps x positions onto a grid of column boundaries and records, for each table row, the cells
 * laid over that grid. The constructor turns the column widths into cumulative boundary positions.
 * AddRowSpan registers rows, creating a TableInfo for each new table, and AddCellSpan appends cell
 * spans to a row already registered. The offset getters read those records back. All table lookups
 * go through FindTableInfo, which keeps a cursor so that lookups of the same or the next table are
 * fast.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed partial class TableGridLayout
{
    private sealed partial class CellSpan
    {
        private readonly Cell cell;

        private readonly int width;

        /// <summary>
        /// Grid boundary where the cell ends. The width is this end minus the end of the previous
        /// span in the row.
        /// </summary>
        private readonly int end;

        internal CellSpan(Cell cell, int width, int end)
        {
            this.cell = cell;
            this.width = width;
            this.end = end;
        }
    }

    private sealed partial class TableInfo
    {
        private readonly Table table;

        private readonly List<RowInfo> rows;

        private int currentRow;

        internal TableInfo(Table table)
        {
            this.table = table;
            rows = new List<RowInfo>();
        }
    }

    private sealed partial class RowInfo
    {
        private readonly Row row;

        private readonly int index;

        private readonly List<CellSpan> spans;

        private int currentSpan;

        internal RowInfo(Row row, int index)
        {
            this.row = row;
            this.index = index;
            spans = new List<CellSpan>();
        }
    }

    private readonly double[] columnWidths;

    /// <summary>
    /// One more entry than there are columns. Entry i is the left edge of column i and the last
    /// entry is the right edge of the grid.
    /// </summary>
    private readonly double[] columnPositions;

    private readonly bool rightToLeft;

    private readonly PageSetup pageSetup;

    private readonly Dictionary<Table, Deferred<List<Node>>> cellNodes;

    /// <summary>
    /// Tables in registration order. The currentTable field below is a cursor into this list used
    /// by FindTableInfo.
    /// </summary>
    private readonly List<TableInfo> tables = new System.Collections.Generic.List<TableInfo>();

    private int currentTable;

    internal TableGridLayout(double[] columns, double start, bool rightToLeft, PageSetup pageSetup, Dictionary<Table, Deferred<List<Node>>> cellsMap)
    {
        this.columnWidths = columns;
        this.columnPositions = new double[this.ColumnWidths().Length + 1];
        // Example: widths [10, 20, 30] with start 5 give positions [5, 15, 35, 65].
        double position = start;
        for (int i = 0; i < this.ColumnWidths().Length; i++)
        {
            this.ColumnPositions()[i] = position;
            position += this.ColumnWidths()[i];
        }

        this.ColumnPositions()[this.ColumnWidths().Length] = position;
        this.rightToLeft = rightToLeft;
        this.pageSetup = pageSetup;
        this.cellNodes = cellsMap;
    }

    /// <summary>
    /// Scans left to right and stops once the distance starts to grow, returning the nearest
    /// boundary index. With positions [5, 15, 35, 65], x = 14 gives distances 9, 1, 21, so the
    /// result is 1. A tie goes to the later index: x = 10 also returns 1. If no stop occurs, the
    /// last index is returned.
    /// </summary>
    internal int FindColumnIndex(double x)
    {
        double previousDistance = double.MaxValue;
        for (int i = 0; i < this.ColumnPositions().Length; i++)
        {
            double distance = Math.Abs(x - this.ColumnPositions()[i]);
            if (distance > previousDistance)
            {
                return i - 1;
            }

            previousDistance = distance;
        }

        return this.ColumnPositions().Length - 1;
    }

    /// <summary>
    /// Mirror of FindColumnIndex that scans from the right, so a tie goes to the earlier index.
    /// With positions [5, 15, 35, 65], x = 10 returns 0.
    /// </summary>
    internal int FindColumnIndexFromEnd(double x)
    {
        double previousDistance = double.MaxValue;
        for (int i = this.ColumnPositions().Length - 1; i >= 0; i--)
        {
            double distance = Math.Abs(x - this.ColumnPositions()[i]);
            if (distance > previousDistance)
            {
                return i + 1;
            }

            previousDistance = distance;
        }

        return 0;
    }

    /// <summary>
    /// Distance between two boundary indexes. With positions [5, 15, 35, 65], the range (1, 3)
    /// gives 50.
    /// </summary>
    internal double ColumnSpanWidth(int startIndex, int endIndex)
    {
        return this.ColumnPositions()[endIndex] - this.ColumnPositions()[startIndex];
    }

    /// <summary>
    /// The row's table must already be registered through AddRowSpan, because FindTableInfo returns
    /// null for an unknown table. The span width is x2 minus the end of the previous span, or minus
    /// the row's offset for the first cell. Example: with spans ending at 5 and x2 = 8, the width
    /// is 3.
    /// </summary>
    internal void AddCellSpan(Cell cell, int x2)
    {
        Row row = cell.ParentRow;
        RowInfo rowInfo = this.FindTableInfo(row.ParentTable).FindRow(row);
        int count = rowInfo.GetCellSpans().Count;
        int previousEnd = ((count > 0) ? rowInfo.GetCellSpans()[count - 1].GetEnd() : rowInfo.GetOffset());
        CellSpan item = new TableGridLayout.CellSpan(cell, x2 - previousEnd, x2);
        rowInfo.GetCellSpans().Add(item);
    }

    internal void AddRowSpan(Row row, int index)
    {
        RowInfo item = new TableGridLayout.RowInfo(row, index);
        this.GetOrAddTableInfo(row.ParentTable).GetRows().Add(item);
    }

    internal int GetRowOffset(Row row)
    {
        return this.FindTableInfo(row.ParentTable).FindRow(row).GetOffset();
    }

    internal int GetCellOffset(Cell cell)
    {
        Row row = cell.ParentRow;
        return this.FindTableInfo(row.ParentTable).FindRow(row).FindCell(cell).GetOffset();
    }

    private TableInfo GetOrAddTableInfo(Table table)
    {
        TableInfo tableInfo = this.FindTableInfo(table);
        if (tableInfo != null)
        {
            return tableInfo;
        }

        tableInfo = new TableInfo(table);
        this.tables.Add(tableInfo);
        return tableInfo;
    }

    /// <summary>
    /// Checks the cursor's table first, then the next one, then scans the whole list from the
    /// start. The cursor is left on the match, or reset to 0 with null returned when the table is
    /// not in the list. An empty list returns null at once.
    /// </summary>
    private TableInfo FindTableInfo(Table table)
    {
        if (this.tables.Count == 0)
        {
            return null;
        }

        if (this.tables[this.currentTable].GetTable() == table)
        {
            return this.tables[this.currentTable];
        }

        this.currentTable++;
        if (this.currentTable < this.tables.Count && this.tables[this.currentTable].GetTable() == table)
        {
            return this.tables[this.currentTable];
        }

        this.currentTable = 0;
        while (this.currentTable < this.tables.Count)
        {
            if (this.tables[this.currentTable].GetTable() == table)
            {
                return this.tables[this.currentTable];
            }

            this.currentTable++;
        }

        this.currentTable = 0;
        return null;
    }

    internal double[] ColumnWidths()
    {
        return this.columnWidths;
    }

    internal double[] ColumnPositions()
    {
        return this.columnPositions;
    }

    internal bool IsRightToLeft()
    {
        return this.rightToLeft;
    }

    internal PageSetup GetPageSetup()
    {
        return this.pageSetup;
    }

    internal Dictionary<Table, Deferred<List<Node>>> GetCellNodes()
    {
        return this.cellNodes;
    }
}
