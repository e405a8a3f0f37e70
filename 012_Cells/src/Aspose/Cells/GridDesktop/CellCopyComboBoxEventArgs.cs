using System;
using System.Collections;

namespace Aspose.Cells.GridDesktop
{
    /// <summary>
    /// Help you to control the pasted data of the copied range cells.
    /// </summary>
    public class CellCopyComboBoxEventArgs : EventArgs
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int row;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int col;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool handled;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ArrayList items;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ArrayList values;

        /// <summary>
        /// The lists are stored as passed in, not copied. A handler that changes ComboBoxItems or
        /// comboBoxValues changes the caller's lists.
        /// </summary>
        internal CellCopyComboBoxEventArgs(int row,int col, ArrayList items, ArrayList values)
        {
            this.row = row;
            this.col = col;
            this.handled = false;
            this.items = items;
            this.values = values;
        }

        /// <summary>
        /// Gets the row coordinate of specified cell.
        /// </summary>
        public int Row { get { return this.row; } }

        /// <summary>
        /// Gets the column coordinate of specified cell.
        /// </summary>
        public int Column { get { return this.col; } }

        /// <summary>
        /// Starts false. A handler sets it to mark the paste of the combo box as dealt with.
        /// </summary>
        public bool Handled
        {
            get { return this.handled; }
            set { this.handled = value; }
        }

        /// <summary>
        /// Items of the ComboBox control will be copied.
        /// </summary>
        public ArrayList ComboBoxItems { get { return this.items; } }

        /// <summary>
        /// Values of the ComboBox control will be copied.
        /// </summary>
        public ArrayList comboBoxValues { get { return this.values; } }

    }
}
