using System;
using System.Collections.Generic;
using System.Collections;

namespace Aspose.Cells.GridDesktop
{
    /// <summary>
    /// Represents a collection of CellControl objects.
    /// </summary>
    /// <seealso cref="CellControl"/>
    public class CellControlCollection : CellRelativeCollection
    {
        /// <summary>
        /// Gets a control by row and col coordinates.
        /// </summary>
        public CellControl this[int row, int col]
        {
            get 
            {
                // A control registered for the exact cell takes precedence.
                CellControl control = (CellControl)base.GetAt(row, col);
                if (control != null)
                {
                    return control;
                }
                // Otherwise the entry at index col of the sheet's cell cache is used. Its row and
                // column are overwritten with the requested ones before it is returned. The result
                // is null when neither source holds a control.
                control = (CellControl)base.Sheet.GetCellCaches()[col];
                if (control != null)
                {
                    control.SetRow(row);
                    control.SetColumn(col);
                }
                return control;
            }
        }

        /// <summary>
        /// Gets a control by cell name.
        /// </summary>
        public CellControl this[string cellName]
        {
            get 
            {
                // The name is parsed by the sheet and then looked up exactly as by coordinates,
                // including the column fallback.
                int row, col;
                base.Sheet.ParseCellName(cellName, out row, out col);
                return this[row,col];
            }
        }

        /// <summary>
        /// Registers a control for one cell under CellKeyHelper.GetKey(row, col), so a second
        /// control added to the same cell replaces the first. A null control is ignored. The grid
        /// is invalidated so the new control gets painted.
        /// </summary>
        private void AddControl(int row, int col, CellControl control)
        {
            if (control != null)
            {
                // Marked as not displayed, which means it is a per-cell control.
                // Button.AlwaysVisible only takes effect in this state.
                control.SetDisplayed(false);
                uint key = CellKeyHelper.GetKey(row, col);
                base.Entries[key] = control;
                base.Sheet.GridDesktop.Invalidate();
            }
        }

        /// <summary>
        /// Registers one control for a whole column under the key for row -1. It is marked
        /// displayed, so a Button set here never reports AlwaysVisible.
        /// </summary>
        internal void SetColumnControl(int col, CellControl control)
        {
            if (control != null)
            {
                control.SetDisplayed(true);
                uint key = CellKeyHelper.GetKey(-1, col);
                base.Entries[key] = control;
                base.Sheet.GridDesktop.Invalidate();
            }
        }

        /// <summary>
        /// Adds a push <see cref="Button"/> control to the cell of this worksheet. 
        /// </summary>
        /// <param name="row">row coordinate.</param>
        /// <param name="col">column coordinate.</param>
        /// <param name="width">width of the button.</param>
        /// <param name="height">height of the button.</param>
        /// <param name="text">Text to be displayed in the button.</param>
        /// <returns>Button object.</returns>
        public Button AddButton(int row, int col, int width, int height, string text)
        {
            // The same row and column go to the control and to its key, so the control's position
            // matches the cell it is stored under.
            Button control = new Button(base.Sheet,row,col,width,height,text);
            AddControl(row, col, control);
            return control;
        }

        /// <summary>
        /// Adds a push <see cref="Button"/> control to the cell of this worksheet. 
        /// </summary>
        /// <param name="cellName">cell name</param>
        /// <param name="width">width of the button.</param>
        /// <param name="height">height of the button.</param>
        /// <param name="text">Text to be displayed in the button.</param>
        /// <returns>Button object.</returns>
        public Button AddButton(string cellName, int width, int height, string text)
        {
            // The name-based overloads parse the name and then take the row and column path, so
            // validation and registration are identical.
            int row, col;
            base.Sheet.ParseCellName(cellName, out row, out col);
            return AddButton(row, col, width, height, text);
        }

        /// <summary>
        /// Adds a push <see cref="Button"/> control to the cell of this worksheet. 
        /// </summary>
        /// <param name="row">row coordinate.</param>
        /// <param name="col">column coordinate.</param>
        /// <param name="width">width of the button.</param>
        /// <param name="height">height of the button.</param>
        /// <param name="text">Text to be displayed in the button.</param>
        /// <param name="alwaysVisible">always visible</param>
        /// <returns>Button object.</returns>
        public Button AddButton(int row, int col, int width, int height, string text, bool alwaysVisible)
        {
            Button control = new Button(base.Sheet,row,col,width,height,text,alwaysVisible);
            AddControl(row, col, control);
            return control;
        }

        /// <summary>
        /// Adds a push <see cref="Button"/> control to the cell of this worksheet. 
        /// </summary>
        /// <param name="cellName">cell name</param>
        /// <param name="width">width of the button.</param>
        /// <param name="height">height of the button.</param>
        /// <param name="text">Text to be displayed in the button.</param>
        /// <param name="alwaysVisible">always visible</param>
        /// <returns>Button object.</returns>
        public Button AddButton(string cellName, int width, int height, string text, bool alwaysVisible)
        {
            int row, col;
            base.Sheet.ParseCellName(cellName, out row, out col);
            return AddButton(row, col, width, height, text, alwaysVisible);
        }

        /// <summary>
        /// Adds a <see cref="CheckBox"/> control to the cell of this worksheet. 
        /// </summary>
        /// <param name="row">row coordinate.</param>
        /// <param name="col">column coordinate.</param>
        /// <param name="check">Indicates whether the CheckBox control is checked.</param>
        /// <returns>cells control object </returns>
        public CheckBox AddCheckBox(int row, int col, bool check)
        {
            CheckBox control = new CheckBox(base.Sheet,row,col,check);
            AddControl(row, col, control);
            return control;
        }

        /// <summary>
        /// Adds a <see cref="CheckBox"/> control to the cell of this worksheet. 
        /// </summary>
        /// <param name="cellName">cell name</param>
        /// <param name="check">Indicates whether the CheckBox control is checked.</param>
        /// <returns>cells control object </returns>
        public CheckBox AddCheckBox(string cellName, bool check)
        {
            int row, col;
            base.Sheet.ParseCellName(cellName, out row, out col);
            return AddCheckBox(row, col, check);
        }

        /// <summary>
        /// Adds a <see cref="ComboBox"/> control to the cell of this worksheet. 
        /// </summary>
        /// <param name="row">row coordinate.</param>
        /// <param name="col">column coordinate.</param>
        /// <param name="items">Specified collection.</param>
        /// <returns>cells control object </returns>
        public ComboBox AddComboBox(int row, int col, ICollection items)
        {
            // Null items are rejected, but an empty collection is accepted.
            if (items == null)
            {
                throw new Exception("Error,param items is nothing.");
            }
            ComboBox control = new ComboBox(base.Sheet,row,col,items,null);
            AddControl(row, col, control);
            return control;
        }

        /// <summary>
        /// Adds a <see cref="ComboBox"/> control to the cell of this worksheet. 
        /// </summary>
        /// <param name="row">row coordinate.</param>
        /// <param name="col">column coordinate.</param>
        /// <param name="items">Collection of shown values.</param>
        /// <param name="values">Collection of selected values,</param>
        /// <returns>cells control object </returns>
        public ComboBox AddComboBox(int row, int col, ICollection items, ICollection values)
        {
            // Both collections are required. Their lengths only have to match when both are
            // non-empty: 3 items with 0 values passes, while 3 items with 2 values throws.
            if (items == null || values == null)
            {
                throw new Exception("Error,either of the param is nothing.");
            }
            if (items.Count != values.Count && items.Count != 0 && values.Count != 0)
            {
                throw new Exception("Error,the length of params isn't matched.");
            }
            ComboBox control = new ComboBox(base.Sheet,row,col,items,values);
            AddControl(row, col, control);
            return control;
        }

        /// <summary>
        /// Adds a <see cref="ComboBox"/> control to the cell of this worksheet. 
        /// </summary>
        /// <param name="cellName">cell name</param>
        /// <param name="items">Collection of shown values.</param>
        /// <returns>cells control object </returns>
        public ComboBox AddComboBox(string cellName, ICollection items)
        {
            int row, col;
            base.Sheet.ParseCellName(cellName, out row, out col);
            return AddComboBox(row, col, items);
        }

        /// <summary>
        /// Adds a <see cref="ComboBox"/> control to the cell of this worksheet. 
        /// </summary>
        /// <param name="cellName">cell name</param>
        /// <param name="items">Collection of shown values.</param>
        /// <param name="values">Collection of selected values,</param>
        /// <returns>cells control object </returns>
        public ComboBox AddComboBox(string cellName, ICollection items, ICollection values)
        {
            int row, col;
            base.Sheet.ParseCellName(cellName, out row, out col);
            return AddComboBox(row, col, items, values);
        }
    }
}
