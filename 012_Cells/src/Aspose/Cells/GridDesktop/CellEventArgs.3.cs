using System;
using System.Diagnostics;
using Aspose.Cells.GridDesktop.Data;

namespace Aspose.Cells.GridDesktop
{
	/// <summary>
	/// Provides data for CellFocused, CellSelectionChanged, CellChanged and CellClick event.
	/// </summary>
	public class CellEventArgs : EventArgs
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private GridCell cell;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object argument;

		/// <summary>
		/// Argument carries event-specific data and may be null.
		/// </summary>
		internal CellEventArgs(object argument, GridCell cell)
		{
			this.argument = argument;
			this.cell = cell;
		}

		/// <summary>
		/// Returns the GridCell object instance which raises the event.
		/// </summary>
		public GridCell Cell
		{
			get
			{
				return cell;
			}
		}

		/// <summary>
		/// Returns the argument of the object which raises the event.
		/// </summary>
		public object Argument
		{
			get
			{
				return argument;
			}
		}
	}
}
