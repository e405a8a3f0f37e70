using System;
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop
{
	/// <summary>
	/// Provides data for CellControlEventHandler event.
	/// </summary>
	public class CellControlEventArgs : EventArgs
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int row;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int column;

		/// <summary>
		/// Row and column are fixed when the event is raised and cannot be changed.
		/// </summary>
		internal CellControlEventArgs(int row, int column)
		{
			this.row = row;
			this.column = column;
		}

		/// <summary>
		/// Returns the row index of the object which raises the event.
		/// </summary>
		public int Row
		{
			get
			{
				return row;
			}
		}

		/// <summary>
		/// Returns the column index of the object which raises the event.
		/// </summary>
		public int Column
		{
			get
			{
				return column;
			}
		}
	}
}
