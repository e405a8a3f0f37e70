using System;
using System.Collections;

namespace Aspose.Cells.GridDesktop
{
	/// <summary>
	/// Represents a collection of CellControl objects.
	/// </summary>
	public class CellControlCollection : CellRelativeCollection
	{
		/// <summary>
		/// Gets a CellControl at a cell with row and column index.
		/// </summary>
		/// <param name="row">Cell row index.</param>
		/// <param name="col">Cell column index.</param>
		/// <returns>The CellControl object. Returns null if there's no CellControl.</returns>
		public CellControl this[int row, int col]
		{
			get
			{
				// A control placed in the cell itself takes precedence over one placed for the
				// whole column.
				CellControl obj = (CellControl)GetCell(row, col);
				if (obj != null)
				{
					return obj;
				}
				// Falls back to the column's control; that single shared object is moved to the
				// asked row and column, so a reference kept from an earlier call now points at the
				// new cell.
				obj = (CellControl)worksheet.GetColumnMetadata()[col];
				if (obj != null)
				{
					obj.SetRow(row);
					obj.SetColumn(col);
				}
				// Returns null when neither the cell nor its column has a control.
				return obj;
			}
		}

		/// <summary>
		/// Gets CellConrtol with cell name.
		/// </summary>
		/// <param name="cellName">Cell name</param>
		/// <returns>CellControl object</returns>
		public CellControl this[string cellName]
		{
			get
			{
				int row;
				int col;
				// The cell name is turned into row and column indexes, then looked up like a row
				// and column pair.
				worksheet.ParseCellName(cellName, out row, out col);
				return this[row, col];
			}
		}

		/// <summary>
		/// A null control is ignored. A new control replaces any earlier one in the same cell.
		/// </summary>
		private void AddControl(int row, int col, CellControl control)
		{
			if (control != null)
			{
				// Clears the mark, because a control added to one cell is not a column-wide
				// control.
				control.IsMarked(false);
				uint num = CellKey.auwk(row, col);
				base.cellMap[num] = control;
				base.worksheet.GridDesktop.Invalidate();
			}
		}

		internal void PlaceControl(int column, CellControl control)
		{
			if (control != null)
			{
				// Marking the control makes AlwaysVisible report false for it.
				control.IsMarked(true);
				// Row -1 keys the control to the whole column rather than to a single cell.
				uint num = CellKey.auwk(-1, column);
				base.cellMap[num] = control;
				base.worksheet.GridDesktop.Invalidate();
			}
		}

		/// <summary>
		/// Adds a button in a cell and returns the added cell.
		/// </summary>
		/// <param name="row">Cell row index.</param>
		/// <param name="col">Cell column index.</param>
		/// <param name="width">The width of button.</param>
		/// <param name="height">The height of button.</param>
		/// <param name="text">The text in the button.</param>
		/// <returns>The added button.</returns>
		public Button AddButton(int row, int col, int width, int height, string text)
		{
			Button button = new Button(base.worksheet, row, col, width, height, text);
			AddControl(row, col, button);
			return button;
		}

		/// <summary>
		/// Adds a button in a cell and returns the added cell.
		/// </summary>
		/// <param name="cellName">Cell name</param>
		/// <param name="width">The width of button.</param>
		/// <param name="height">The height of button.</param>
		/// <param name="text">The text in the button.</param>
		/// <returns>The added button.</returns>
		public Button AddButton(string cellName, int width, int height, string text)
		{
			int row;
			int col;
			base.worksheet.ParseCellName(cellName, out row, out col);
			return AddButton(row, col, width, height, text);
		}

		/// <summary>
		/// Adds a button in a cell and returns the added cell.
		/// </summary>
		/// <param name="row">Cell row index.</param>
		/// <param name="col">Cell column index.</param>
		/// <param name="width">The width of button.</param>
		/// <param name="height">The height of button.</param>
		/// <param name="text">The text in the button.</param>
		/// <param name="alwaysVisible">Is the control is always visible.</param>
		/// <returns>The added button.</returns>
		public Button AddButton(int row, int col, int width, int height, string text, bool alwaysVisible)
		{
			Button button = new Button(base.worksheet, row, col, width, height, text, alwaysVisible);
			AddControl(row, col, button);
			return button;
		}

		/// <summary>
		/// Adds a button in a cell and returns the added cell.
		/// </summary>
		/// <param name="cellName">Cell name</param>
		/// <param name="width">The width of button.</param>
		/// <param name="height">The height of button.</param>
		/// <param name="text">The text in the button.</param>
		/// <param name="alwaysVisible">Is the control is always visible.</param>
		/// <returns>The added button.</returns>
		public Button AddButton(string cellName, int width, int height, string text, bool alwaysVisible)
		{
			int row;
			int col;
			base.worksheet.ParseCellName(cellName, out row, out col);
			return AddButton(row, col, width, height, text, alwaysVisible);
		}

		/// <summary>
		/// Adds a check box in a cell.
		/// </summary>
		/// <param name="row">Cell row index.</param>
		/// <param name="col">Cell column index.</param>
		/// <param name="check">The initial value of the control.</param>
		/// <returns>CheckBox object.</returns>
		public CheckBox AddCheckBox(int row, int col, bool check)
		{
			CheckBox checkBox = new CheckBox(base.worksheet, row, col, check);
			AddControl(row, col, checkBox);
			return checkBox;
		}

		/// <summary>
		/// Adds a check box in a cell.
		/// </summary>
		/// <param name="cellName">Cell name</param>
		/// <param name="check">The initial value of the control.</param>
		/// <returns>CheckBox object.</returns>
		public CheckBox AddCheckBox(string cellName, bool check)
		{
			int row;
			int col;
			base.worksheet.ParseCellName(cellName, out row, out col);
			return AddCheckBox(row, col, check);
		}

		/// <summary>
		/// Adds a combo box in a cell.
		/// </summary>
		/// <param name="row">Cell row index</param>
		/// <param name="col">Cell column index</param>
		/// <param name="items">The items in the combo box control.</param>
		/// <returns>ComboBox object.</returns>
		public ComboBox AddComboBox(int row, int col, ICollection items)
		{
			// A null item list is rejected before any control is made.
			if (items == null)
			{
				throw new Exception(StringPool.Lookup(-187787200));
			}
			// Without a values list, the value list passed on is null.
			ComboBox comboBox = new ComboBox(base.worksheet, row, col, items, null);
			AddControl(row, col, comboBox);
			return comboBox;
		}

		/// <summary>
		/// Adds a combo box in a cell.
		/// </summary>
		/// <param name="row">Cell row index</param>
		/// <param name="col">Cell column index</param>
		/// <param name="items">The items in the combo box control.</param>
		/// <param name="values">The items' values in the combo box control.</param>
		/// <returns>ComboBox object.</returns>
		public ComboBox AddComboBox(int row, int col, ICollection items, ICollection values)
		{
			if (items == null || values == null)
			{
				throw new Exception(StringPool.Lookup(-187787225));
			}
			// Item and value counts must match, unless one of the two lists is empty; three items
			// with no values are accepted.
			if (items.Count != values.Count && items.Count != 0 && values.Count != 0)
			{
				throw new Exception(StringPool.Lookup(-187787249));
			}
			ComboBox comboBox = new ComboBox(base.worksheet, row, col, items, values);
			AddControl(row, col, comboBox);
			return comboBox;
		}

		/// <summary>
		/// Adds a combo box in a cell.
		/// </summary>
		/// <param name="cellName">Cell name.</param>
		/// <param name="items">The items in the combo box control.</param>
		/// <returns>ComboBox object.</returns>
		public ComboBox AddComboBox(string cellName, ICollection items)
		{
			int row;
			int col;
			base.worksheet.ParseCellName(cellName, out row, out col);
			return AddComboBox(row, col, items);
		}

		/// <summary>
		/// Adds a combo box in a cell.
		/// </summary>
		/// <param name="cellName">Cell name.</param>
		/// <param name="items">The items in the combo box control.</param>
		/// <param name="values">The items' values in the combo box control.</param>
		/// <returns>ComboBox object.</returns>
		public ComboBox AddComboBox(string cellName, ICollection items, ICollection values)
		{
			int row;
			int col;
			base.worksheet.ParseCellName(cellName, out row, out col);
			return AddComboBox(row, col, items, values);
		}
	}
}
