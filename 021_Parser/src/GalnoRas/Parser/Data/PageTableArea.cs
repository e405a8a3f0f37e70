namespace GalnoRas.Parser.Data
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents a table area of a page.
    /// </summary>
    public sealed class PageTableArea : PageArea
    {
        /// <summary>
        /// The grid maps row index to column index to cell; a spanning cell appears under every
        /// slot it covers.
        /// </summary>
        private readonly ICollection<PageTableAreaCell> cells;
        private readonly List<double> columns;
        private readonly Dictionary<int, Dictionary<int, PageTableAreaCell>> grid;
        private readonly List<double> rows;

        /// <summary>
        /// Initializes a new instance of the <see cref="PageTableArea"/> class
        /// with the specified rows, columns, cells, page and rectangle.
        /// </summary>
        /// <param name="rows">The rows list.</param>
        /// <param name="columns">The columns range.</param>
        /// <param name="cells">The cells list.</param>
        /// <param name="page">The area page.</param>
        /// <param name="rectangle">The area rectangle.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="cells"/> is null.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="page"/> is null.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="rectangle"/> is null.
        /// </exception>
        internal PageTableArea(IEnumerable<double> rows, IEnumerable<double> columns, IEnumerable<PageTableAreaCell> cells, Page page, Rectangle rectangle)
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

            // Row heights and column widths are copied, so the table does not see later changes to
            // the caller's sequences.
            this.rows = new List<double>(rows);
            this.columns = new List<double>(columns);
            this.grid = new Dictionary<int, Dictionary<int, PageTableAreaCell>>();

            // Each cell fills every slot of its span: a cell at row 1, column 2 with RowSpan 2 and
            // ColumnSpan 3 occupies rows 1-2 by columns 2-4, six slots.
            foreach (var cell in cells)
            {
                for (int i = cell.RowIndex; i < cell.RowIndex + cell.RowSpan; i++)
                {
                    if (!this.grid.ContainsKey(i))
                    {
                        this.grid[i] = new Dictionary<int, PageTableAreaCell>();
                    }

                    var line = this.grid[i];
                    for (int j = cell.ColumnIndex; j < cell.ColumnIndex + cell.ColumnSpan; j++)
                    {
                        // Overlapping cells are not rejected; a later cell overwrites an earlier
                        // one in shared slots.
                        line[j] = cell;
                    }
                }
            }

            // cells is enumerated a second time here, so a one-shot sequence would leave this
            // collection empty.
            this.cells = new ReadOnlyCollection<PageTableAreaCell>(new List<PageTableAreaCell>(cells));
        }

        /// <summary>
        /// Gets the total number of existed rows.
        /// </summary>
        public int RowCount
        {
            get
            {
                // Counts come from the rows and columns lists, not from the cells placed in the
                // grid.
                return this.rows.Count;
            }
        }

        /// <summary>
        /// Gets the total number of existed columns.
        /// </summary>
        public int ColumnCount
        {
            get
            {
                return this.columns.Count;
            }
        }

        /// <summary>
        /// Gets a list of area cells.
        /// </summary>
        public ICollection<PageTableAreaCell> Cells
        {
            get
            {
                return this.cells;
            }
        }

        /// <summary>
        /// Selects area cell by row and column index.
        /// </summary>
        /// <param name="rowIndex">The cell row index.</param>
        /// <param name="columnIndex">The cell column index.</param>
        /// <returns>Area cell with the specified cell row and column index.</returns>
        public PageTableAreaCell this[int rowIndex, int columnIndex]
        {
            get
            {
                // Slots not covered by any cell return null instead of throwing.
                if (!this.grid.ContainsKey(rowIndex))
                {
                    return null;
                }

                var line = this.grid[rowIndex];
                if (!line.ContainsKey(columnIndex))
                {
                    return null;
                }

                return line[columnIndex];
            }
        }

        /// <summary>
        /// Returns row height.
        /// </summary>
        /// <param name="rowIndex">The requested row index.</param>
        /// <returns>The total row height.</returns>
        public double GetRowHeight(int rowIndex)
        {
            // Indexes outside the row list throw ArgumentOutOfRangeException, unlike the cell
            // indexer, which returns null.
            return this.rows[rowIndex];
        }

        /// <summary>
        /// Returns column width.
        /// </summary>
        /// <param name="columnIndex">The requested column index.</param>
        /// <returns>The total column width.</returns>
        public double GetColumnWidth(int columnIndex)
        {
            return this.columns[columnIndex];
        }
    }
}
