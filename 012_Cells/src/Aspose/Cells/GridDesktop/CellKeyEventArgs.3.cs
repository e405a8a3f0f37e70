/*
 * Adds the row and column of the cell where a key event happened to the standard key data; the
 * keys themselves come from keyData, which is passed to the base KeyEventArgs.
 */
using System.Diagnostics;
using System.Windows.Forms;

namespace Aspose.Cells.GridDesktop
{
	/// <summary>
	/// Provides data for CellKeyDown/CellKeyUp/CellKeyPress events.
	/// </summary>
	public class CellKeyEventArgs : KeyEventArgs
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int row;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int column;

		internal CellKeyEventArgs(int row, int column, Keys keyData)
			: base(keyData)
		{
			this.row = row;
			this.column = column;
		}

		public int Row
		{
			get
			{
				return row;
			}
		}

		public int Column
		{
			get
			{
				return column;
			}
		}
	}
}
