using System.Collections;
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
	/// <summary>
	/// Represents a collection of GridRow.
	/// </summary>
	public class GridRowCollection
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private RowList rows;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Worksheet sheet;

		/// <summary>
		/// The worksheet is kept so every GridRow handed out can reach the sheet's cells and grid
		/// control.
		/// </summary>
		internal GridRowCollection(Worksheet worksheet, RowList rowsImpl)
		{
			rows = rowsImpl;
			sheet = worksheet;
		}

		/// <summary>
		/// Allows for accessing GridRow objects by their rowIndex.
		/// </summary>
		public GridRow this[int rowIndex] => new GridRow(sheet, rows[rowIndex]);

		/// <summary>
		/// Returns an iterator across all rows in this collection.
		/// </summary>
		/// <returns>Returns an iterator across all rows in this collection.</returns>
		public IEnumerator GetEnumerator()
		{
			return new RowEnumerator(sheet, rows.GetEnumerator());
		}

		/// <summary>
		/// Returns the number of rows.
		/// </summary>
		public int Count => rows.bwfz();

		/// <summary>
		/// Gets the row by its index.
		/// </summary>
		public GridRow GetRowByIndex(int index)
		{
			// Each call builds a new GridRow, so two lookups of the same index give distinct
			// wrapper objects.
			return new GridRow(sheet, rows.bwfx(index));
		}
	}
}
