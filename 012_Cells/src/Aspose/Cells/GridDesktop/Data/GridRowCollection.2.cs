#pragma warning disable 1591

namespace Aspose.Cells.GridDesktop.Data
{
	using System.Diagnostics;
	using System.Collections;
	/// <summary>
	/// Represents the row collection of a worksheet.
	/// </summary>
	public class GridRowCollection
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private RowStore rows;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Worksheet worksheet;

		internal GridRowCollection(Worksheet worksheet, RowStore rows)
		{
			// The collection wraps the worksheet's row store without copying it, so Count and the
			// indexers reflect later changes.
			this.rows = rows;
			this.worksheet = worksheet;
		}

		/// <summary>
		/// Indexer.
		/// </summary>
		public GridRow this[int rowIndex]
		{
			get
			{
				// Each call returns a fresh GridRow over the stored row, so GridRow references
				// should not be compared by identity.
				return new GridRow(worksheet, rows[rowIndex]);
			}
		}

		/// <summary>
		/// Gets the iterator of the row collection.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return new GridRowEnumerator(worksheet, rows.GetEnumerator());
		}

		/// <summary>
		/// Gets the row count of a worksheet. 
		/// </summary>
		public int Count
		{
			get { return rows.GetRowCount(); }
		}

		/// <summary>
		/// Gets a row by the specified index.
		/// </summary>
		public GridRow GetRowByIndex(int index)
		{
			return new GridRow(worksheet, rows.GetRow(index));
		}
	}
}
