using System;
using System.Collections.Generic;
using System.Collections;

namespace GalnoRas.Parser.Formatters
{
    /// <summary>
    /// Represents one row in the table.
    /// </summary>
    public sealed class TableRow : IEnumerable<TableCell>
    {
        private readonly int _rowIndex;
        private readonly int? _height;
        private readonly List<TableCell> _cellCollection;

        /// <summary>
        /// Creates new instance of TableRow.
        /// </summary>
        /// <param name="rowIndex">Zero-based index of the row.</param>
        /// <param name="cellsCollection">Collection of cells in this row.</param>
        /// <param name="height">Optional height of the row.</param>
        public TableRow(int rowIndex, IEnumerable<TableCell> cellsCollection, int? height)
        {
            // Negative row indexes are rejected; rowIndex is the only argument checked here.
            if (rowIndex < 0) throw new ArgumentOutOfRangeException("rowIndex");
            _rowIndex = rowIndex;
            _height = height;
            // A null cell sequence gives an empty row; otherwise the cells are copied, so later
            // changes to the caller's sequence do not affect this row.
            _cellCollection = cellsCollection == null 
                ? new List<TableCell>() 
                : new List<TableCell>(cellsCollection);
            // Cells are kept sorted by TableCellComparer after every change, so enumeration and
            // the indexer follow the comparer's order rather than insertion order.
            SortCollection();
        }

        /// <summary>
        /// Gets zero-based index of the row.
        /// </summary>
        public int RowIndex
        {
            get { return _rowIndex; }
        }

        /// <summary>
        /// Gets height of the row; null if undefined.
        /// </summary>
        public int? Height
        {
            get { return _height; }
        }

        /// <summary>
        /// Gets the number of cells in the collection.
        /// </summary>
        public int Count
        {
            get { return _cellCollection.Count; }
        }

        /// <summary>
        /// Gets the cell at the specified zero-based index.
        /// </summary>
        /// <param name="cellIndex">Zero-based index of the cell to return.</param>
        /// <returns><see cref="TableCell">TableCell</see> at the specified <paramref name="cellIndex">index.</paramref></returns>
        public TableCell this[int cellIndex]
        {
            get { return _cellCollection[cellIndex]; }
        }

        /// <summary>
        /// Adds new <see cref="TableCell">TableCell</see> object to the collection.
        /// </summary>
        /// <param name="cell"><see cref="TableCell">TableCell</see> to be added.</param>
        public void Add(TableCell cell)
        {
            AddInternal(cell);
            // Add re-sorts after each single insert; AddRange sorts only once at the end, which
            // matters when adding many cells.
            SortCollection();
        }

        /// <summary>
        /// Adds collection of <see cref="TableCell">TableCells</see> to the end of collection.
        /// </summary>
        /// <param name="cellsCollection">Collection of <see cref="TableCell">TableCells</see>; cannot be null.</param>
        public void AddRange(IEnumerable<TableCell> cellsCollection)
        {
            if (cellsCollection == null) throw new ArgumentNullException("cellsCollection");
            foreach (var cell in cellsCollection)
            {
                // Each cell replaces any existing cell that already covers its start position, so
                // a later cell in the sequence wins over an earlier one.
                AddInternal(cell);
            }
            SortCollection();
        }

        /// <summary>
        /// Gets <see cref="TableCell">TableCell</see> at the specified zero-based row and column index in the collection.
        /// </summary>
        /// <returns>The <see cref="TableCell">TableCell</see> at the specified <paramref name="cellRowIndex">index</paramref> and <paramref name="cellColumnIndex">index</paramref>
        /// OR null, if cell doesn't exists at the specified indexes.</returns>
        /// <param name="cellRowIndex">Zero-based row index of the cell to return.</param>
        /// <param name="cellColumnIndex">Zero-based column index of the cell to return.</param>
        public TableCell GetCell(int cellRowIndex, int cellColumnIndex)
        {
            // A cell matches when the requested position lies inside its span; for example a cell
            // at row 2, column 1 with RowSpan 2 and ColumnSpan 3 covers rows 2 to 3 and columns 1
            // to 3.
            TableCell findCell = null;
            foreach (var cell in _cellCollection)
            {
                findCell = cell;
                bool startRowContained = cell.RowIndex <= cellRowIndex 
                    && cellRowIndex < cell.RowIndex + cell.RowSpan;
                bool startColumnContained = cell.ColumnIndex <= cellColumnIndex 
                    && cellColumnIndex < cell.ColumnIndex + cell.ColumnSpan;

                if (startRowContained && startColumnContained)
                {
                    // The first covering cell in sorted order is returned, so with overlapping
                    // spans the comparer decides which one is found.
                    return findCell;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a value indicating whether a cell is contained at the specified indexes in the collection.
        /// </summary>
        /// <returns>true if a cell is contained at the specified indexes in the collection; otherwise, false.</returns>
        /// <param name="cellRowIndex">Zero-based row index of the cell to locate in the collection.</param>
        /// <param name="cellColumnIndex">Zero-based column index of the cell to locate in the collection.</param>
        public bool ContainsCell(int cellRowIndex, int cellColumnIndex)
        {
            // Uses the same span test as GetCell, so it is true exactly when GetCell would return
            // a cell.
            foreach (var cell in _cellCollection)
            {
                bool startRowContained = cell.RowIndex <= cellRowIndex
                    && cellRowIndex < cell.RowIndex + cell.RowSpan;
                bool startColumnContained = cell.ColumnIndex <= cellColumnIndex
                    && cellColumnIndex < cell.ColumnIndex + cell.ColumnSpan;

                if (startRowContained && startColumnContained)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An enumerator object that can be used to iterate through the collection.</returns>
        public IEnumerator<TableCell> GetEnumerator()
        {
            return _cellCollection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void AddInternal(TableCell cell)
        {
            // Null cells are rejected before anything is removed, so a failed add leaves the row
            // unchanged.
            if (cell == null)
            {
                throw new ArgumentNullException("cell");
            }
            // Only one cell is removed: the one covering the new cell's start position. Other
            // cells that overlap the new cell's span stay in the row.
            RemoveCellOnce(cell);
            _cellCollection.Add(cell);
        }

        private void RemoveCellOnce(TableCell cell)
        {
            TableCell foundCell = GetCell(cell.RowIndex, cell.ColumnIndex);
            if (foundCell != null)
            {
                _cellCollection.Remove(foundCell);
            }
        }

        private void SortCollection()
        {
            _cellCollection.Sort(TableCellComparer.Instance);
        }
    }
}
