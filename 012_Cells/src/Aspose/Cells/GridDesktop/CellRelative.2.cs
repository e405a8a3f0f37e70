using System;

namespace Aspose.Cells.GridDesktop
{
	/// <summary>
	/// Represents the location of a cell in a worksheet.
	/// </summary>
    public class CellRelative
	{
		/// <summary>
		/// Worksheet that contains this cell.
		/// </summary>
		protected Worksheet _worksheet; 

		/// <summary>
		/// Index of the row, containing this cell.
		/// </summary>
		protected int _row; 
		
		/// <summary>
		/// Index of the column, containing this cell.
		/// </summary>
		protected int _col; 


		/// <summary>
		/// Creates the CellRelative instance.
		/// </summary>
		/// <param name="worksheet">Worksheet that contains this cell.</param>
		/// <param name="row">Index of the row, containing this cell.</param>
		/// <param name="col">Index of the column, containing this cell.</param>
		protected CellRelative(Worksheet worksheet, int row, int col)
		{

			// No bounds or null checks are made here; the indices are stored as given.
			_worksheet = worksheet;
			_row = row;			
			_col = col;			
        }

        /// <summary>
		/// Returns row index of the current cell.
		/// </summary>
		internal int GetRow()
		{
			return _row;
		}

		internal void SetRow(int row)
		{
			_row = row;
		}

        /// <summary>
		/// Returns column index of the current cell.
		/// </summary>
		internal int GetColumn()
		{
			return _col;
		}

		internal void SetColumn(int col)
		{
			_col = col;
		}

		/// <summary>
		/// Creates a copy of the current CellRelative instance.
		/// </summary>
		/// <returns>Copy of CellRelative instance.</returns>
		protected internal virtual CellRelative Clone()
		{
			// Creates a new CellRelative that shares the worksheet reference; subclasses override
			// this to keep their own type.
			CellRelative cell = new CellRelative(_worksheet, _row, _col);
			return cell;
		}
	}
}
