#pragma warning disable 1591

namespace Aspose.Cells.GridDesktop.Data
{
	using System;
	using System.Diagnostics;
	using System.Collections;
	/// <summary>
	///  Represents a worksheet row.
	/// </summary>
	public class GridRow
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private RowData row;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Worksheet worksheet;

		internal GridRow(Worksheet worksheet, RowData row)
		{
			// The wrapper keeps no copy of row state, so every read and write goes straight to the
			// shared row data.
			this.row = row;
			this.worksheet = worksheet;
		}

		/// <summary>
		/// The default row height, which is 20 points.
		/// </summary>
		public static int DEFAULT_HEIGHT = 20;

		/// <summary>
		/// Gets a row element by the specified column index.
		/// </summary>
		public GridCell this[int column]
		{
			get
			{
				// A new wrapper is built on each access, so two reads of the same column give
				// distinct objects.
				return new GridCell(worksheet, row[column]);
			}
		}

		/// <summary>
		/// Gets a row enumerator.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return new GridCellEnumerator(worksheet, row.GetEnumerator());
		}

		/// <summary>
		/// The index of the row in the worksheet.
		/// </summary>
		public int Index
		{
			// The row index is read from the row data on every access rather than stored, so it
			// follows the row if it moves.
			get { return row.GetCount(); }
		}

		/// <summary>
		/// Gets the cell specified by the 0-based index.
		/// </summary>
		public GridCell GetCellByIndex(int index)
		{
			return new GridCell(worksheet, row.GetCell(index));
		}

		/// <summary>
		/// Determines if a row is empty.
		/// </summary>
		public bool IsBlank()
		{
			return row.IsEmpty();
		}

		/// <summary>
		/// Determines if a row is hidden.
		/// </summary>
		public bool Hidden
		{
			get { return row.IsLocked(); }
			set { row.SetLocked(value); }
		}

		/// <summary>
		/// Gets/sets the height of the row in pixels.
		/// </summary>
		public int Height
		{
			get { return worksheet.Cells.GetRowHeightPixel(row.GetCount()); }
			set
			{
				// Any positive value sets the pixel height through the worksheet cells; zero or a
				// negative value hides the row instead.
				if (value > 0) worksheet.Cells.SetRowHeightPixel(row.GetCount(), value);
				else
				{
					// A height of zero is stored together with the hidden flag so the row takes no
					// space when drawn.
					row.SetHeight(0);
					this.Hidden = true;
				}
                // Runs after either branch so the control recomputes its layout before it is
                // redrawn.
                this.worksheet.GridDesktop.ccpo();
				this.worksheet.GridDesktop.Invalidate();
			}
		}

		/// <summary>
		/// Gets the first cell in this row.
		/// </summary>
		public GridCell FirstCell
		{
			get { return new GridCell(worksheet, row.GetFirstCell()); }
		}

		/// <summary>
		/// Gets the last cell in this row.
		/// </summary>
		public GridCell LastCell
		{
			get { return new GridCell(worksheet, row.GetLastCell()); }
		}

		/// <summary>
		/// Gets the last cell with data in this row.
		/// </summary>
		public GridCell LastDataCell
		{
			get { return new GridCell(worksheet, row.FindLastCell()); }
		}

		/// <summary>
		/// Gets/sets the outline level of rows.
		/// </summary>
		public byte OutlineLevel
		{
			get { return row.GetByteValue(); }
			set { row.SetByteValue(value); }
		}
	}
}
