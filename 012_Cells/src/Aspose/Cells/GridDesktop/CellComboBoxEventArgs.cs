/*
 * Carries the row, column and newly chosen value of a cell combo box when it changes, plus a
 * Handled flag that an event handler can set.
 */
namespace Aspose.Cells.GridDesktop
{
    /// <summary>
    /// Occurred when ComboBox changes.
    /// </summary>
    public class CellComboBoxEventArgs : CellControlEventArgs
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private object value;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool handled;

        internal CellComboBoxEventArgs(int row, int col, object value):base(row,col)
        {
            this.value = value;
        }

        /// <summary>
        /// New value which the ComboBox changed to.
        /// </summary>
        public object NewValue
        {
            get { return this.value; }
        }

        /// <summary>
        /// Starts false; the object only stores whatever a handler assigns.
        /// </summary>
        public bool Handled
        {
            get { return handled; }
            set { handled = value; }
        }
    }
}
