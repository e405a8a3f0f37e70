using System;

namespace Aspose.Cells.GridDesktop
{
    /// <summary>
    /// Carries the cell position together with the comment text before and after the change.
    /// </summary>
    public class CommentEventArgs : EventArgs
    {
        #region cell
        internal CommentEventArgs(int row, int column,
            string oldText, string newText
            )
        {
            _row = row;
            _col = column;
            _oldText = oldText;
            _newText = newText;
        }
        private int _row;
        private int _col;
        private string _oldText;
        private string _newText;
        /// <summary>
        /// Get the row index of the comment cell.
        /// </summary>
        public int Row
        {
            get { return _row; }
        }
        /// <summary>
        /// Gets the column index of the comment cell.
        /// </summary>
        public int Column
        {
            get { return _col; }
        }

        /// <summary>
        /// Gets the old comment text.
        /// </summary>
        public string OldText
        {
            get { return _oldText; }
        }

        /// <summary>
        /// Gets the new comment text.
        /// </summary>
        public string NewText
        {
            get { return _newText; }
        }
        #endregion
    }
}
