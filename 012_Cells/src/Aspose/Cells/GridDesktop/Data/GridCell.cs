using System;
using System.Data;
using System.Collections;
using System.Globalization;
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
	/// <summary>
	/// The GridCell class represents cell.
	/// </summary>
	public class GridCell
	{

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Cell CellData;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Worksheet worksheet;

		/// <summary>
		/// Keeps the worksheet next to the cell data because style reads and protection lookups
		/// need the worksheet as well as the cell.
		/// </summary>
		internal GridCell(Worksheet sheet, Cell cell)
		{
			this.CellData = cell;
			this.worksheet = sheet;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal static FormatRegistry2 forExpression = new FormatRegistry2();
		/// <summary>
		/// Both patterns come from the current culture once, when the type is first used. A later
		/// culture change does not affect them.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static string DATETIMEPATTERN = DateTimeFormatInfo.CurrentInfo.ShortDatePattern + " " + DateTimeFormatInfo.CurrentInfo.LongTimePattern;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static string DATEPATTERN = DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
		/// <summary>
		/// Returns the string value of the GridCell.
		/// </summary>
		/// <returns>string expression of the cell.</returns>
		public override string ToString()
		{
			return CellData.ToString();
		}

		/// <summary>
		/// 取得当前单元格的名称。
		/// </summary>
		public string Name
		{
			get
			{
				return CellData.GetName();
			}
		}

		/// <summary>
		/// Returns the value of the GridCell in object.
		/// </summary>
		public object Value
		{
			get
			{
				return CellData.GetValue();
			}
			set
			{
				CellData.PutValue(value);
			}
		}

		/// <summary>
		/// Copies the value and style from specified cell to this instance.
		/// </summary>
		/// <param name="source">The Cell.</param>
		public void Copy(GridCell source)
		{
			CellData.PutValue(source.Value);
			this.Style = source.Style;
		}

		/// <summary>
		/// Gets the type of the cell data.
		/// </summary>
		public int Type
		{
			get
			{
				return (int)CellData.GetDataType();
			}
		}

		/// <summary>
		/// Fills the cell content with the specified value.
		/// </summary>
		/// <param name="param_date">Datetime cell value.</param>
		public void PutValue(DateTime param_date)
		{
			CellData.PutValue(param_date);
		}

		/// <summary>
		/// Fills the cell content with the specified string.
		/// </summary>
		/// <param name="param_string">String cell value.</param>
		public void PutValue(String param_string)
		{
			CellData.SetValue(param_string);
		}

		/// <summary>
		/// Fills the cell content with the specified value.
		/// </summary>
		/// <param name="param_object">Object cell value.</param>
		public void PutValue(Object param_object)
		{
			CellData.PutValue(param_object);
		}

		/// <summary>
		/// Fills the cell content with the specified value.
		/// </summary>
		/// <param name="param_int">Int cell value.</param>
		public void PutValue(int param_int)
		{
			CellData.SetValue(param_int);
		}

		/// <summary>
		/// Fills the cell content with the specified value.
		/// </summary>
		/// <param name="stringValue">String cell value.</param>
		/// <param name="isConverted">Value converted to the appropriate type? "6" or "#6"</param>
		public void PutValue(string stringValue, bool isConverted, bool setStyle)
		{
			CellData.PutValue(stringValue, isConverted, setStyle);
		}

		/// <summary>
		/// Fills the cell content with the specified value.
		/// </summary>
		/// <param name="stringValue">String cell value.</param>
		/// <param name="isConverted">Value converted to the appropriate type? "6" or "#6"</param>
		public void PutValue(string stringValue, bool isConverted)
		{
			CellData.PutValue(stringValue, isConverted);
		}

		/// <summary>
		/// Fills the cell content with the specified value.
		/// </summary>
		/// <param name="param_boolean">Bool cell value.</param>
		public void PutValue(bool param_boolean)
		{
			CellData.SetValue(param_boolean);
		}

		/// <summary>
		/// Fills the cell content with the specified value.
		/// </summary>
		/// <param name="param_double">Double cell value.</param>
		public void PutValue(double param_double)
		{
			CellData.PutValue(param_double);
		}

		public bool IsFormula()
		{
			return CellData.IsFormulaCell();
		}

		/// <summary>
		/// Returns or sets the formula of the cell without '='. 
		/// e.g. (Formula = "a1+b1" is correct. Formula = "=a1+b1" is invalid.)"
		/// </summary>
		public string Formula
		{
			get
			{
				return CellData.GetFormula();
			}

			set
			{
				CellData.SetFormula(value);
			}
		}

		/// <summary>
		/// Retrieves the worksheet of this cell.
		/// </summary>
		/// <returns>The worksheet of this cell.</returns>
		public Worksheet GetWorksheet()
		{
			return this.worksheet;
		}

		/// <summary>
		/// Sets the formula and the specified value including a single calculation.
		/// </summary>
		/// <param name="formula">Formula</param>
		/// <param name="value">Value of the formula</param>
		public void SetFormula(string formula, object value)
		{
			CellData.SetFormula(formula, value);
		}

		/// <summary>
		/// Converts the value to the string.
		/// </summary>
		public string StringValue
		{
			get
			{
				return CellData.GetStringValue();
			}
		}

		/// <summary>
		/// Gets or sets the style of the cell.
		/// </summary>
		public Style Style
		{
			get
			{
				return Aspose.Cells.GridDesktop.Style.FromCell(CellData, this.worksheet);
			}

			set
			{
				// The getter builds a new Style from the cell on every read, so the new value has
				// to be applied back onto the cell data here.
				this.Style.ApplyToCell(CellData, value);
			}
		}

		/// <summary>
		/// Copies the style attributes from the specified Style object.
		/// </summary>
		/// <param name="style">All attributes are copied.</param>
		public void CopyStyle(Style style)
		{
			// The Style read here is a new object, so editing it alone changes nothing until it is
			// assigned back to the cell.
			Style selfStyle = this.Style;
			selfStyle.CopyFrom(style);
			this.Style = selfStyle;
		}

		/// <summary>
		/// Sets the custom number of the cell's style.
		/// </summary>
		/// <param name="custom">Custom number.</param>
		public void SetCustom(string custom)
		{
			Style style = this.Style;
			// A custom format and a built-in number type are set as alternatives: this clears the
			// number type, and SetNumberType clears the custom text.
			style.NumberType = 0;
			style.Custom = custom;
			this.Style = style;
		}

		public void PutValueAndSetFormatByValue(string stringValue)
		{
			// Null or blank input does nothing. Other input is stored with conversion; text the
			// parser cannot match leaves the style unchanged.
			if (stringValue != null && stringValue.Trim().Length > 0)
			{
				PutValue(stringValue, true);
				CustomFormat spec = FormatParser.Parse(stringValue, forExpression);
				if (spec != null)
				{
					SetCustom(spec.GetText());
				}
			}
		}

		/// <summary>
		/// Sets the number type of the cell's style.
		/// </summary>
		/// <param name="numbertype">Number type.</param>
		public void SetNumberType(int numbertype)
		{
			Style style = this.Style;
			style.Custom = null;
			style.NumberType = numbertype;
			this.Style = style;
		}

		internal static string FormatCellText(Cell cell)
		{
			if (cell.GetDataType() == CellValueType.DateTime)
			{
				DateTime dt = cell.GetDatetimeValue();
				string str = null;
				if (dt.Hour >= 0 || dt.Minute >= 0 || dt.Second >= 0)
				{
					// A time of exactly 00:00:00 shows the date pattern only. Any other time shows
					// the date followed by the long time pattern.
					if (dt.Hour == 0 && dt.Minute == 0 && dt.Second == 0)
						str = dt.ToString(DATEPATTERN);
					else
						str = dt.ToString(DATETIMEPATTERN);
				}
				return str;
			}
			else if (cell.GetDataType() == CellValueType.Number)
				return cell.GetDoubleValue().ToString();
			return cell.GetStringValue();
		}

		/// <summary>
		/// Removes trailing '0' characters but never the first character. For example "1.500"
		/// becomes "1.5", "100" becomes "1", "000" becomes "0" and "" stays "".
		/// </summary>
		internal static string TrimTrailingZeros(string str)
		{
			int i;
			int len = str.Length;
			i = len;
			for (int cnt = len - 1; cnt > 0; cnt--)
			{
				if (str[cnt] == '0')
				{
					i = cnt;
				}
				else
				{
					return str.Substring(0, i);
				}
			}
			return str.Substring(0, i);
		}

		internal string GetFormattedText()
		{
			GridCell vThis = this;
			return FormatCellText(vThis.CellData);
		}

		/// <summary>
		/// 取得单元格的日期时间值。
		/// </summary>
		public DateTime DateValue
		{
			get
			{
				return CellData.GetDatetimeValue();
			}
		}

		/// <summary>
		/// 单元格所在的工作表。
		/// </summary>
		public Worksheet Worksheet
		{
			get
			{
				return worksheet;
			}
		}

		/// <summary>
		/// 单元格所在的行。
		/// </summary>
		public int Row
		{
			get
			{
				return CellData.getIndex();
			}
		}

		public int Column
		{
			get
			{
				return CellData.getColIndex();
			}
		}

		/// <summary>
		/// 判断该单元格是否是错误的类型。
		/// </summary>
		public bool IsErrorValue()
		{
			return CellData.IsErrorValue();
		}

		public string DisplayStringValue
		{
			get
			{
				return CellData.ToHTMLStyleDisplayStringValue();
			}
		}

		/// <summary>
		/// 返回单元格的整数值。
		/// </summary>
		public int IntValue
		{
			get
			{
				return CellData.GetIntValue();
			}
		}

		/// <summary>
		/// 返回单元格的Double值。
		/// </summary>
		public double DoubleValue
		{
			get
			{
				return CellData.GetDoubleValue();
			}
		}

		/// <summary>
		/// 返回单元格的Float值。
		/// </summary>
		public float FloatValue
		{
			get
			{
				return CellData.GetFloatValue();
			}
		}

		/// <summary>
		/// 返回单元格的Bool值。
		/// </summary>
		public bool BoolValue
		{
			get
			{
				return CellData.GetBooleanValue();
			}
		}

		/// <summary>
		/// 判断当前单元格的值是否引用了外部工作簿单元格值。
		/// </summary>
		public bool ContainsExternalLink()
		{
			return CellData.ContainsExternalLink();
		}

		/// <summary>
		/// 判断本单元格存储的数值长度。
		/// </summary>
		public int GetWidthOfValue()
		{
			return CellData.GetWidthOfValue();
		}

		/// <summary>
		/// 取得当前单元格是否设置了专用的样式。
		/// </summary>
		public bool IsStyleSet
		{
			get
			{
				return this.CellData.IsStyleSet();
			}
		}

		/// <summary>
		/// 取得或设置单元格的HTML字符串。
		/// </summary>
		public string HtmlString
		{
		    get
			{
				return this.CellData.GetHtmlString();
			}
			set
			{
				this.CellData.SetHtmlString(value);
			}
		}

		/// <summary>
		/// 判断单元格内容是否等同于obj的内容。
		/// </summary>
		public override bool Equals(Object obj)
		{
			// Only an exact type match can be equal, so a subclass instance never equals a
			// GridCell. The comparison is by cell value, not by position.
			if (obj == null || !this.GetType().Equals(obj.GetType()))
				return false;

			return this.CellData.EqualsValue(((GridCell)obj).CellData);
		}

		public override int GetHashCode()
		{
			return this.CellData.GetHashCode();
		}

		/// <summary>
		/// Gets the rectangle area of the cell.
		/// </summary>
		public GridCellArea GetCellArea()
		{
			GridCellArea area = new GridCellArea();
			// The area covers this one cell, so its start and end are the same.
			area.StartRow = area.EndRow = Row;
			area.StartColumn = area.EndColumn = Column;
			return area;
		}
        
		/// <summary>
		/// Checks whether the two cell objects are same.
		/// </summary>
		/// <param name="a">Cell a</param>
		/// <param name="b">Cell b</param>
		/// <returns>Returns true if a==b, else false.</returns>
		public static bool operator == (GridCell a, GridCell b)
		{
			// Casting to object compares references. This keeps the operator from calling itself
			// and keeps null operands away from Equals.
			if ((object)a == (object)b)
				return true;
			if ((object)a == null || (object)b == null)
				return false;
			return a.Equals(b);
		}

		/// <summary>
		/// Checks whether the two cell objects are not same (not equal).
		/// </summary>
		/// <param name="a">Cell a</param>
		/// <param name="b">Cell b</param>
		/// <returns>Returns true if a!=b, else false.</returns>
		public static bool operator != (GridCell a, GridCell b)
		{
			return !(a == b);
		}

		internal GridFont GetGridFont()
		{
			return new GridFont(this.CellData.GetStyle().GetFont());
		}

		internal void ApplyStyle(Style newStyle)
		{
			ApplyStyle(newStyle, false);
		}

		internal void ApplyStyle(Style newStyle, bool isUndo)
		{
			// The cell may not belong to a GridDesktop. In that case no undo record is kept and
			// nothing is repainted.
			GridDesktop desktop = this.worksheet.GridDesktop;
			Style oldStyle = null;
			GridFont oldFont = null;
			if (isUndo == true)
			{
				if (desktop != null && desktop.EnableUndo == true)
				{
					// The old style is copied before the change, because the undo record needs the
					// state from before the change.
					oldStyle = this.Style.DeepCopy();
					oldFont = oldStyle.Font;
				}
			}
			this.Style = newStyle;
			GridFont newFont = GetGridFont();
			if (isUndo == true && desktop != null && desktop.EnableUndo == true)
			{
				// The undo command covers only this cell's one-cell range.
				CellRange cr = new CellRange(Row, Column, Row, Column);
				cr.SetWorksheet(this.worksheet);
				CellUndoRecord gci = new CellUndoRecord(this, oldStyle, oldFont);
				ArrayList cellList = new ArrayList();
				cellList.Add(gci);
				StyleChangeCommand _undoAction = StyleChangeCommand.Create(cr, newStyle, newFont, cellList);
				desktop.UndoManager.AppendAction(_undoAction);
			}
			if (desktop != null)
				desktop.Invalidate();
		}

		internal void ApplyFont(GridFont font)
		{
			ApplyFont(font, false);
		}

		internal void ApplyFont(GridFont font, bool isUndo)
		{
			GridDesktop desktop = this.worksheet.GridDesktop;
			Style oldStyle = null;
			GridFont oldFont = null;
			if (isUndo == true)
			{
				if (desktop != null && desktop.EnableUndo == true)
				{
					// The old style is copied before the font is replaced so that the undo command
					// can restore it.
					oldStyle = this.Style.DeepCopy();
					oldFont = oldStyle.Font;
				}
			}
			// The style read here is a new copy, so the font change takes effect only when it is
			// assigned back below.
			Style style = this.Style;
			style.Font = font;

			this.Style = style;
			if (isUndo == true && desktop != null && desktop.EnableUndo == true)
			{
				CellRange cr = new CellRange(Row, Column, Row, Column);
				cr.SetWorksheet(this.worksheet);
				CellUndoRecord gci = new CellUndoRecord(this, oldStyle, oldFont);
				ArrayList cellList = new ArrayList();
				cellList.Add(gci);
				StyleChangeCommand _undoAction = StyleChangeCommand.Create(cr, style, font, cellList);
				desktop.UndoManager.AppendAction(_undoAction);
			}
			if (desktop != null)
				desktop.Invalidate();
		}

		/// <summary>
		/// Sets the value to the cell.
		/// </summary>
		/// <param name="itemValue">Value object to be set.</param>
		public void SetCellValue(object itemValue)
		{
			// Whether undo is recorded depends on the UndoManager setting. This call needs the
			// worksheet to be attached to a GridDesktop.
			SetValue(itemValue, worksheet.GridDesktop.UndoManager.EnableUndo, false);
		}

		internal void SetValue(object itemValue)
		{
			SetValue(itemValue, false, false);
		}

		internal void SetValue(string strValue, bool isUndo)
		{
			SetValue(strValue, isUndo, false);
		}

		internal void SetValue(string strValue, bool isUndo, bool setStyle)
		{
			bool autoNormalization = this.Style.Custom != string.Empty;

			SetValue(strValue, isUndo, autoNormalization, setStyle);
		}

		internal void SetValue(object value, bool isUndo, bool setStyle)
		{
			SetValue(value, isUndo, setStyle, false);
		}

		internal void SetValue(object value, bool isUndo, bool setStyle, bool isStyleSet)
		{
			string strValue = value as string;
			object beforeValue;
			object afterValue;

			// The content from before the edit is kept as formula text or as a value, for undo and
			// for the change event.
			if (IsFormula() == true)
				beforeValue = Formula;
			else
				beforeValue = Value;

			if (value is string)
			{
				// A lone "=" is stored as plain text, not as a formula.
				if (strValue.StartsWith("=") && strValue.Length != 1)
				{
					try
					{
						this.CellData.SetFormula(strValue);
						afterValue = strValue;
					}
					catch (Exception exception)
					{
						// When isStyleSet is false a parse error is shown to the user. When it is
						// true the error is thrown to the caller.
						if (!isStyleSet)
							System.Windows.Forms.MessageBox.Show(exception.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
						else
							throw exception;

						// After a failed formula the earlier content is put back. The return skips
						// both the undo record and the change event.
						if (IsFormula())
							this.CellData.SetFormula((string)beforeValue);
						else
							this.CellData.SetValue(beforeValue);

						return;
					}
				}
				else
				{
					CellData.PutValue(strValue, setStyle);
					afterValue = CellData.GetValue();
				}
			}
			else
			{
				CellData.PutValue(value);
				afterValue = CellData.GetValue();
			}

			// An undo record is added only when the caller asks for one and the desktop has undo
			// enabled. The edit pane refresh and the change event happen either way.
			if (isUndo && worksheet.GridDesktop.EnableUndo == true)
			{
				ValueChangeCommand _undoAction = ValueChangeCommand.Create(beforeValue, afterValue, this);
				worksheet.GridDesktop.UndoManager.AppendAction(_undoAction);
			}
			worksheet.GridDesktop.cellEditPane.Edit();
			worksheet.GridDesktop.TriggerOnCurrentCellChanged(beforeValue, this);
		}

		internal static string ApplyTextInput(string strValue, Cell cell, CellFormat style, bool autoNormalization, bool AutoDetermineType)
		{
			if (strValue.StartsWith("="))
				cell.SetFormula(strValue);
			else
			{
				// When the style's number is 49, the text is stored as given and not converted.
				if (style.GetNumber() != 49)
				{
					// Empty text is treated as null before it is stored.
					if (strValue != null && strValue == String.Empty) strValue = null;
					if (AutoDetermineType == true && strValue != null)
						cell.SetValue(strValue.ToUpper().Equals("TRUE"));
					else
						cell.PutValue(strValue, true);

					// With autoNormalization the number format is reset to the worksheet default
					// before the style is written.
					if (autoNormalization == true)
					{
						style.SetNumber((int)Aspose.Cells.GridDesktop.Worksheet.DefaultNumberFormat);
					}
					cell.SetStyle(style);
				}
				else
					cell.SetValue(strValue);
			}
			// The result can be null when the input was empty.
			return strValue;
		}

		public CellLocation Location
		{
			get
			{
				return new CellLocation(this.Row, this.Column);
			}
		}

		public Style GetStyle()
		{
			// Returns a clone, so changes the caller makes do not reach the cell until SetStyle is
			// called.
			return this.Style.Clone();
		}

		/// <summary>
		/// Sets the style object to this cell.
		/// </summary>
		/// <param name="value">A new style object to be set.</param>
		public void SetStyle(Style value)
		{
			this.Style = value;
		}

        /// <summary>
        /// Sets the font attributes including size, color, name, formatting(Bold, Italic, Strikeout and Underline) to this cell.
        /// </summary>
        /// <param name="font">GDI+ Font class</param>
		public void SetFont(System.Drawing.Font font)
		{
			// Starts from the cell's current font so that the other GridFont settings are kept.
			GridFont newFont = GetGridFont();
			newFont.Font = font;
			ApplyFont(newFont, worksheet.GridDesktop.UndoManager.EnableUndo);

		}

        /// <summary>
        /// Gets the font of this cell.
        /// </summary>
        /// <returns>GDI+ Font class</returns>
		public System.Drawing.Font GetFont()
		{
			// Returns a clone, so the caller owns the Font and can dispose it.
			return (System.Drawing.Font)GetGridFont().Font.Clone();
		}

        /// <summary>
        /// Sets the font color to this cell.
        /// </summary>
        /// <param name="color">Color object</param>
		public void SetFontColor(System.Drawing.Color color)
		{
			GridFont newFont = GetGridFont();
			newFont.SetColorValue(color);
			this.ApplyFont(newFont, worksheet.GridDesktop.UndoManager.EnableUndo);
		}

        /// <summary>
        /// Gets the font color of this cell.
        /// </summary>
		public System.Drawing.Color GetFontColor()
		{
			return GetStyle().Font.GetColorValue();
		}

        /// <summary>
        /// Gets or sets whether this cell is protected or not.
        /// </summary>
		public bool Protected
		{
			get
			{
				// Protection is kept on the worksheet by row and column, not in the cell data.
				return worksheet.GetIsReadonly(this.Row, this.Column);
			}
			set
			{
				worksheet.SetIsReadonly(this.Row, this.Column, value);
			}
		}

		/// <summary>
		/// Retrieves the cell's validation if is set as not null.
		/// </summary>
		public GridValidation GetValidation()
		{
			CellValidation validation = this.CellData.GetValidation();
			// Returns null when the cell has no validation.
			if (validation != null)
				return new GridValidation(validation);
			return null;
		}

		internal bool IsEmptyCell()
		{
			return CellData.IsEmpty();
		}

		internal string[] GetRichTextParts()
		{
			RichTextRuns runs;
			string[] results = null;
			runs = CellData.GetRichTextRuns();
			int index;
			// Returns null when there are no runs.
			int length = runs.GetCount();
			if (length > 0)
			{
				// There are five fixed slots: 0 is the text before the split run's start, 1 is the
				// text from that start to the end, 2 is the split run, 3 is the run starting at
				// index 0, and 4 is any other run. A later run overwrites an earlier one in the
				// same slot.
				results = new string[5];
				for (int i = 0; i < length; i++)
				{
					if (runs.IsSplitRun(i) == true)
					{
						index = runs.GetStartIndex(i);
						results[0] = new string(runs.GetChars(), 0, index);
						results[1] = new string(runs.GetChars(), index, runs.GetChars().Length - index);
						results[2] = runs.GetRun(i).ToString();
					}
					else if (runs.GetStartIndex(i) == 0)
					{
						results[3] = runs.GetRun(i).ToString();
					}
					else
					{
						results[4] = runs.GetRun(i).ToString();
					}
				}
			}
			return results;
		}
	}
}
