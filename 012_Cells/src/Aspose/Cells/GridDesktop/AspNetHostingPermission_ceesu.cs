/*
 * Tracks the objects attached to cells of a worksheet and defines two in-cell controls plus event
 * data for edits and comments. CellRelativeCollection stores CellRelative objects in a Hashtable
 * keyed by a uint that CellKeyHelper builds from row and column. It removes, shifts or swaps those
 * objects as rows and columns change, re-keying each moved object after changing its own
 * coordinates. CheckBox and ComboBox derive from CellControl, write their state into the worksheet
 * cell (or into every row of a column when the row is negative) and repaint through
 * GridDesktop.Invalidate. The two EventArgs classes carry edit and comment details to handlers.
 */
using System;

namespace Aspose.Cells.GridDesktop
{

    /// <summary>
    /// A class for operating a records collection.
    /// </summary>
    public class CellRelativeCollection
    {
        
        /// <summary>
        /// The owning worksheet; Remove uses it to repaint the grid, and Remove(string) uses it to
        /// turn a cell name into indices.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal Worksheet Sheet;
        /// <summary>
        /// Maps the key from CellKeyHelper.MakeKey(row, col) to the object at that cell; the
        /// insert, delete and swap methods remove the old key and add a new one so that the key
        /// keeps matching the object's own row and column.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal System.Collections.Hashtable Entries = new System.Collections.Hashtable();
        
internal CellRelativeCollection(Worksheet sheet)
        {
            Sheet = sheet;
        }
        
/// <summary>
/// Returns the stored object or null when the cell holds nothing; the early null return is taken
/// only when both indices are negative.
/// </summary>
internal CellRelative GetAt(int row, int col)
        {
            if (row < 0 && col < 0)
            {
                return null;
            }

            uint key = CellKeyHelper.MakeKey(row, col);

            if (Entries.Contains(key))
            {
                return (CellRelative)Entries[key];
            }
            return null;

        }



        /// <summary>
        /// Removes the element at the specified cell of the CellRelativeCollection.
        /// </summary>
        /// <param name="row">The row index</param>
        /// <param name="col">The column index</param>
        public virtual void Remove(int row, int col)
        {

			uint key = CellKeyHelper.MakeKey(row, col);

			// The grid is repainted only when an entry was actually removed; removing from an
			// empty cell does nothing.
			if (Entries.Contains(key))
			{
				Entries.Remove(key);
			    Sheet.GridDesktop.Invalidate();
			}
        }

        /// <summary>
        /// Removes the CellRelative for cell name
        /// </summary>
        public void Remove(string cellName)
        {
            int row, col;
            // The worksheet converts the name into row and column indices, and removal then goes
            // through the index overload, so it repaints the same way.
            Sheet.CellNameToIndex(cellName, out row, out col);

            Remove(row, col);
        }


        internal void RemoveRow(int row)
        {
            // Matches are gathered first and removed in a second loop, because Remove changes
            // Entries, and changing a Hashtable while enumerating its Keys makes the enumerator
            // throw InvalidOperationException; each removal repaints the grid once.
            System.Collections.ArrayList list = new System.Collections.ArrayList();


            foreach (uint key in Entries.Keys)
            {
                if (CellKeyHelper.KeyRow(key) != row)
                {
                    continue;
                }

                list.Add(Entries[key]);

            }

            foreach (CellRelative cell in list)
            {
                Remove(cell.GetRow(), cell.GetColumn());
            }
        }

        /// <summary>
        /// Same two-pass removal as RemoveRow, but it compares the parameter, named row, with the
        /// key's column.
        /// </summary>
        internal void RemoveColumn(int row)
        {
            System.Collections.ArrayList list = new System.Collections.ArrayList();

            foreach (uint key in Entries.Keys)
            {
                if (CellKeyHelper.KeyColumn(key) != row)
                {
                    continue;
                }

                list.Add(Entries[key]);

            }

            foreach (CellRelative cell in list)
            {
                Remove(cell.GetRow(), cell.GetColumn());
            }
        }


        /// <summary>
        /// Opens a gap of one. A negative row means a column insert: every object at a column &gt;=
        /// col moves one column right. A negative col means a row insert: every object at a row
        /// &gt;= row moves one row down. Example: inserting column 2 leaves (5,1) in place and
        /// moves (5,2) to (5,3) and (0,7) to (0,8).
        /// </summary>
        internal void InsertCells(int row, int col)
        {
            if (row < 0)
            {
                System.Collections.ArrayList list = new System.Collections.ArrayList();

                foreach (uint key in Entries.Keys)
                {
                    if (CellKeyHelper.KeyColumn(key) < col)
                    {
                        continue;
                    }

                    list.Add(Entries[key]);

                }

                // Every affected key is removed before any is re-added; moving them one at a time
                // would make Hashtable.Add throw ArgumentException when the object at column 2
                // moves onto the key still held by the object at column 3.
                foreach (CellRelative cell in list)
                {
                    uint key = CellKeyHelper.MakeKey(cell.GetRow(), cell.GetColumn());
                    Entries.Remove(key);
                }

                foreach (CellRelative cell in list)
                {
                    // The object's own column is changed before its new key is built, so the key
                    // and GetColumn stay in step.
                    cell.SetColumn(cell.GetColumn() + 1);

                    uint key = CellKeyHelper.MakeKey(cell.GetRow(), cell.GetColumn());
                    Entries.Add(key, cell);
                }

            }

            // Same collect, clear and re-add steps as above, applied to rows so that objects move
            // down one row.
            if (col < 0)
            {
                System.Collections.ArrayList list = new System.Collections.ArrayList();

                foreach (uint key in Entries.Keys)
                {
                    if (CellKeyHelper.KeyRow(key) < row)
                    {
                        continue;
                    }

                    list.Add(Entries[key]);

                }

                foreach (CellRelative cell in list)
                {
                    uint key = CellKeyHelper.MakeKey(cell.GetRow(), cell.GetColumn());
                    Entries.Remove(key);
                }

                foreach (CellRelative cell in list)
                {
                    cell.SetRow(cell.GetRow() + 1);

                    uint key = CellKeyHelper.MakeKey(cell.GetRow(), cell.GetColumn());
                    Entries.Add(key, cell);
                }

            }

        }


        /// <summary>
        /// Closes a gap of one. With a negative row, objects at columns greater than col move one
        /// column left; with a negative col, objects at rows greater than row move up one. Objects
        /// at col or row themselves are not touched, so they must already be gone, or Add throws
        /// ArgumentException when (r, col + 1) lands on (r, col). Example: deleting column 2 moves
        /// (5,3) to (5,2) and (0,7) to (0,6).
        /// </summary>
        internal void DeleteCells(int row, int col)
        {
            if (row < 0)
            {
                System.Collections.ArrayList list = new System.Collections.ArrayList();

                foreach (uint key in Entries.Keys)
                {
                    if (CellKeyHelper.KeyColumn(key) <= col)
                    {
                        continue;
                    }

                    list.Add(Entries[key]);

                }

                // Old keys are cleared first for the same reason as in InsertCells: shifting left
                // one at a time would collide with a neighbour's key that has not moved yet.
                foreach (CellRelative cell in list)
                {
                    uint key = CellKeyHelper.MakeKey(cell.GetRow(), cell.GetColumn());
                    Entries.Remove(key);
                }

                foreach (CellRelative cell in list)
                {
                    cell.SetColumn(cell.GetColumn() - 1);

                    uint key = CellKeyHelper.MakeKey(cell.GetRow(), cell.GetColumn());
                    Entries.Add(key, cell);
                }

            }

            // The row case repeats the steps above, moving each object below the deleted row up by
            // one.
            if (col < 0)
            {
                System.Collections.ArrayList list = new System.Collections.ArrayList();

                foreach (uint key in Entries.Keys)
                {
                    if (CellKeyHelper.KeyRow(key) <= row)
                    {
                        continue;
                    }

                    list.Add(Entries[key]);

                }

                foreach (CellRelative cell in list)
                {
                    uint key = CellKeyHelper.MakeKey(cell.GetRow(), cell.GetColumn());
                    Entries.Remove(key);
                }

                foreach (CellRelative cell in list)
                {
                    cell.SetRow(cell.GetRow() - 1);

                    uint key = CellKeyHelper.MakeKey(cell.GetRow(), cell.GetColumn());
                    Entries.Add(key, cell);
                }

            }

        }

        /// <summary>
        /// Exchanges what is stored at two cells, either of which may be empty. Example: a CheckBox
        /// at (1,1) and nothing at (2,3) ends as a copy of the CheckBox at (2,3) and an empty
        /// (1,1).
        /// </summary>
        internal void SwapCells(int cell1Row, int cell1Col, int cell2Row, int cell2Col)
        {

            CellRelative cell1 = GetAt(cell1Row, cell1Col);
            CellRelative cell2 = GetAt(cell2Row, cell2Col);


            // Copies are taken before Remove drops the entries; the copies, not the stored
            // objects, receive the new coordinates and go back into Entries.
            if (cell1 != null)
            {
                cell1 = cell1.Clone();
            }

            if (cell2 != null)
            {
                cell2 = cell2.Clone();
            }


            // Both keys are cleared before either Add, because adding cell1 under cell2's key
            // while that key is still present would throw ArgumentException; each Remove also
            // repaints if it found something.
            Remove(cell1Row, cell1Col);
            Remove(cell2Row, cell2Col);


            if (cell1 != null)
            {
                cell1.SetRow(cell2Row);
                cell1.SetColumn(cell2Col);

                uint key = CellKeyHelper.MakeKey(cell2Row, cell2Col);
                Entries.Add(key, cell1);

            }

            if (cell2 != null)
            {
                cell2.SetRow(cell1Row);
                cell2.SetColumn(cell1Col);

                uint key = CellKeyHelper.MakeKey(cell1Row, cell1Col);
                Entries.Add(key, cell2);
            }
        }

    }

    /// <summary>
    /// The event arguments for validating an edited cell value.
    /// </summary>
    public class CellValidationEventArgs : EventArgs
    {
        
        
/// <summary>
/// The edited cell and the proposed value are fixed by the constructor and exposed through getters
/// only.
/// </summary>
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private Aspose.Cells.GridDesktop.Data.GridCell cell;
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private object newValue;
/// <summary>
/// Starts false; it is the only member a handler can change.
/// </summary>
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private bool handled = false;
        
/// <summary>
/// Only code in this assembly creates these arguments; the value comes first and the cell second.
/// </summary>
internal CellValidationEventArgs(object value, Aspose.Cells.GridDesktop.Data.GridCell cell)
        {
            newValue = value;
            this.cell = cell;
        }

        /// <summary>
        /// Edited cell.
        /// </summary>
        public Aspose.Cells.GridDesktop.Data.GridCell Cell
        {
            get
            {
                return cell;
            }
        }

        /// <summary>
        /// Edited value.
        /// </summary>
        public object NewValue
        {
            get
            {
                return newValue;
            }
        }

        /// <summary>
        /// Edit in event handles.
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
    }

    /// <summary>
    /// This class represents Checkbox control.
    /// </summary>
    public partial class CheckBox : CellControl
    {
        
/// <summary>
/// The state returned by Checked; the cell itself holds 1 for checked and 0 for unchecked.
/// </summary>
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private bool isChecked;
        
/// <summary>
/// A negative row makes the box cover a whole column: the initial state is written as 1 or 0 into
/// every row from 0 to RowsCount - 1 of that column, and the method returns; otherwise only the one
/// cell is written.
/// </summary>
internal CheckBox(Worksheet _worksheet, int _row, int _col, bool _checked)
            : base(_worksheet, _row, _col, string.Empty)
        {
            isChecked = _checked;
            if (_row < 0)
            {

                for (int i = 0; i < _worksheet.RowsCount; i++)
                {
                    _worksheet.Cells[i, _col].Value = _checked ? 1 : 0;
                }

                return;
            }
            _worksheet.Cells[_row, _col].Value = _checked ? 1 : 0;
        }
        
/// <summary>
/// Size of the painted box in the units of the cell rectangle; DrawCheck centres a box of this size
/// and clips it to the cell.
/// </summary>
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
internal static int BoxWidth = 20;
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
internal static int BoxHeight = 20;

        /// <summary>
        /// Gets/sets the Checkbox checked state.
        /// </summary>
        public bool Checked
        {
            get
            {
                return isChecked;
            }
            set
            {
                // For a single-cell box the previous state is read from the cell, not from
                // isChecked, so a cell value changed elsewhere still counts when comparing.
                bool oldChecked = _row >= 0 ? ToBoolean(_worksheet.Cells[_row, _col].Value) : isChecked;

                isChecked = value;
                // A displayed column-wide box (row -1, col >= 0) writes every row of its column;
                // any other displayed box writes its single cell.
                if (IsDisplayed())
                {
                    if (_row == -1 && _col >= 0)
                    {

                        for (int i = 0; i < _worksheet.RowsCount; i++)
                        {
                            _worksheet.Cells[i, _col].Value = isChecked ? 1 : 0;
                        }
                    }
                    else
                    {
                        _worksheet.Cells[_row, _col].Value = isChecked ? 1 : 0;
                    }

                }
                else
                {
                    _worksheet.Cells[_row, _col].Value = isChecked ? 1 : 0;
                }

                // The grid is repainted on every set, even when the state did not change.
                _worksheet.GridDesktop.Invalidate();

                // The edit event is raised only for a single-cell box and only on a real change;
                // for example, setting true over a cell that already holds 1 raises nothing.
                if (oldChecked != isChecked && _row >= 0)
                {
                    _worksheet.GridDesktop.RaiseCellEdit(_row, _col);
                }

            }
        }

        /// <summary>
        /// Reads a cell value as a check state: null is false, an int is true unless it is 0, a
        /// bool is itself, and any other type, such as the string "1" or a double 1.0, is false.
        /// </summary>
        internal bool ToBoolean(object cellValue)
        {
            if (cellValue == null)
            {
                return false;
            }
            if (cellValue is int)
            {
                if ((int)cellValue == 0)
                {
                    return false;
                }
                return true;

            }


            return (cellValue is bool && (bool)cellValue);
        }

        /// <summary>
        /// Centres the box in rect. Example: rect at (0,0) sized 100x30 gives a 20x20 box at
        /// (40,5). A cell only 12 wide gives a left offset of (12-20)/2 = -4, and Intersect then
        /// clips the box to 0..12 so that it stays inside the cell.
        /// </summary>
        internal static void DrawCheck(System.Drawing.Graphics g, System.Drawing.Rectangle rect, bool cbox_checked)
        {
            System.Windows.Forms.ButtonState state = System.Windows.Forms.ButtonState.Normal;

            System.Drawing.Rectangle cbox_rect = new System.Drawing.Rectangle(rect.Left + (rect.Width - BoxWidth) / 2, rect.Top + (rect.Height - BoxHeight) / 2, BoxWidth, BoxHeight);

            cbox_rect.Intersect(rect);

            if (cbox_checked)
            {
                state = System.Windows.Forms.ButtonState.Checked;
            }

            System.Windows.Forms.ControlPaint.DrawCheckBox(g, cbox_rect, state);

        }


        /// <summary>
        /// The copy keeps the worksheet, position and checked state; SwapCells relies on it to move
        /// a box without reusing the stored object.
        /// </summary>
        protected internal override CellRelative Clone()
        {
            CheckBox cb = new CheckBox(_worksheet, _row, _col);
            cb.isChecked = isChecked;
            return cb;
        }
    }

    /// <summary>
    /// This class represents Editable Combobox
    /// </summary>
    public class ComboBox : CellControl
    {
        /// <summary>
        /// Width and Height only store these fields, and Clone copies them; DrawControl sizes its
        /// button from ArrowWidth and ArrowHeight instead.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int width;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int height;
        
/// <summary>
/// -1 means no selection; ApplySelection falls back to -1 for any index out of range.
/// </summary>
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private int selectedIndex = -1;
/// <summary>
/// Display texts, with null entries already stripped by the constructor.
/// </summary>
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private System.Collections.ArrayList items;
/// <summary>
/// Values written to the cell in place of the matching item; when this list is empty, the items
/// themselves are written and searched.
/// </summary>
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private System.Collections.ArrayList values;
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private bool isInputable = false;
/// <summary>
/// Read and written only through GetDropDownOpen and SetDropDownOpen; it starts closed, and Clone
/// does not copy it.
/// </summary>
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private bool dropDownOpen = false;
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
internal Worksheet.ComboFilterTag Host;

        /// <summary>
        /// Both collections are copied, so later changes to the caller's collections do not reach
        /// the combo box. Nulls are removed by walking backwards, which keeps RemoveAt from
        /// skipping the element that slides into a freed slot. A null _values leaves an empty
        /// values list.
        /// </summary>
        internal ComboBox(Worksheet _worksheet, int _row, int _col, System.Collections.ICollection _list, System.Collections.ICollection _values)
            : base(_worksheet, _row, _col, string.Empty)
        {
            items = new System.Collections.ArrayList(_list);
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (items[i] == null)
                {
                    items.RemoveAt(i);
                }

            }

            if (_values == null)
            {
                values = new System.Collections.ArrayList();
                return;
            }
            values = new System.Collections.ArrayList(_values);

            for (int i = values.Count - 1; i >= 0; i--)
            {
                if (values[i] == null)
                {
                    values.RemoveAt(i);
                }

            }

        }

        internal bool GetDropDownOpen()
        {
            return dropDownOpen;
        }

        internal void SetDropDownOpen(bool open)
        {
            dropDownOpen = open;
        }

        /// <summary>
        /// Index of selected item in items list.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }
            set
            {
                ApplySelection(value, true);
            }
        }

        /// <summary>
        /// Sets the index of the selected item and stores its value directly in the cell.
        /// </summary>
        public void SetSelectedIndex(int selIdx)
        {
            ApplySelection(selIdx, false);
        }

        /// <summary>
        /// Shared by SelectedIndex and SetSelectedIndex. Example: items {"Yes","No"}, values {1,0},
        /// and the cell holds 1, so orgSel is 0. Selecting 1 picks the value 0 and raises the edit
        /// event because 1 differs from 0. Unless a handler sets handled, it then writes 0 into the
        /// cell and repaints.
        /// </summary>
        private void ApplySelection(int selIdx, bool notify)
        {
            object oldSel;

            // The index that the current cell value maps to is taken before anything changes, so
            // the event below fires only when the selection really moves.
            int orgSel = IndexOfValue(_worksheet.Cells[_row, _col].Value);


            // Any index above the last item or below -1 clears the selection; with three items,
            // both 5 and -2 become -1.
            if (selIdx > items.Count - 1 || selIdx < -1)
            {
                selectedIndex = -1;
            }
            else
            {
                selectedIndex = selIdx;
            }

            // Despite its name, oldSel holds the new value to store: the selected item, or the
            // value at the same index when values exist. It stays null when nothing is selected,
            // so clearing the selection writes null.
            oldSel = null;

            if (selectedIndex != -1)
            {
                oldSel = items[selectedIndex];

                if (values.Count > 0)
                {

                    oldSel = values[selectedIndex];
                }

            }

            // The event is raised only for a single-cell combo. A handler that sets handled makes
            // the method return before the cell is written or the grid repainted, though
            // selectedIndex has already been assigned.
            if (orgSel != selectedIndex && _row >= 0)
            {

                bool handled = false;

                _worksheet.GridDesktop.RaiseCellEdit(_row, _col, oldSel, ref handled);


                if (handled)
                {
                    return;
                }
            }


            // A displayed column-wide combo writes the value into every row. notify chooses the
            // Value setter (SelectedIndex) or SetCellValue (SetSelectedIndex).
            if (IsDisplayed() && _row == -1 && _col >= 0)
            {
                for (int row = 0; row < _worksheet.RowsCount; row++)
                {
                    if (notify)
                    {
                        _worksheet.Cells[row, _col].Value = oldSel;
                    }
                    else
                    {
                        _worksheet.Cells[row, _col].SetCellValue(oldSel);
                    }
                }
            }
            else
            {
                if (notify)
                {
                    _worksheet.Cells[_row, _col].Value = oldSel;

                }
                else
                {
                    _worksheet.Cells[_row, _col].SetCellValue(oldSel);
                }
            }


            _worksheet.GridDesktop.Invalidate();

        }



        /// <summary>
        /// Gets/sets the combo box width
        /// </summary>
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        /// <summary>
        /// Gets/sets combo box height
        /// </summary>
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                height = value;
            }
        }

        /// <summary>
        /// Gets the items displayed in the combo box.
        /// </summary>
        public System.Collections.ArrayList Items
        {
            get
            {
                return items;
            }
        }

        /// <summary>
        /// Gets the values bound to the items; empty when the combo box has no values.
        /// </summary>
        public System.Collections.ArrayList Values
        {
            get
            {
                return values;
            }
        }

        /// <summary>
        /// Maps a cell value to a list index by searching values when any exist, otherwise items;
        /// null gives -1. ArrayList.IndexOf compares with Equals, so a boxed int 1 does not match a
        /// double 1.0.
        /// </summary>
        internal int IndexOfValue(object cellValue)
        {
            if (cellValue == null)
            {
                return -1;
            }

            if (values.Count > 0)
            {
                return values.IndexOf(cellValue);
            }
            return items.IndexOf(cellValue);
        }

        /// <summary>
        /// Turns a stored cell value into the text to show. Example: items {"Yes","No"} and values
        /// {1,0}: a cell holding 0 shows "No", and a cell holding 5 shows an empty string. Without
        /// values, the cell value is shown as is.
        /// </summary>
        internal object DisplayFor(object cellValue)
        {
            if (cellValue == null)
            {
                return null;
            }


            if (values.Count > 0)
            {
                int val = values.IndexOf(cellValue);

                if (val >= 0)
                {
                    if (val < items.Count)
                    {
                        return items[val];
                    }
                }

                return string.Empty;
            }

            return cellValue;
        }


        /// <summary>
        /// Size of the drop-down button, which is painted flush with the right edge of the cell.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static int ArrowWidth = 20;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static int ArrowHeight = 20;


        /// <summary>
        /// Example: rect at x=10, width 100, height 30 gives a 20x20 button at (90, rect.Top + 5);
        /// Intersect clips it for cells smaller than the button. The button state is always Normal.
        /// </summary>
        protected internal override void DrawControl(System.Drawing.Graphics graphics, System.Drawing.Rectangle rect)
        {
            System.Windows.Forms.ButtonState state = System.Windows.Forms.ButtonState.Normal;

            System.Drawing.Rectangle drawRect = new System.Drawing.Rectangle(rect.Left + rect.Width - ArrowWidth, rect.Top + (rect.Height - ArrowHeight) / 2, ArrowWidth, ArrowHeight);
            drawRect.Intersect(rect);

            System.Windows.Forms.ControlPaint.DrawComboButton(graphics, drawRect, state);
        }


        /// <summary>
        /// Copies the lists with ArrayList.Clone, which is shallow, along with the selection, input
        /// flag and size. The null checks skip cloning a missing list. Host and dropDownOpen are
        /// not copied, so the clone starts closed and without a Host.
        /// </summary>
        protected internal override CellRelative Clone()
        {
            System.Collections.ArrayList _list = items;
            System.Collections.ArrayList _values = values;

            if (_list != null)
            {
                _list = (System.Collections.ArrayList)_list.Clone();
            }

            if (_values != null)
            {
                _values = (System.Collections.ArrayList)_values.Clone();
            }

            ComboBox cb = new ComboBox(_worksheet, _row, _col, _list, _values);
            cb.selectedIndex = selectedIndex;
            cb.isInputable = isInputable;
            cb.width = width;
            cb.height = height;
            return cb;

        }


        /// <summary>
        /// Gets/Sets whether the combo box is inputable.
        /// </summary>
        public bool IsInputable
        {
            get
            {
                return isInputable;
            }
            set
            {
                isInputable = value;
            }
        }
    }

    /// <summary>
    /// The comment event argument for grid desktop used in the Comment event.
    /// </summary>
    public class CommentEventArgs : EventArgs
    {
        
/// <summary>
/// Position of the commented cell; like the old and new texts, it is set once by the constructor
/// and exposed read-only.
/// </summary>
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private int row;
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private int column;
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private string oldText;
[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
private string newText;
        internal CommentEventArgs(int _row, int _col, string _oldText, string _newText)
        {
            row = _row;
            column = _col;
            oldText = _oldText;
            newText = _newText;
        }

        /// <summary>
        /// Gets the row where the comment in the cell.
        /// </summary>
        public int Row
        {
            get
            {
                return row;
            }
        }

        /// <summary>
        /// Gets the column where the comment in the cell.
        /// </summary>
        public int Column
        {
            get
            {
                return column;
            }
        }

        /// <summary>
        /// Gets the old comment text.
        /// </summary>
        public string OldText
        {
            get
            {
                return oldText;
            }
        }

        /// <summary>
        /// Gets the new comment text.
        /// </summary>
        public string NewText
        {
            get
            {
                return newText;
            }
        }

    }
}
