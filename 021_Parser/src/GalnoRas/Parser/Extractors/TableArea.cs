using System.Collections.Generic;

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Describes text tables.
    /// </summary>
    public sealed class TableArea
    {
        #region Fields

        /// <summary>
        /// Keyed by row index, then column index. A cell spanning several rows or columns is stored
        /// under every index pair it covers, so lookups by any covered position return the same
        /// cell object.
        /// </summary>
        private readonly Dictionary<int, Dictionary<int, TableAreaCell>> cellMap;
        private readonly List<double> columns;
        private readonly List<double> rows;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TableArea"/> class.
        /// </summary>
        /// <param name="rows">A list of calculated values of structured document rows heights</param>
        /// <param name="columns">A list of calculated values of structured document columns widths</param>
        /// <param name="cells">A list of calculated cells applying to previously calculated rows and columns</param>
        public TableArea(IList<double> rows, IList<double> columns, IList<TableAreaCell> cells)
        {
            // Rows and columns are copied so later changes to the caller's lists do not alter this
            // table.
            this.rows = new List<double>(rows);
            this.columns = new List<double>(columns);
            cellMap = new Dictionary<int, Dictionary<int, TableAreaCell>>();
            foreach (TableAreaCell cell in cells)
            {
                //add a row if it's not there...
                for (int i = cell.Row; i < cell.Row + cell.RowSpan; i++)
                    if (!cellMap.ContainsKey(i))
                        cellMap[i] = new Dictionary<int, TableAreaCell>();
                // A span of zero or less adds no entries, so such a cell cannot be reached through
                // the indexer.
                for (int i = cell.Row; i < cell.Row + cell.RowSpan; i++)
                {
                    for (int j = cell.Column; j < cell.Column + cell.ColumnSpan; j++)
                        cellMap[i][j] = cell; // Let's map all important rows and columns to this cell.
                }
            }
        }
        #endregion

        #region TableProperties
        /// <summary>
        /// Gets the rows count.
        /// </summary>
        /// <value>
        /// The rows count.
        /// </value>
        public int RowCount
        {
            // Counts come from the row heights and column widths, not from the cell map, so rows
            // with no text still count.
            get { return rows.Count; }
        }
        /// <summary>
        /// Gets the columns count.
        /// </summary>
        /// <value>
        /// The columns count.
        /// </value>
        public int ColumnCount
        {
            get { return columns.Count; }
        }

        /// <summary>
        /// Returns the cell of a <see cref="TableArea"/>.
        /// </summary>
        /// <param name="row">The row index of the cell.</param>
        /// <param name="column">The column index of the cell.</param>
        /// <returns>The <see cref="TableAreaCell"/>.</returns>
        public TableAreaCell this[int row, int column]
        {
            get
            {
                // Positions with no text, and indexes out of range, both give null rather than
                // throwing.
                if (!cellMap.ContainsKey(row) || !cellMap[row].ContainsKey(column))
                    return null;
                return cellMap[row][column];
            }
        }
        /// <summary>
        /// Returns the height of the row determined by the specified 
        /// index.
        /// </summary>
        /// <param name="row">The row index.</param>
        /// <returns>The row height.</returns>
        public double GetRowHeight(int row)
        {
            // Indexes outside the list throw ArgumentOutOfRangeException.
            return rows[row];
        }
        /// <summary>
        /// Returns the withd of the column determined by the specified
        /// index.
        /// </summary>
        /// <param name="column">The column index.</param>
        /// <returns>The column width.</returns>
        public double GetColumnWidth(int column)
        {
            return columns[column];
        }
    }
    #endregion
}
