using System;
using System.Drawing;
using System.Windows.Forms;

namespace Aspose.Cells.GridDesktop 
{
    /// <summary>
    /// Define a attribute to the cell, it is a check box.
    /// </summary>
    public partial class CheckBox : CellControl 
    {
        #region cell
        /// <summary>
        /// Is Checked.
        /// </summary>
        private bool _isChecked;

        /// <summary>
        /// Constructors of checkbox.
        /// </summary>
        /// <param name="ws"> The worksheet.</param>
        /// <param name="row"> The row index of the cell.</param>
        /// <param name="col"> The column index of the cell.</param>
        /// <param name="select"> Is Checked.</param>
        internal CheckBox(Worksheet ws, int row, int col, bool select
            ):base(ws,row,col,string.Empty)
        {
            _isChecked = select;

            // A negative row marks a control for a whole column, so every row of that column gets
            // the initial value.
            if (row < 0)
            {
                for (int i = 0; i < ws.RowsCount; i++)
                {
                    // The state is stored in the cell as 1 or 0, not as a bool; IsCheckedValue
                    // reads both forms back.
                    ws.Cells[i, col].Value = @select ? 1 : 0;
                }
            }
            else
            {
                //Sets the attribute value.
                ws.Cells[
                    row, col].Value = @select ?
                    1:0;
            }
        }

        /// <summary>
        /// Check box width.
        /// </summary>
        internal static int CHECKBOX_WIDTH = 20;
        /// <summary>
        /// Check box height.
        /// </summary>
        internal static int CHECKBOX_HEIGHT = 20;


        /// <summary>
        /// Is Checked.
        /// </summary>
        public bool Checked
        {
            get { return _isChecked; }
            set
            {
                // For a single-cell box the previous state is read from the cell value rather than the
                // field, so a cell edited directly still counts as the old state.
                bool selBef = _row >= 0 ? this.IsCheckedValue(_worksheet.Cells[_row,_col].Value) : _isChecked;
                _isChecked = value;
                // A marked column-wide box with row -1 writes every row of its column; otherwise
                // only its own cell is written.
                if(this.IsMarked() && _row == -1 && _col>=0)
                {
                    for(int i=0;i<_worksheet.RowsCount ;i++)
                    {
                        _worksheet.Cells[i, _col].Value = (this._isChecked ? 1 : 0);
                    }
                }
                else
                {
                    _worksheet.Cells[_row, _col].Value = (this._isChecked ? 1 : 0);
                }
                
                _worksheet.GridDesktop.Invalidate();

                // The value-changed event fires only on a real change and never for a column-wide
                // box, which has no single row to report.
                if (selBef != _isChecked && _row>=0)
                {
                    _worksheet.GridDesktop.FireValueChanged(_row, _col);
                }
            }
        }

        /// <summary>
        /// Null and any type other than int or bool count as unchecked; any non-zero int counts as
        /// checked.
        /// </summary>
        internal bool IsCheckedValue(Object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj is int)
            {
                if ((int)obj == 0)
                {
                    return false;
                }
                return true;
            }
            return obj is bool ? (bool)obj : false;
        }
        #endregion

        #region DrawCheck
        internal static void DrawCheck(Graphics g, Rectangle rect, bool isChecked)
        {
            //This rectangle is the rect which is the checkbox can show.
            Rectangle chechkBoxRectangle = new Rectangle(
                rect.Left + (rect.Width - CHECKBOX_WIDTH) / 2,
                rect.Top + (rect.Height - CHECKBOX_HEIGHT) / 2,
                CHECKBOX_WIDTH,
                CHECKBOX_HEIGHT
                );

            // Clipped to the cell so a cell smaller than 20x20 does not paint over its neighbours.
            chechkBoxRectangle.Intersect(rect);

            ButtonState state = ButtonState.Normal;

            if (isChecked)
            {
                state = ButtonState.Checked;
            }

            //Draws the check box by ControlPaint.
            ControlPaint.DrawCheckBox(
                g,
                chechkBoxRectangle,
                state
                );

        }
        #endregion

        #region Clone
        /// <summary>
        /// Returns a copy of this object.
        /// </summary>
        protected internal override CellRelative Clone()
        {
            // Creates new instance
            CheckBox cb = new CheckBox(_worksheet, _row, _col);
            // Duplicates values
            cb._isChecked = _isChecked;
            // Returns result
            return cb;
        }
        #endregion
    }

}
