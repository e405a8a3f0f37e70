/*
 * Exposes one worksheet column by wrapping its ColumnRecord: index, visibility, outline level,
 * width and style read and write that record directly. The header caption, the column's cell
 * control and its validation live in worksheet-level stores keyed by the column index. Apart from
 * the filter fields, a wrapper holds no data of its own, so each change goes straight to the
 * shared record or worksheet.
 */
using System;
using Aspose.Cells.GridDesktop.Data;
using System.Collections;
namespace Aspose.Cells.GridDesktop.Data
{
	/// <summary>
	/// A column.
	/// </summary>
	public class GridColumn
	{
		public static int DEFAULT_WIDTH = 80;
		ColumnRecord cell;

		Worksheet worksheet;

		public int Index
		{
			get
			{
				return cell.Index;
			}
		}

		public bool Hidden
		{
			get
			{
				return cell.Hidden;
			}
			set
			{
				cell.Hidden = value;
			}
		}

		public byte OutlineLevel
		{
			get
			{
				return this.cell.OutlineLevel;
			}
			set
			{
				this.cell.OutlineLevel = value;
			}
		}

		public string Header
		{
			get { return this.worksheet.GetColumnCaption(this.Index); }
			set
			{
				this.worksheet.SetColumnCaption(this.Index, value);
			}
		}

		public object _filterValue;

		// For filtering
		int filterIndex;

		public int FilterIndex
		{
			get { return this.filterIndex; }
			set { this.filterIndex = value; }
		}

		internal GridColumn(Worksheet gridSheet, ColumnRecord cell)
		{
			this.cell = cell;
			this.worksheet = gridSheet;
		}

		public int Width
		{
			get { return this.cell.Width; }
			set
			{
				this.cell.Width = value;
				// A positive width is kept as given, while zero or a negative value such as -5
				// stores width 0 and also hides the column. Either way the grid's cached data is
				// cleared and the grid is repainted so the new width shows.
				if (value > 0)
				{
					this.cell.Width = value;
				}
				else
				{
					this.cell.Width = 0;
					this.cell.Hidden = true;
				}
				worksheet.GridDesktop.ClearData();
				worksheet.GridDesktop.Invalidate();
			}
		}

		// For columnButton
		public CellControl CellControl
		{
			get
			{
				// Returns whatever control was last stored under this column index by AddButton,
				// AddComboBox or AddCheckBox; the cast fails if some other type sits there.
				return (CellControl)this.worksheet.GetCellCaches()[this.Index];
			}
		}

		private void AddCellControl(CellControl control)
		{
			// Assigning by index replaces any control already on the column, so a column carries
			// at most one.
			this.worksheet.GetCellCaches()[this.Index] = control;
		}

		public void RemoveCellControl()
		{
			this.worksheet.GetCellCaches().Remove(this.Index);
		}

		public void AddButton(int width, int height, string text)
		{
			Button button = new Button(this.worksheet, -1, this.Index, width, height, text);
			AddCellControl(button);
		}

		public void AddValidation(ICustomValidation val)
		{
			GridValidation v = new GridValidation();
			v.CustomValidation = val;
			// Both AddValidation overloads overwrite the column's previous validation rather than
			// combining with it.
			this.worksheet.Validations[this.Index] = v;
		}

		public void AddValidation(bool isRequired, string regEx)
		{

			GridValidation v = new GridValidation();
			v.IsRequired = isRequired;
			v.RegEx = regEx;
			this.worksheet.Validations[this.Index] = v;
		}

		// For Combobox
		public void AddComboBox(ICollection items)
		{
			if (items == null)
				throw new Exception("items is NULL");
			ComboBox comboBox = new ComboBox(this.worksheet, -1, this.Index, items, null);
			AddCellControl(comboBox);
		}

		public void AddComboBox(ICollection items, ICollection values)
		{
			if (items == null || values == null)
				throw new Exception("items or values is NULL");
			// Items and values pair up by position, so 3 items with 2 values is rejected.
			if (items.Count != values.Count)
				throw new Exception("Different count of items and values in ComboBox");
			ComboBox comboBox = new ComboBox(this.worksheet, -1, this.Index, items, values);
			AddCellControl(comboBox);
		}

		public void AddCheckBox()
		{
			CheckBox checkBox = new CheckBox(this.worksheet, -1, this.Index);
			AddCellControl(checkBox);
		}

		/// <summary>
		/// Gets the style.
		/// </summary>
		public Style GetStyle()
		{
			return Style.Wrap(this.cell.ColumnStyle);
		}

		/// <summary>
		/// Sets the style.
		/// </summary>
		public void SetStyle(Style style)
		{
			Style.ExportTo(this.cell, style);
		}
	}
}
