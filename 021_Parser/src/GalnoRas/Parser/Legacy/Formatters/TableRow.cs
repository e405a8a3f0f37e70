/*
 * Holds the cells of one table row, kept sorted by column index after every change. Adding a cell
 * first removes a cell that already covers the new cell's top-left position, counting row and
 * column spans. Lookups by row and column also go through the spans, so a merged cell answers for
 * every position it covers.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Formatters
{
    #pragma warning disable 1591
	[Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public sealed class TableRow : IEnumerable<TableCell>
    {
		public int RowIndex { get; }

		public int? Height { get; }

        private readonly List<TableCell> _cells;

        public TableRow(int rowIndex, IEnumerable<TableCell> cellsCollection, int? height)
        {
            // Negative row indexes are rejected, and a null collection gives an empty row. The
            // initial cells are copied as given, without the replacement step that Add applies.
            if (rowIndex < 0)
            {
                throw new ArgumentOutOfRangeException("Row index must greater than or equal to zero.");
            }

            this.RowIndex = rowIndex;
            this.Height = height;
            this._cells = cellsCollection == null ? new List<TableCell>() : new List<TableCell>(cellsCollection);
            this.SortCells();
        }

		public int Count
        {
            get
            {
                return this._cells.Count;
            }
        }

		/// <summary>
		/// Position in the sorted list, not a column index.
		/// </summary>
		public TableCell this[int cellIndex]
		{
			get
			{
				return this._cells[cellIndex];
			}
		}

		public void Add(TableCell cell)
		{
			this.AddCell(cell);
			this.SortCells();
		}

		public void AddRange(IEnumerable<TableCell> cellsCollection)
		{
			if (cellsCollection == null)
			{
				throw new ArgumentNullException("cellsCollection");
			}

			foreach (var cell in cellsCollection)
			{
				this.AddCell(cell);
			}

			// Sorted once, after all cells are added.
			this.SortCells();
		}

		public TableCell GetCell(int cellRowIndex, int cellColumnIndex)
		{
			foreach (var cell in this._cells)
			{
				// Example: a cell at row 1, column 2 with RowSpan 2 and ColumnSpan 3 matches rows
				// 1 to 2 and columns 2 to 4. The first matching cell in column order wins.
				bool containsRowIndex = cell.RowIndex <= cellRowIndex && cellRowIndex < cell.RowIndex + cell.RowSpan;
				bool containsColumnIndex = cell.ColumnIndex <= cellColumnIndex && cellColumnIndex < cell.ColumnIndex + cell.ColumnSpan;
				if (containsRowIndex && containsColumnIndex)
				{
					return cell;
				}
			}

			return null;
		}

		/// <summary>
		/// Same span test as GetCell, but it only answers whether some cell covers the position.
		/// </summary>
		public bool ContainsCell(int cellRowIndex, int cellColumnIndex)
        {
            foreach (var cell in this._cells)
            {
                bool containsRowIndex = cell.RowIndex <= cellRowIndex && cellRowIndex < cell.RowIndex + cell.RowSpan;
                bool containsColumnIndex = cell.ColumnIndex <= cellColumnIndex && cellColumnIndex < cell.ColumnIndex + cell.ColumnSpan;
                if (containsRowIndex && containsColumnIndex)
                {
                    return true;
                }
            }

            return false;
        }

		public IEnumerator<TableCell> GetEnumerator()
		{
			return this._cells.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		private void AddCell(TableCell cell)
		{
			if (cell == null)
			{
				throw new ArgumentNullException("cell");
			}

			// Only one cell covering the new cell's top-left position is removed; other cells that
			// the new span overlaps stay. A null cell is rejected before anything changes.
			this.RemoveCellAt(cell.RowIndex, cell.ColumnIndex);
			this._cells.Add(cell);
		}

		private void RemoveCellAt(int rowIndex, int columnIndex)
		{
			var cell = this.GetCell(rowIndex, columnIndex);
			if (cell != null)
			{
				this._cells.Remove(cell);
			}
 		}

        private void SortCells()
        {
            this._cells.Sort(TableCellComparer.Instance);
        }
    }
    #pragma warning restore 1591
}
