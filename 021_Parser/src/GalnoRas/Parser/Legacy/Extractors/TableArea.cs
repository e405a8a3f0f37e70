using System;
using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Represents table area.
    /// </summary>
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class TableArea
    {
        /// <summary>
        /// Maps row to column to cell. A spanning cell sits under every row and column it covers,
        /// so the indexer finds it from any of them.
        /// </summary>
        private readonly Dictionary<int, Dictionary<int, TableAreaCell>> cellIndex;
        private readonly List<double> columns;
        private readonly List<double> rows;

        /// <summary>
        /// Initializes a new instance of the <see cref="TableArea"/> class.
        /// </summary>
        /// <param name="rows">Collection that contains table row heights.</param>
        /// <param name="columns">Collection that contains table column widths.</param>
        /// <param name="cells">Collection of table cells.</param>
        public TableArea(IList<double> rows, IList<double> columns, IList<TableAreaCell> cells)
        {
            // The row and column lists are copied, so later changes to the caller's lists do not
            // affect this table.
            this.rows = new List<double>(rows);
            this.columns = new List<double>(columns);
            cellIndex = new Dictionary<int, Dictionary<int, TableAreaCell>>();
            foreach (TableAreaCell cell in cells)
            {
                // The row dictionaries must exist before AddCellToIndex writes into them, because
                // its indexer assignment throws KeyNotFoundException on a missing row key.
                FillTableIfNecessary(cell);
                AddCellToIndex(cell);
            }
        }

        /// <summary>
        /// Gets the number of rows.
        /// </summary>
        public int RowCount
        {
            get
            {
                return rows.Count;
            }
        }

        /// <summary>
        /// Gets the number of columns.
        /// </summary>
        public int ColumnCount
        {
            get
            {
                return columns.Count;
            }
        }

        /// <summary>
        /// Gets cell with specified coordinates.
        /// </summary>
        /// <param name="row">Row.</param>
        /// <param name="column">Column.</param>
        /// <returns>Table cell or null if no cell found.</returns>
        public TableAreaCell this[int row, int column]
        {
            get
            {
                // A missing row or column gives null rather than an exception, so gaps, cells with
                // no text and indexes out of range all read as empty.
                if (cellIndex.ContainsKey(row) && cellIndex[row].ContainsKey(column))
                {
                    return cellIndex[row][column];
                }
                return null;
            }
        }

        /// <summary>
        /// Gets row height.
        /// </summary>
        /// <param name="row">Row.</param>
        /// <returns>Row height.</returns>
        public double GetRowHeight(int row)
        {
            // This is a plain list index, so a row outside 0 to RowCount - 1 throws
            // ArgumentOutOfRangeException.
            return rows[row];
        }

        /// <summary>
        /// Gets column width.
        /// </summary>
        /// <param name="column">Column.</param>
        /// <returns>Column width.</returns>
        public double GetColumnWidth(int column)
        {
            return columns[column];
        }

        /// <summary>
        /// A cell that comes later and covers the same slot replaces the earlier one. A span of
        /// zero or less adds nothing.
        /// </summary>
        private void AddCellToIndex(TableAreaCell cell)
        {
            for (int row = cell.Row; row < cell.Row + cell.RowSpan; row++)
            {
                for (int column = cell.Column; column < cell.Column + cell.ColumnSpan; column++)
                {
                    cellIndex[row][column] = cell;
                }
            }
        }

        private void FillTableIfNecessary(TableAreaCell cell)
        {
            for (int row = cell.Row; row < cell.Row + cell.RowSpan; row++)
            {
                if (!cellIndex.ContainsKey(row))
                {
                    cellIndex[row] = new Dictionary<int, TableAreaCell>();
                }
            }
        }
    }
}
