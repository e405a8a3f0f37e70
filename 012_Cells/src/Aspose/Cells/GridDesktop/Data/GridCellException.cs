using System;
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
	/// <summary>
	/// The GridCellException class.
	/// </summary>
	public class GridCellException : System.Exception
	{
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GridCell cell;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GridCellErrorType errorType;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string errorValue;

		/// <summary>
		/// The cell, error type and error value are set only here. Callers can read them but not
		/// change them.
		/// </summary>
		internal GridCellException(GridCell cell, GridCellErrorType errorType, string errorValue, string message, Exception inner) : base(message, inner)
		{
			this.cell = cell;
			this.errorType = errorType;
			this.errorValue = errorValue;
		}

		/// <summary>
		/// Gets the cell which contains the formula.
		/// </summary>
		public GridCell Cell
		{
			// This is the cell passed in by the code that raised the exception. It can be null if
			// null was passed.
			get
			{
				return cell;
			}
		}

		/// <summary>
		/// Gets the error type of the cell.
		/// </summary>
		public GridCellErrorType ErrorType
		{
			get
			{
				return errorType;
			}
		}

		/// <summary>
		/// Gets the error value of the cell.
		/// </summary>
		public string ErrorValue
		{
			get
			{
				return errorValue;
			}
		}
	}
}
