/*
 * Models a table found on a page: its row heights, its column widths and its cells, each of which
 * may span several rows and columns. The constructor builds a two-level map from row index to
 * column index to cell, so the indexer can find the cell covering any grid position. Cells keeps
 * the cells in input order as a read-only collection.
 */
namespace GalnoRas.Parser.Data
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Runtime.InteropServices;


    [ComVisible(false)]
    public sealed class PageTableArea : PageArea
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<double> rowHeights;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<double> columnWidths;
        /// <summary>
        /// Every position a spanning cell covers gets its own entry pointing to that same cell.
        /// Positions that no cell covers have no entry.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IDictionary<int, IDictionary<int, PageTableAreaCell>> cellMap;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ICollection<PageTableAreaCell> cellCollection;

        public PageTableArea(
            IEnumerable<double> rows, IEnumerable<double> columns, IEnumerable<PageTableAreaCell> cells, Page page,
            Rectangle rectangle)
            : base(page, rectangle)
        {
            if (rows == null)
            {
                throw new ArgumentNullException("rows");
            }
            if (columns == null)
            {
                throw new ArgumentNullException("columns");
            }
            if (cells == null)
            {
                throw new ArgumentNullException("cells");
            }
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }
            if (rectangle == null)
            {
                throw new ArgumentNullException("rectangle");
            }
            rowHeights = new List<double>(rows);
            columnWidths = new List<double>(columns);
            cellMap = new Dictionary<int, IDictionary<int, PageTableAreaCell>>();
            // For example, a cell at row 1, column 2 with RowSpan 2 and ColumnSpan 3 fills rows 1
            // and 2, columns 2 to 4: six entries, all the same cell. If two cells cover one
            // position, the one enumerated later replaces the earlier entry.
            foreach (PageTableAreaCell cell in cells)
            {
                for (int rowIndex = cell.RowIndex; rowIndex < cell.RowIndex + cell.RowSpan; rowIndex++)
                {
                    if (!cellMap.ContainsKey(rowIndex))
                    {
                        cellMap[rowIndex] = new Dictionary<int, PageTableAreaCell>();
                    }
                    var row = cellMap[rowIndex];
                    for (int columnIndex = cell.ColumnIndex; columnIndex < cell.ColumnIndex + cell.ColumnSpan;
                        columnIndex++)
                    {
                        row[columnIndex] = cell;
                    }
                }
            }
            // The read-only wrapper rejects Add and Remove, so Cells cannot drift away from the
            // map built above.
            cellCollection = new ReadOnlyCollection<PageTableAreaCell>(new List<PageTableAreaCell>(cells));
        }

        /// <summary>
        /// Counts come from the heights and widths lists, not from the cells, so the cell positions
        /// are not checked against them.
        /// </summary>
        public int RowCount
        {
            get
            {
                return rowHeights.Count;
            }
        }

        public int ColumnCount
        {
            get
            {
                return columnWidths.Count;
            }
        }

        public ICollection<PageTableAreaCell> Cells
        {
            get
            {
                return cellCollection;
            }
        }

        /// <summary>
        /// Returns null instead of throwing when no cell covers the position, including for indexes
        /// outside the table.
        /// </summary>
        public PageTableAreaCell this[int rowIndex, int columnIndex]
        {
            get
            {
                if (!cellMap.ContainsKey(rowIndex))
                {
                    return null;
                }
                var row = cellMap[rowIndex];
                if (!row.ContainsKey(columnIndex))
                {
                    return null;
                }
                return row[columnIndex];
            }
        }

        /// <summary>
        /// An out-of-range index throws ArgumentOutOfRangeException from the list indexer, unlike
        /// the cell indexer, which returns null.
        /// </summary>
        public double GetRowHeight(int rowIndex)
        {
            return rowHeights[rowIndex];
        }

        public double GetColumnWidth(int columnIndex)
        {
            return columnWidths[columnIndex];
        }
    }
}
