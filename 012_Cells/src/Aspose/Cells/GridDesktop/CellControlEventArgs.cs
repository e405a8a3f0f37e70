using System;
using System.Windows.Forms;

namespace Aspose.Cells.GridDesktop
{
    /// <summary>
    /// Contains row and column info about the occured custom event.
    /// </summary>
    public class CellControlEventArgs : EventArgs
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int row;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int col;

        /// <summary>
        /// Row and column are fixed at construction, so handlers can read them but not change them.
        /// </summary>
        internal CellControlEventArgs(int row, int col)
        {
            this.row = row;
            this.col = col;
        }

        /// <summary>
        /// Gets the row of the control occurred Event.
        /// </summary>
        public int Row { get { return row; } }

        /// <summary>
        /// Gets the column of the control occurred Event.
        /// </summary>
        public int Column { get { return col; } }
    }
}
