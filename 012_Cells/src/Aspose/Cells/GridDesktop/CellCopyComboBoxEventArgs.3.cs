using System;
using System.Collections;
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop
{
	/// <summary>
	/// Provides data for CellControlEventHandler event.
	/// </summary>
	public class CellCopyComboBoxEventArgs : EventArgs
	{
		/// <summary>
		/// Carries the items and values of a combo box that has just been copied, and a flag the
		/// handler can set.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int row;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int column;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool handled;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ArrayList items;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ArrayList values;

		internal CellCopyComboBoxEventArgs(int row, int column, ArrayList items, ArrayList values)
		{
			this.row = row;
			this.column = column;
			// Starts unhandled; a handler sets Handled to show it has dealt with the copy.
			handled = false;
			this.items = items;
			this.values = values;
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

		/// <summary>
		/// Marks whether the event is handled.
		/// </summary>
		public bool Handled
		{
			get
			{
				return handled;
			}
			set
			{
				handled = value;
			}
		}

		/// <summary>
		/// Gets newly copied ComboBox items.
		/// </summary>
		public ArrayList ComboBoxItems
		{
			get
			{
				// Returns the list held by this object itself, so changes made by a handler are
				// seen by whoever raised the event.
				return items;
			}
		}

		/// <summary>
		/// Gets newly copied ComboBox values.
		/// </summary>
		public ArrayList comboBoxValues
		{
			get
			{
				return values;
			}
		}
	}
}
