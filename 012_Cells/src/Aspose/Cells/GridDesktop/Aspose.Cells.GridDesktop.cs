/*
 * GridCell is a thin wrapper that pairs one CellRecord with its owning Worksheet and forwards
 * value, formula and style reads and writes to that record. Style edits are read-modify-write: the
 * Style getter builds an object, the caller changes it, and only assigning it back through the
 * setter stores it. ApplyStyle, ApplyFont and SetValue can push an undo entry to the grid's
 * UndoManager when undo is enabled, and then refresh or notify the grid. Two static lists, shared
 * by every instance, hold string keys built from the worksheet, row and column to mark active and
 * changed cells. Equality compares the underlying records, not the wrapper references.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Aspose.Cells.GridDesktop {
    public class GridCell {
          [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
          internal CellRecord cell;

          [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
          internal Worksheet worksheet;

        internal GridCell(Worksheet worksheet, CellRecord cell) {
            this.cell = cell;
            this.worksheet = worksheet;
        }


        /// <summary>
        /// Shared by all cells and passed to FormatParser when text is matched against known
        /// formats.
        /// </summary>
        internal static FormatCache formatCache = new FormatCache();

        /// <summary>
        /// Static initializers run once, so both patterns keep the culture that was current when
        /// the type was first used; the date-time pattern joins the short date and long time
        /// patterns with a resource separator.
        /// </summary>
        private static string dateTimePattern = DateTimeFormatInfo.CurrentInfo.ShortDatePattern + StringResources.ausg(1894835751) + DateTimeFormatInfo.CurrentInfo.LongTimePattern;

		private static string datePattern = DateTimeFormatInfo.CurrentInfo.ShortDatePattern;

        /// <summary>
        /// Shared by all instances and worksheets. ArrayList keeps duplicates and Remove deletes
        /// only the first match, so a key added twice needs two removals before it stops being
        /// found.
        /// </summary>
        private static ArrayList activeKeys = new ArrayList();

		private static ArrayList changedKeys = new ArrayList();

        public override string ToString() {
			return this.cell.ToString();
		}

        public string Name {
			get {
				return this.cell.sdy();
			}
		}

        public object Value {
			get {
				return this.cell.sge();
			}
			set {
				this.cell.sdk(value);
			}
		}

        public void Copy(Aspose.Cells.GridDesktop.GridCell source) {
			this.cell.sdk(source.cell);
		}

        public int Type { get{return (int)this.cell.sdw();}}

		public void PutValue(System.DateTime param_date) {
			this.cell.sdk(param_date);
		}

        public void PutValue(String param_string) {
			this.cell.__n646734b9d70333321ebc2aac(param_string);
		}

        public void PutValue(Object param_object) {
			this.cell.sdk(param_object);
		}

		public void PutValue(int param_int) {
			this.cell.sdn(param_int);
		}

        public void PutValue(String stringValue, bool isConverted, bool setStyle) {
			this.cell.sdk(stringValue,isConverted,setStyle);
		}

		public void PutValue(String stringValue, bool isConverted) {
			this.cell.sdk(stringValue,isConverted);
		}

		public void PutValue(bool param_boolean) {
			this.cell.sdn(param_boolean);
		}

		public void PutValue(double param_double) {
			this.cell.sdk(param_double);
		}

		public bool IsFormula() {
			return this.cell.sdt();
		}

		public String Formula {
			get {
				return this.cell.sfb();
			}
			set {
				this.cell.sds(value);
			}
		}

		public Worksheet GetWorksheet() {
			return worksheet;
		}

		public void SetFormula(String formula, Object value) {
			this.cell.sdk(formula, value);
		}

		public String StringValue {
			get {
				return this.cell.seb();
			}
		}

		public Style Style {
			get {
				return Aspose.Cells.GridDesktop.Style.bbjt(this.cell, this.worksheet);
			}
			set {
				// The getter runs first to build a Style for this cell, and that instance's bbjt
				// then receives the cell and the new value.
				this.Style.bbjt(this.cell, value);
			}
		}

		public void CopyStyle(Style style) {
			// The copy reaches the cell only through the final assignment; editing old_style alone
			// changes nothing.
			Style old_style = this.Style;
			old_style.bbjt(style);
			this.Style = old_style;
		}

        public void SetCustom(String custom) {
			Style old_style = this.Style;
			// Custom and NumberType are kept exclusive: this sets NumberType to 0 before setting
			// Custom, and SetNumberType does the reverse by setting Custom to null.
			old_style.NumberType = 0;
			old_style.Custom = custom;
			this.Style = old_style;
        }

        /// <summary>
        /// Null, empty or whitespace-only text does nothing. Other text is stored with conversion;
        /// text the parser cannot match leaves the style as it is.
        /// </summary>
        public void PutValueAndSetFormatByValue(String stringValue) {
			if (stringValue != null && stringValue.Trim().Length > 0) {
				PutValue(stringValue, true);
				// Parses the caller's original text, not the value stored by PutValue, so the
				// chosen format follows what was typed.
				FormatMatch co = FormatParser.afkj(stringValue, formatCache);
				if (co != null)
					SetCustom(co.spe());
			}
        }

		public void SetNumberType(int numbertype) {
			Style old_style = this.Style;
			old_style.Custom = null;
			old_style.NumberType = numbertype;
			this.Style = old_style;
		}

        /// <summary>
        /// Dates use the date-only pattern when the time is exactly midnight, and the date-time
        /// pattern otherwise. Doubles use the current culture's default ToString, so 1.5 shows as
        /// "1,5" where the decimal separator is a comma. Every other type falls back to seb.
        /// </summary>
        internal static string FormatCellValue(CellRecord param_cell) {
            String string_value;
            String double_value;
            String date_value_string;
			if (param_cell.sdw() == CellValueType.DATE) {
				DateTime date_value = param_cell.sdp();
				date_value_string = null;
				if (date_value.Hour >= 0 || date_value.Minute >= 0 || date_value.Second >= 0) {
					if (date_value.Hour == 0 && date_value.Minute == 0 && date_value.Second == 0) {
						date_value_string = date_value.ToString(datePattern);
					} else {
						date_value_string = date_value.ToString(dateTimePattern);
					}
				}
				return date_value_string;
			} else if (param_cell.sdw() == CellValueType.DOUBLE) {
				double_value = ((double)param_cell.sel()).ToString();
				return double_value;
			} else {
				string_value = param_cell.seb();
				return string_value;
			}
		}

        /// <summary>
        /// Scans from the end and stops at index 1, so the first character is never removed.
        /// "1.500" becomes "1.5", "100" becomes "1", "000" becomes "0", and an empty string is
        /// returned unchanged.
        /// </summary>
        internal static String TrimTrailingZeros(String value) {
			int valueLen = value.Length;
			int last = valueLen;
			for (int i = valueLen - 1; i > 0; i--) {
				if (value[i] == '0') {
					last = i;
				} else {
					return value.Substring(0, last);
				}
			}
			return value.Substring(0, last);
		}

        internal String GetDisplayText() {
			return FormatCellValue(this.cell);
		}

		public DateTime DateValue {
			get {
				return this.cell.sdp();
			}
		}

		public Worksheet Worksheet { get { return worksheet; } }

		public int Row { get { return this.cell.sdq(); } }

		public int Column { get { return this.cell.sdr(); } }

		public bool IsErrorValue() {
			return this.cell.sea();
		}

		public String DisplayStringValue {
			get {
				return this.cell.sei();
			}
		}

		public int IntValue {
			get {
				return this.cell.sek();
			}
		}

		public double DoubleValue {
			get {
				return this.cell.sel();
			}
		}
		public float FloatValue {
			get {
				return this.cell.sem();
			}
		}


		public bool BoolValue {
			get {
				return this.cell.sen();
			}
		}

		public bool ContainsExternalLink() {
			return this.cell.sfg();
		}

		public int GetWidthOfValue() {
			return this.cell.seo();
		}

		public bool IsStyleSet {
			get {
				return this.cell.sex();
			}
		}

		public String HtmlString {
			get {
				return this.cell.sgo();
			}
			set {
				this.cell.sfi(value);
			}
		}

        public override bool Equals(Object obj) {
			// Requires the exact same runtime type, so an instance of a derived class never equals
			// a plain GridCell; the comparison itself goes to the records' sdn.
			if (obj == null || this.GetType() != obj.GetType()) return false;
			return cell.sdn(((GridCell) obj).cell);
        }

        public override int GetHashCode() {
			return cell.GetHashCode();
        }

        internal static void ClearActiveKeys() {
            activeKeys.Clear();
        }

		internal static void ClearChangedKeys() {
			changedKeys.Clear();
		}

		internal bool HasChangedKey() {
			// The key joins the worksheet's hca value, the row and the column with resource
			// separators. Contains is a linear search over the shared list.
			String hashkey = cell.sdl().hca() + StringResources.ausg(1894890613) + this.Row + StringResources.ausg(1894839237) + this.Column;
			if (changedKeys.Contains(hashkey))
				return true;
			return false;
		}
		internal void SetChangedKey(bool b) {
			String hashkey = cell.sdl().hca() + StringResources.ausg(1894890613) + this.Row + StringResources.ausg(1894839237) + this.Column;
			if (b) {
				changedKeys.Add(hashkey);
			} else {
				changedKeys.Remove(hashkey);
			}
		}

        internal bool HasActiveKey() {
            String hashkey = cell.sdl().hca() + StringResources.ausg(1894890613) + this.Row + StringResources.ausg(1894839237) + this.Column;
            if (activeKeys.Contains(hashkey))
                return true;
            return false;
        }

        internal void SetActiveKey(bool b) {
            String hashkey = cell.sdl().hca() + StringResources.ausg(1894890613) + this.Row + StringResources.ausg(1894839237) + this.Column;
            if (b) {
                activeKeys.Add(hashkey);
            } else {
                activeKeys.Remove(hashkey);
            }
        }

		public Aspose.Cells.GridDesktop.Data.GridCellArea GetCellArea() {
			Aspose.Cells.GridDesktop.Data.GridCellArea cellArea = new Aspose.Cells.GridDesktop.Data.GridCellArea();
			cellArea.StartRow = this.Row;
			cellArea.EndRow = this.Row;
			cellArea.StartColumn = this.Column;
			cellArea.EndColumn = this.Column;
			return cellArea;
		}

        public static bool operator ==(Aspose.Cells.GridDesktop.GridCell a, Aspose.Cells.GridDesktop.GridCell b) {
			// Checking references first makes two nulls equal. The object casts avoid calling this
			// operator again.
			if (System.Object.ReferenceEquals(a, b)) {
				return true;
			}
			if ((object)a == null || (object)b == null) {
				return false;
			}
			return a.Equals((object)b);
        }

        public static bool operator !=(Aspose.Cells.GridDesktop.GridCell a, Aspose.Cells.GridDesktop.GridCell b) {
        	return !(a == b);
        }

        internal Aspose.Cells.GridDesktop.Data.GridFont GetGridFont() {
			return new Aspose.Cells.GridDesktop.Data.GridFont(cell.__n5b8758efab597ea4157c02af().asou());
        }

		internal void ApplyStyle(Style Style) {
			ApplyStyle(Style, false);
		}

		/// <summary>
		/// The old style and font are snapshotted before the new style is assigned, and only when
		/// undo is requested and enabled. The font is then read again after the assignment, so the
		/// undo action holds both the old and the new state. Without a GridDesktop, the style is
		/// still stored but nothing is repainted.
		/// </summary>
		internal void ApplyStyle(Aspose.Cells.GridDesktop.Style style, bool isSetUndoList) {
			GridDesktop gridDisplay = worksheet.GridDesktop;
			Style uObject = null;
			Aspose.Cells.GridDesktop.Data.GridFont uFont = null;
			if (isSetUndoList) {
				if (gridDisplay != null && gridDisplay.EnableUndo) {
					uObject = this.Style.bbka();
					uFont = uObject.bbju();
				}
			}

			this.Style = style;
			Aspose.Cells.GridDesktop.Data.GridFont gridFont = GetGridFont();
			if (isSetUndoList && gridDisplay != null && gridDisplay.EnableUndo) {
				CellRange range = new CellRange(Row, Column, Row, Column);
				range.basa(worksheet);
				CellUndoState relateObject = new CellUndoState(this, uObject, uFont);
				ArrayList list = new ArrayList();
				list.Add(relateObject);
				UndoAction undoAction = UndoAction.tbx(range, style, gridFont, list);
				gridDisplay.UndoManager.bbld(undoAction);
			}

			if (gridDisplay != null)
				gridDisplay.Invalidate();
		}

        internal void ApplyFont(Aspose.Cells.GridDesktop.Data.GridFont font) {
			ApplyFont(font, false);
        }

        /// <summary>
        /// Same snapshot, assign, record and repaint order as ApplyStyle, except that only the font
        /// of the current style is replaced.
        /// </summary>
        internal void ApplyFont(Aspose.Cells.GridDesktop.Data.GridFont font, bool isSetUndoList) {
			GridDesktop gridDisplay = worksheet.GridDesktop;
			Style uObject = null;
			Aspose.Cells.GridDesktop.Data.GridFont uFont = null;
			if (isSetUndoList) {
				if (gridDisplay != null && gridDisplay.EnableUndo) {
					uObject = this.Style.bbka();
					uFont = uObject.bbju();
				}
			}
			Style style = this.Style;
			style.bbjt(font);
			this.Style = style;
			if (isSetUndoList && gridDisplay != null && gridDisplay.EnableUndo) {
				CellRange range = new CellRange(Row, Column, Row, Column);
				range.basa(worksheet);
				CellUndoState relateObject = new CellUndoState(this, uObject, uFont);
				ArrayList list = new ArrayList();
				list.Add(relateObject);
				UndoAction undoAction = UndoAction.tbx(range, style, font, list);
				gridDisplay.UndoManager.bbld(undoAction);
			}
			if (gridDisplay != null)
				gridDisplay.Invalidate();
        }

		public void SetCellValue(System.Object itemValue) {
			// Whether undo is recorded depends on UndoManager.bbla. The worksheet must belong to a
			// GridDesktop, because it is dereferenced without a null check.
			SetValue(itemValue, worksheet.GridDesktop.UndoManager.bbla, false);
		}

		internal void SetValue(Object itemValue) {
			SetValue(itemValue, false, false);
		}

        internal void SetValue(String text, bool undoFlag) {
            SetValue(text, undoFlag, false);
        }

        internal void SetValue(String text, bool undoFlag, bool convertType) {
            SetValue((Object)text, undoFlag, true, convertType);
        }

        internal void SetValue(Object itemValue, bool undoFlag, bool convertType) {
            SetValue(itemValue, undoFlag, convertType, false);
        }

        /// <summary>
        /// oldValue holds the formula text for a formula cell and the value otherwise, and it is
        /// captured before any change so undo and the change notification see the prior state. A
        /// formula that fails to set is rolled back, then either shown in a message box or rethrown
        /// when isThow is true. In both cases the method returns before undo is recorded or the
        /// grid is notified. Later steps dereference worksheet.GridDesktop without a null check.
        /// </summary>
        internal void SetValue(Object itemValue, bool undoFlag, bool convertType, bool isThow) {
            bool isString = (itemValue is String);
            String stringValue = isString ? (String) itemValue : null;
            Object oldValue = IsFormula() ? Formula : Value;
			Object newValue;
            if (isString) {
                // A string that is only the prefix character is not treated as a formula and is
                // stored as plain text below.
                if (stringValue.StartsWith(StringResources.ausg(1894841132)) && stringValue.Length != 1)
                {
					try
					{
						cell.sds(stringValue);
						// For formulas the undo entry records the text that was entered, not a
						// computed result.
						newValue = stringValue;
					}
					catch (Exception ex)
					{
						if (IsFormula()) {
							cell.sds((string)oldValue);
						} else {
							cell.sdn(oldValue);
						}

						if (!isThow) {
							MessageBox.Show(ex.Message, StringResources.ausg(1894845937), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						} else {
							throw ex;
						}
						return;
					}
                } else {
					cell.sdk(stringValue,convertType);
					newValue = cell.sge();
				}
            } else {
				cell.sdk(itemValue);
				newValue = cell.sge();
			}

            if (undoFlag && worksheet.GridDesktop.EnableUndo) {
                CellValueChange sv = CellValueChange.alqa(oldValue, newValue, this);
                worksheet.GridDesktop.UndoManager.bbld(sv);
            }
            // Runs after the undo entry is pushed, and it runs whether or not undo is enabled.
            worksheet.GridDesktop.bayo.aohq();
            worksheet.GridDesktop.bbfk(oldValue, this);
        }
		/// <summary>
		/// string_value must not be null, because StartsWith is called before any null check. Text
		/// with the prefix goes to sds. Otherwise, unless context.aspa() returns 49, an empty
		/// string becomes null. With convertType, a bool is stored that is true only when the
		/// uppercased text equals a resource string; without it, the text is stored with
		/// conversion. The context is applied to the cell last. The possibly-nulled text is
		/// returned.
		/// </summary>
		internal static String SetCellFromText(String string_value, CellRecord cell, CellWriteContext context, bool isNoTypeValueSetStandardStyle, bool convertType) {
			if (string_value.StartsWith(StringResources.ausg(1894841132)) || string_value.StartsWith(StringResources.ausg(1894841132))) {
                cell.sds(string_value);
			} else {
				if (context.aspa() != 49) {
					if (string_value != null && string_value == string.Empty) {
						string_value = null;
					}
					if (convertType) {
						cell.sdn(string_value != null && string_value.ToUpper().Equals(StringResources.ausg(1894841143)));
					} else {
						cell.sdk(string_value,true);
					}
					if (isNoTypeValueSetStandardStyle) {
						context.asog((int)Aspose.Cells.GridDesktop.Worksheet.bblm);
					}
					cell.__nbe4c419e44ba4a7bfcf6beda(context);
				} else {
					cell.__n646734b9d70333321ebc2aac(string_value);
				}
			}
			return string_value;
		}

		public CellLocation Location {
			get {
				return new CellLocation(Row, Column);
			}
		}

		public Style GetStyle() {
			// Returns a clone, so edits to it reach the cell only through SetStyle.
			return Style.Clone();
		}

		public void SetStyle(Style value) {
			Style = value;
		}


		public void SetFont(Font font) {
			// Reads the current font, replaces only the Font, and keeps the color; the undo
			// setting comes from UndoManager.bbla.
			Aspose.Cells.GridDesktop.Data.GridFont gridFont = GetGridFont();
			gridFont.font = font;
			ApplyFont(gridFont, worksheet.GridDesktop.UndoManager.bbla);
		}

		public Font GetFont() {
			// Returns a clone, so disposing or changing the returned Font leaves the stored one
			// untouched.
			return (Font)(GetGridFont().font.Clone());
		}


		public void SetFontColor(Color color) {
			Aspose.Cells.GridDesktop.Data.GridFont gridFont = GetGridFont();
			gridFont.color = color;
			ApplyFont(gridFont, worksheet.GridDesktop.UndoManager.bbla);
		}

		public Color GetFontColor() {
			return GetGridFont().color;
		}

		public bool Protected {
			get {
				return worksheet.GetIsReadonly(this);
			}
			set {
				worksheet.SetIsReadonly(this, value);
			}
		}

		internal bool IsLocked() {
            return cell.sgr();
		}

		/// <summary>
		/// Returns null when there are no runs, and otherwise a five-slot array whose unfilled
		/// slots stay null. A run where amxk is true splits the amxq text at amxn(i) into slots 0
		/// and 1 and puts amxl(i) in slot 2. Other runs go to slot 3 when amxn(i) is 0 and to slot
		/// 4 otherwise. Later runs overwrite earlier ones in the same slot.
		/// </summary>
		internal String[] GetRichTextParts() {
			RichTextRuns fd = cell.sej();
			int count = fd.amxv();
			String[] names = null;
			if (count > 0) {
				names = new String[5];
				for (int i = 0; i<count; i++) {
                    if (fd.amxk(i)) {
                        int tmp;
                        names[0] = new string(fd.amxq(), 0, tmp = fd.amxn(i));
                        names[1] = new string(fd.amxq(), tmp, fd.amxq().Length - tmp);
						names[2] = fd.amxl(i).ToString();
                    } else {
                        if (fd.amxn(i) == 0) {
                            names[3] = fd.amxl(i).ToString();
                        } else {
                            names[4] = fd.amxl(i).ToString();
                        }
                    }
				}
			}
			return names;
		}
    }
}
