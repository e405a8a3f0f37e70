/*
 * Gives access to one worksheet column by reading and writing its column record, its caption and
 * its width. Cell controls (button, combo box, checkbox) go into the worksheet's column metadata,
 * and validations go into its columnKeyedStore. Both stores are keyed by this column's index, so a
 * column can hold one control and one validation at the same time. Adding a new control or
 * validation replaces the earlier one for that index. Styles are wrapped when read and exported
 * onto the column record when written.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Aspose.Cells.GridDesktop.Data
{
    #region class GridColumn
    public class GridColumn
    {
		public static int DEFAULT_WIDTH = 80;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ColumnInfo2 m_Column;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Worksheet m_Worksheet;

		public object _filterValue;


		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int m_FilterIndex;

		internal GridColumn(Worksheet worksheet, ColumnInfo2 column)
		{
			m_Column = column;
			m_Worksheet = worksheet;
		}

        #region Properties
		public int Index
		{
			get { return m_Column.Index; }
		}

		public bool Hidden
		{
			get { return m_Column.IsHidden; }
			set	{  m_Column.IsHidden = value;  }
		}

        public byte OutlineLevel
        {
            get { return this.m_Column.OutlineLevel; }
            set { this.m_Column.OutlineLevel = value; }
        }

		/// <summary>
		/// Gets or sets the caption of the column.
		/// </summary>
		public string Header
		{
			// The caption is kept by the worksheet and keyed by column index, not held in the
			// column record.
			get { return m_Worksheet.GetColumnCaption(Index); }
			set { m_Worksheet.SetColumnCaption(Index, value); }
		}

		/// <summary>
		/// get the index of filter
		/// </summary>
		public int FilterIndex
		{
			get { return m_FilterIndex; }
			set { m_FilterIndex = value; }
		}

		/// <summary>
		/// Gets or sets the width of the column.
		/// </summary>
		public int Width
		{
			get { return m_Column.Width; }
			set 
			{
				  m_Column.Width = value;
				// Values of zero or less become width 0 and hide the column. For example, -5
				// stores 0 and sets IsHidden. A positive width does not unhide a hidden column.
				if(value > 0)
					m_Column.Width = value;
				else
				{
					m_Column.Width = 0;
					m_Column.IsHidden = true;
				}
				// The scroll bars are recomputed and the grid repainted so the new column extent
				// shows at once.
				m_Worksheet.GridDesktop.ReComputeScrollBars();
				m_Worksheet.GridDesktop.Invalidate();	
			}
		}
        #endregion

        /// <summary>
        /// Get the CellControl of this column
        /// </summary>
        public CellControl CellControl
        {
            get
            {
                // The cast throws InvalidCastException if the entry stored for this index is not a
                // CellControl.
                return (CellControl)m_Worksheet.GetColumnMetadata()[this.Index];
            }
        }

        /// <summary>
        /// Overwrites any control already stored for this column, so each Add method replaces the
        /// previous one.
        /// </summary>
        private void SetCell(CellControl value)
        {
            m_Worksheet.GetColumnMetadata()[this.Index] = value;
        }

		public void RemoveCellControl()
		{
			m_Worksheet.GetColumnMetadata().Remove(Index);
		}

        #region AddButton

        public void AddButton(int width, int height, string text)
        {
            Button button = new Button(m_Worksheet,-1, this.Index, width, height,text);
            this.SetCell(button);
        }

        #endregion

        #region AddValidation

		/// <summary>
		/// Validation is stored apart from cell controls, so a column can carry both. A second call
		/// replaces the first validation.
		/// </summary>
		public void AddValidation(ICustomValidation val)
		{
			GridValidation gv = new GridValidation();
			gv.CustomValidation = val;
			m_Worksheet.columnKeyedStore[this.Index] = gv;
		}

        public void AddValidation(bool isRequired, string regEx)
        {
            GridValidation gv = new GridValidation();
            gv.IsRequired = isRequired;
            gv.RegEx = regEx;
            m_Worksheet.columnKeyedStore[this.Index] = gv;
        }

        #endregion

        #region AddComboBox
        public void AddComboBox(ICollection items)
        {
            // The values argument is optional in this overload, and null is passed for it.
            if (items == null)
            {
                throw new Exception(ExceptionLocalization.GetResourceString(ExceptionLocalization.ResourceID.ComboHasNoParameterException));
            }
            ComboBox cmb = new ComboBox(m_Worksheet,-1, this.Index, items, null);
            this.SetCell(cmb);
        }

        public void AddComboBox(ICollection items, ICollection values)
        {
            if (items == null || values == null)
            {
                throw new Exception(ExceptionLocalization.GetResourceString(ExceptionLocalization.ResourceID.ComboHasNoParametersException));
            }
            // Items and values pair up one to one. For example, 3 items with 2 values throws.
            if (items.Count != values.Count)
            {
                throw new Exception(ExceptionLocalization.GetResourceString(ExceptionLocalization.ResourceID.CountNotEqualsException));
            }
            ComboBox cmb = new ComboBox(m_Worksheet,-1, this.Index, items, values);
            this.SetCell(cmb);
        }
        #endregion
        #region AddCheckBox
        public void AddCheckBox()
        {
            CheckBox checkBox = new CheckBox(m_Worksheet,-1, this.Index);
            this.SetCell(checkBox);
        }
        #endregion

        #region GetStyle
        public Style GetStyle()
        {
            // Reading wraps the column record's style. SetStyle copies a style back onto the
            // record.
            return Style.Wrap(m_Column.GetStyle());
        }
        public void SetStyle(Style style)
        {
            Style.ExportTo(m_Column, style);
        }
        #endregion
    }
    #endregion
}
