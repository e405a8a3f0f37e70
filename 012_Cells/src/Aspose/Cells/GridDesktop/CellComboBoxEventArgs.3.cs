using System.Diagnostics;

namespace Aspose.Cells.GridDesktop
{
	/// <summary>
	/// Provides data for the CellComboBoxValueChanged event.
	/// </summary>
	public class CellComboBoxEventArgs : CellControlEventArgs
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object newValue;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool handled;

		/// <summary>
		/// Handled starts false.
		/// </summary>
		internal CellComboBoxEventArgs(int row, int column, object newValue)
			: base(row, column)
		{
			this.newValue = newValue;
		}

		/// <summary>
		/// Returns the new value.
		/// </summary>
		public object NewValue
		{
			get
			{
				return newValue;
			}
		}

		/// <summary>
		/// Marks whether the CellComboBoxValueChanged event is handled.
		/// </summary>
		public bool Handled
		{
			get
			{
				return handled;
			}
			set
			{
				// Set by the handler to tell the grid the new value has been handled.
				handled = value;
			}
		}
	}
}
