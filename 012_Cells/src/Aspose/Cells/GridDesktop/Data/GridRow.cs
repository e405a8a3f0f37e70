using System;
using System.Collections;
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
	/// <summary>
	/// Represents a row of cells of a worksheet.
	/// </summary>
	public class GridRow
	{
		/// <summary>
		/// The RowData this object reads and writes; the GridRow holds no row state of its own.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private RowData row;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Worksheet sheet;

		internal GridRow(Worksheet worksheet, RowData rowImpl)
		{
			row = rowImpl;
			sheet = worksheet;
		}

		/// <summary>
		/// Gets a cell in this row at specified column position.
		/// </summary>
		public GridCell this[int column] => new GridCell(sheet, row[column]);

		/// <summary>
		/// Returns an iterator across all cells in this row.
		/// </summary>
		/// <returns>Returns an iterator across all cells in this row.</returns>
		public IEnumerator GetEnumerator()
		{
			return new CellEnumerator(sheet, row.GetEnumerator());
		}

		/// <summary>
		/// Gets this row's index in its parent worksheet.
		/// </summary>
		public int Index => row.xzb();

		/// <summary>
		/// Gets the cell specified by the index in the row.
		/// </summary>
		public GridCell GetCellByIndex(int index)
		{
			return new GridCell(sheet, row.xyu(index));
		}

		/// <summary>
		/// If all cells in this row is blank, return true; otherwise false.
		/// </summary>
		public bool IsBlank()
		{
			return row.pelvilia();
		}

		/// <summary>
		/// Gets/sets whether the row is hidden.
		/// </summary>
		public bool Hidden
		{
			get => row.xzh();
			set => row.xyx(value);
		}

		/// <summary>
		/// Hold the default row height.
		/// </summary>
		public static int DEFAULT_HEIGHT = 20;

		/// <summary>
		/// Gets/sets the row height in pixels.
		/// </summary>
		public int Height
		{
			// The height is read from the sheet's cells by row index, in pixels, not from the row
			// object.
			get => sheet.Cells.GetRowHeightPixel(row.xzb());
			set
			{
				// A height of zero or less is not passed to SetRowHeightPixel; the row is hidden
				// instead.
				if (value > 0)
				{
					sheet.Cells.SetRowHeightPixel(row.xzb(), value);
				}
				else
				{
					row.xyt(0.0);
					Hidden = true;
				}
				// Runs after both branches, so the control is redrawn whether the height was
				// stored or the row was hidden.
				sheet.GridDesktop.cdwx();
				sheet.GridDesktop.Invalidate();
			}
		}

		/// <summary>
		/// Gets the first cell of this row.
		/// </summary>
		public GridCell FirstCell => new GridCell(sheet, row.xzr());

		/// <summary>
		/// Gets the last cell of this row.
		/// </summary>
		public GridCell LastCell => new GridCell(sheet, row.xzt());

		/// <summary>
		/// Gets the last cell which contains data of this row.
		/// </summary>
		public GridCell LastDataCell => new GridCell(sheet, row.xzu());

		/// <summary>
		/// Gets/sets the row outline level; if the row is not in a group, the level is 0.
		/// </summary>
		public byte OutlineLevel
		{
			get => row.xzk();
			set
			{
				row.xyt(value);
			}
		}
	}
}
