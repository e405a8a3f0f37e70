using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace Aspose.Cells.GridDesktop 
{
    /// <summary>
    /// Define a attribute to the cell, it's a combobox.
    /// </summary>
    public class ComboBox : CellControl
    {
        #region cell
        /// <summary>
        /// Combobox width.
        /// </summary>
        private int _width;
        /// <summary>
        /// Combobox height.
        /// </summary>
        private int _height;
        /// <summary>
        /// Combobox items.
        /// </summary>
        private ArrayList _items;

        /// <summary>
        /// Combobox items value.
        /// </summary>
        private ArrayList _values;

        /// <summary>
        /// picklist.
        /// </summary>
        private bool _isInputable = false;

        private bool _isDirty = false;

        internal Worksheet.FilterItemTag _filterItemTag;


        internal bool IsDirty()
        {
            return _isDirty;
        }

        internal void SetDirty(bool value)
        {
            _isDirty = value;
        }

        /// <summary>
        /// comboBox constructor.
        /// </summary>
        /// <param name="ws">The worksheet.</param>
        /// <param name="row">The row index of the cell.</param>
        /// <param name="col">The column index of the cell.</param>
        /// <param name="items">Items of combobox.</param>
        /// <param name="values">Values of combobox.</param>
        internal ComboBox(Worksheet ws, int row, int col, ICollection items, ICollection values)
            : base(ws, row, col, string.Empty)
        {
            //converts to array
            _items = new ArrayList(items);

            //take out the null objects;
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                if (_items[i] == null)
                {
                    _items.RemoveAt(i);
                }
            }

            if (values == null)
            {
                _values = new ArrayList();
            }
            else
            {
                _values = new ArrayList(values);
                for (int i = _values.Count - 1; i >= 0; i--)
                {
                    if (_values[i] == null)
                    {
                        _values.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// combobox width.
        /// </summary>
        internal static int COMBOBOX_WIDTH = 20;
        /// <summary>
        /// combobox height.
        /// </summary>
        internal static int COMBOBOX_HEIGHT = 20;

        #region SelectedIndex

        private int _selectedIndex = -1;

        /// <summary>
        /// Gets or sets the selected index of current combobox.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                SetSelectedIndex(value, true);
            }
        }

        /// <summary>
        /// Sets the SelectIndex of the combobox.
        /// </summary>
        public void SetSelectedIndex(int selIdx)
        {
            SetSelectedIndex(selIdx, false);
        }

        /// <summary>
        /// Internal Method to change the selected index.
        /// </summary>
        /// <param name="selIdx">The new selected index.</param>
        /// <param name="isPublic">Whether it is a public accessing.</param>
        private void SetSelectedIndex(int selIdx, bool isPublic)
        {
            object oldValue = null;
            object value = null;
            int idxBef = this.IndexOfValue(_worksheet.Cells[_row, _col].Value);
            // Any index above the last item or below -1 clears the selection to -1 instead of
            // throwing.
            if (selIdx > _items.Count - 1 || selIdx < -1)
            {
                _selectedIndex = -1;
            }
            else
            {
                _selectedIndex = selIdx;
            }
            if (_selectedIndex != -1)
            {
                oldValue = _items[_selectedIndex];

                // With values present the cell stores the value at the same index as the item;
                // this assumes values has at least as many entries as items, otherwise the
                // indexing throws.
                if (_values.Count > 0)
                {
                    value = _values[_selectedIndex];
                }
                else
                {
                    value = oldValue;
                }
            }
            // A handler may cancel the write by setting handled, in which case the cell keeps its
            // old value although the selected index has already changed.
            if (idxBef != _selectedIndex && _row >= 0)
            {
                bool handled = false;
                _worksheet.GridDesktop.FireValueChanged(_row, _col, value, ref handled);
                if (handled)
                {
                    //the event handled.
                    //It will effect the worksheet.
                    return;
                }
            }
            if (IsMarked() && _row == -1 && _col >= 0)
            {
                for (int i = 0; i < _worksheet.RowsCount; i++)
                {
                    //Sets the combobox value to the attribute too.
                    if (isPublic)
                    {
                        _worksheet.Cells[i, _col].Value = value;
                    }
                    else
                    {
                        _worksheet.Cells[i, _col].SetCellValue(value);
                    }
                }
            }
            else
            {
                //Sets the combobox value to the attribute too.
                if (isPublic)
                {
                    _worksheet.Cells[_row, _col].Value = value;
                }
                else
                {
                    _worksheet.Cells[_row, _col].SetCellValue(value);
                }
            }
            _worksheet.GridDesktop.Invalidate();
        }
        #endregion

        #region Width

        /// <summary>
        /// Gets or sets Combobox width.
        /// </summary>
        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }
        #endregion

        #region Height

        /// <summary>
        /// Gets or sets Combobox height.
        /// </summary>
        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }
        #endregion

        #region Items

        /// <summary>
        /// Gets Items of combobox.
        /// </summary>
        public ArrayList Items
        {
            get { return _items; }
        }
        #endregion

        #region Values

        /// <summary>
        /// Gets Values of combobox.
        /// </summary>
        public ArrayList Values
        {
            get { return _values; }
        }
        #endregion

        /// <summary>
        /// Looks up the cell value among values when any exist, otherwise among items; null or an
        /// unmatched value gives -1.
        /// </summary>
        internal int IndexOfValue(Object obj)
        {
            if (obj == null)
            {
                return -1;
            }
            if (_values.Count > 0)
            {
                return _values.IndexOf(obj);
            }
            else
            {
                return _items.IndexOf(obj);
            }
        }

        /// <summary>
        /// Maps a stored value back to its display item; an unknown value, or one with no item at
        /// its index, gives an empty string, and with no values list the value itself is shown.
        /// </summary>
        internal object ResolveItem(object obj)
        {
            if (obj == null)
            {
                return null;
            }
            if (_values.Count > 0)
            {
                int index = _values.IndexOf(obj);
                if (index >= 0)
                {
                    if (index < _items.Count)
                    {
                        return _items[index];
                    }
                }
                return string.Empty;
            }
            else
            {
                return obj;
            }
        }
        #endregion

        #region DrawCOMBOBOX
        protected internal override void DrawControl(Graphics graphics, Rectangle rect)
        {
            ButtonState state = ButtonState.Normal;

            // The drop-down button is right-aligned and vertically centred in the cell, then
            // clipped to it.
            Rectangle comboBoxRectangle = new Rectangle(
                rect.Left + rect.Width - COMBOBOX_WIDTH ,
                rect.Top + (rect.Height - COMBOBOX_HEIGHT) / 2,
                COMBOBOX_WIDTH,
                COMBOBOX_HEIGHT
                );

            comboBoxRectangle.Intersect(rect);

            //Draws the combobox by ControlPaint.
            ControlPaint.DrawComboButton(
                graphics,
                comboBoxRectangle,
                state
                );
        }
        #endregion

        #region Clone
        /// <summary>
        /// Returns a copies of this object.
        /// </summary>
        protected internal override CellRelative Clone()
        {
            ArrayList items = _items;
            ArrayList values = _values;
            // Lists are copied so the clone can be changed without affecting this control's items
            // and values.
            if (items != null)
            {
                items = (ArrayList)items.Clone();
            }
            if (values != null)
            {
                values = (ArrayList)values.Clone();
            }
            // Creates new instance
            ComboBox cb = new ComboBox(_worksheet, _row, _col, items, values);
            // Duplicates values
            cb._selectedIndex = _selectedIndex;
            cb._isInputable = _isInputable;
            cb._width = _width;
            cb._height = _height;

            // Returns result
            return cb;
        }
        #endregion

        #region IsInputable
        public bool IsInputable
        {
            get { return _isInputable; }
            set
            {
                _isInputable = value;
            }
        }
        #endregion


    }

}
