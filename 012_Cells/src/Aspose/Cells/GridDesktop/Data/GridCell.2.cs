using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace Aspose.Cells.GridDesktop.Data
{

    /// <summary>
    /// GridCell class that represents a cell in the grid.
    /// </summary>
    public class GridCell
    {
        /// <summary>
        /// Backing cell record; every value, formula and style call on this wrapper goes through
        /// it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CellEditor Record;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Worksheet OwnerSheet;

        /// <summary>
        /// Wraps an existing record and its sheet; both are kept as given and are never
        /// null-checked here.
        /// </summary>
        internal GridCell(Worksheet ws, CellEditor c)
        {
            Record = c;
            OwnerSheet = ws;
        }

        /// <summary>
        /// One shared context, used by every cell when detecting a format from input text.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static Condition DefaultFormatContext = new Condition();

        /// <summary>
        /// Read once from the current culture when the type is first used, so a later culture
        /// change does not alter this pattern. It joins the short date pattern, a pooled separator
        /// and the long time pattern.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static string DateTimeStandardFormat = string.Concat(DateTimeFormatInfo.CurrentInfo.ShortDatePattern, StringPool.Lookup(-187746057), DateTimeFormatInfo.CurrentInfo.LongTimePattern);

        /// <summary>
        /// Used on its own for date values whose time part is exactly midnight.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static string DateStandardFormat = DateTimeFormatInfo.CurrentInfo.ShortDatePattern;

        /// <summary>
        /// The string representing Cell Instance
        /// </summary>
        /// <returns>String</returns>
        public override string ToString()
        {
            return Record.ToString();
        }

        /// <summary>
        /// Gets the cell name.
        /// </summary>
        public string Name
        {
            get { return Record.GetRelativeAddress(); }
        }

        /// <summary>
        /// Gets or sets the cell object value
        /// </summary>
        public object Value
        {
            get { return Record.GetValueObject(); }
            set { Record.SetValue(value); }
        }

        /// <summary>
        /// Copies the cell data.
        /// </summary>
        /// <param name="source"></param>
        public void Copy(GridCell source)
        {
            Record.CopyFrom(source.Record);
        }

        /// <summary>
        /// 	Gets the type of cell value
        /// </summary>
        public int Type
        {
            get { return (int)Record.GetValueType(); }
        }

        /// <summary>
        /// This method puts the DateTime value.
        /// </summary>
        /// <param name="param_date">
        /// A DateTime object value.
        /// </param>
        public void PutValue(System.DateTime param_date)
        {
            Record.SetDate(param_date);
        }

        /// <summary>
        /// This method puts the string value to the cell.
        /// </summary>
        /// <param name="param_string">
        /// A string object value.
        /// </param>
        public void PutValue(string param_string)
        {
            Record.SetText(param_string);
        }

        /// <summary>
        /// This method puts the generic object value to the current cell.
        /// </summary>
        /// <param name="param_object">
        /// An object objected value.
        /// </param>
        public void PutValue(object param_object)
        {
            Record.SetValue(param_object);
        }

        /// <summary>
        /// this method puts the int value to the current cell.
        /// </summary>
        /// <param name="param_int">
        /// An int type value.
        /// </param>
        public void PutValue(int param_int)
        {
            Record.SetInteger(param_int);
        }

        /// <summary>
        /// This method puts the string value to the current cell.
        /// </summary>
        /// <param name="stringValue">
        /// A string object value.
        /// </param>
        /// <param name="isConverted">
        /// A Boolean object value. 
        /// isConverted determine whether the string value will be converted to a possible number, date etc.
        /// </param>
        /// <param name="setStyle">
        /// A Boolean object value.
        /// setStyle determine whether to set the default string style to the cell.
        /// </param>
        public void PutValue(string stringValue, bool isConverted, bool setStyle)
        {
            Record.SetParsedText(stringValue, isConverted, setStyle);
        }

        /// <summary>
        /// This method puts the converted string value to the current cell.
        /// </summary>
        /// <param name="stringValue">
        /// An object string value.
        /// </param>
        /// <param name="isConverted">
        /// A Boolean object value. if isConverted is set to true, the input string value will be converted to
        /// possible number, date etc. otherwise the string value will be set to text type cell
        /// </param>
        public void PutValue(string stringValue, bool isConverted)
        {
            Record.SetTextWithParsing(stringValue, isConverted);
        }

        /// <summary>
        /// This method puts the boolean value to the current cell.
        /// </summary>
        /// <param name="param_boolean">
        /// A boolean type value.
        /// </param>
        public void PutValue(bool param_boolean)
        {
            Record.SetBoolean(param_boolean);
        }

        /// <summary>
        /// This method puts the double value to the current cell.
        /// </summary>
        /// <param name="param_double">
        /// A double type value.
        /// </param>
        public void PutValue(double param_double)
        {
            Record.SetNumber(param_double);
        }

        /// <summary>
        /// This method determine current cell is absolute formula or not.
        /// </summary>
        /// <returns>
        /// Boolean object value.
        /// </returns>
        public bool IsFormula()
        {
            return Record.IsFormulaCurrent();
        }

        /// <summary>
        /// Gets or sets the cell formula
        /// </summary>
        public string Formula
        {
            get { return Record.GetFormulaText(); }
            set { Record.SetFormulaText(value); }
        }

        /// <summary>
        /// this method gets the current cell's parent worksheet.
        /// </summary>
        /// <returns>
        /// Worksheet object value.
        /// </returns>
        public Worksheet GetWorksheet()
        {
            return OwnerSheet;
        }

        /// <summary>
        /// This method sets the formula and non-calculated value
        /// Setting up cached non-calculated value improves performance
        /// </summary>
        /// <param name="formula"> Formula as string</param>
        /// <param name="value">Non-calculated value</param>
        public void SetFormula(string formula, object value)
        {
            Record.SetFormulaAndValue(formula, value);
        }

        /// <summary>
        /// Gets the string value of cell
        /// </summary>
        public string StringValue
        {
            get { return Record.GetDisplayText(); }
        }

        /// <summary>
        /// Gets or sets the cell style.
        /// </summary>
        public Style Style
        {
            get { return Style.FromTarget(Record, OwnerSheet); }
            set { this.Style.ApplyStyleTo(Record, value); }
        }

        /// <summary>
        /// Sets cell style with the specified style object.
        /// </summary>
        /// <param name="style">A Style object</param>
        public void CopyStyle(Style style)
        {
            // Reads the style, edits it and assigns it back, so the change reaches the cell
            // through the Style setter.
            Style s = Style;
            s.CopyFrom(style);
            Style = s;
        }

        /// <summary>
        /// Sets the formatted type of cell to CUSTOM with format string.
        /// </summary>
        /// <param name="custom">Format string</param> 
        public void SetCustom(string custom)
        {
            Style s = Style;
            // Number type 0 goes with a custom pattern; the pattern set next then decides the
            // display.
            s.NumberType = 0;
            s.Custom = custom;
            Style = s;
        }

        /// <summary>
        /// This methods intelligently detects the possible number, date
        /// and other formats for its string input value. Same methods exists
        /// in GridWorksheet class too that accepts row and column indices.
        /// </summary>
        /// <param name="stringValue">Input string</param>
        public void PutValueAndSetFormatByValue(string stringValue)
        {
            // Null, empty or whitespace-only input does nothing.
            if ((stringValue == null) || (stringValue.Trim().Length <= 0))
                return;
            // The value is stored with conversion, then the detected custom format is set. If no
            // pattern matches, the style is not touched.
            PutValue(stringValue, true);
            FormatMatch strfmt = FormatHelper.FindSubstitutionTable(stringValue, DefaultFormatContext);
            if (strfmt != null)
            {
                SetCustom(strfmt.GetFormatPattern());
            }
        }

        /// <summary>
        /// Sets the cell style's number type.
        /// </summary>
        /// <param name="numbertype">Number type</param>
        public void SetNumberType(int numbertype)
        {
            Style s = Style;
            // The custom pattern is cleared before the number type is set, the reverse of
            // SetCustom.
            s.Custom = null;
            s.NumberType = numbertype;
            this.Style = s;
        }

        // helper function
        internal static string FormatRecord(CellEditor c)
        {
            if (c.GetValueType() == CellKind3.IS_DATE_TIME)
            {
                System.DateTime date = c.GetDate();
                string dateTimeStr = null;
                if (date.Hour >= 0 || date.Minute >= 0 || date.Second >= 0)
                {
                    if (date.Hour == 0 && date.Minute == 0 && date.Second == 0)
                    {
                        dateTimeStr = date.ToString(DateStandardFormat);
                    }
                    else
                    {
                        dateTimeStr = date.ToString(DateTimeStandardFormat);
                    }
                }

                return dateTimeStr;
            }
            else if (c.GetValueType() == CellKind3.IS_NUMERIC)
            {
                return ((double)c.GetDouble()).ToString();
            }
            else
            {
                return c.GetDisplayText();
            }
        }

        // helper function
        internal static string TrimTrailingZeros(string str)
        {
            int len = str.Length;
            int firstNonZero = len;

            int i = len - 1;
            // Walks back from the end; the first non-zero character stops the walk and fixes the
            // cut point.
            for (; i > 0; i--)
            {
                if (str[i] == '0')
                {
                    firstNonZero = i;
                }
                else
                {
                    return str.Substring(0, firstNonZero);
                }
            }

            return str.Substring(0, firstNonZero);
        }

        internal string FormatValue()
        {
            return GridCell.FormatRecord(this.Record);
        }

        /// <summary>
        /// Gets cell DateTime type value
        /// </summary>
        public System.DateTime DateValue
        {
            get { return Record.GetDate(); }
        }

        /// <summary>
        /// Returns the cell's Worksheet.
        /// </summary>
        public Worksheet Worksheet
        {
            get { return OwnerSheet; }
        }

        /// <summary>
        /// Gets cell's Row index
        /// </summary>
        public int Row
        {
            get { return Record.GetRow(); }
        }

        /// <summary>
        /// Gets cell's Column index
        /// </summary>
        public int Column
        {
            get { return Record.GetColumn(); }
        }

        /// <summary>
        /// Returns true if error value is stored in the cell.
        /// </summary>
        /// <returns></returns>
        public bool IsErrorValue()
        {
            return Record.IsError();
        }

        /// <summary>
        /// Gets cell value as string
        /// </summary>
        public string DisplayStringValue
        {
            get { return Record.GetEvaluatedText(); }
        }

        /// <summary>
        /// Gets cell value as int
        /// </summary>
        public int IntValue
        {
            get { return Record.GetInt(); }
        }

        /// <summary>
        /// Gets cell value as double
        /// </summary>
        public double DoubleValue
        {
            get { return Record.GetDouble(); }
        }

        /// <summary>
        /// Gets cell value as float
        /// </summary>
        public float FloatValue
        {
            get { return Record.GetFloat(); }
        }

        /// <summary>
        /// Gets cell value as boolean
        /// </summary>
        public bool BoolValue
        {
            get { return Record.GetBool(); }
        }

        /// <summary>
        /// Determines whether cell contains external link's formula.
        /// Returns true if the cell is external link type otherwise, false.
        /// </summary>
        /// <returns>Returns true if the cell is external link type otherwise, false.</returns>
        public bool ContainsExternalLink()
        {
            return this.Record.IsFormulaEvaluable();
        }

        public int GetWidthOfValue()
        {
            return this.Record.GetWidth();
        }

        /// <summary>
        /// Determines whether style set to cell.
        /// </summary>
        /// <returns></returns>
        public bool IsStyleSet
        {
            get { return Record.HasCustomFormat(); }
        }

        /// <summary>
        /// Gets or sets cell value as html string
        /// </summary>
        public string HtmlString
        {
            get { return Record.GetPlainText(); }
            set { Record.SetHtmlText(value); }
        }

        /// <summary>
        /// Two wrappers are equal when their records name the same cell. The exact runtime type
        /// must match, so a subclass instance never equals a base instance.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (obj == null)
                return false;

            if (GetType() != obj.GetType())
                return false;

            return Record.IsSameCell(((GridCell)obj).Record);
        }

        /// <summary>
        /// Hashes the record so that equal wrappers over the same record hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return Record.GetHashCode();
        }


        /// <summary>
        /// Single-cell area: start and end row are both this cell's row, and start and end column
        /// are both its column.
        /// </summary>
        public GridCellArea GetCellArea()
        {
            GridCellArea cellArea = new GridCellArea(new CellRange6());
            cellArea.StartRow = this.Row;
            cellArea.EndRow = this.Row;
            cellArea.StartColumn = this.Column;
            cellArea.EndColumn = this.Column;
            return cellArea;
        }

        /// <summary>
        /// Both sides are cast to object so these checks do not call this operator again. Two nulls
        /// are equal, and null never equals a non-null cell.
        /// </summary>
        public static bool operator == (GridCell a, GridCell b)
        {
            if ((object)a == (object)b)
                return true;

            if ((((object)(a))) == null || ((((object)(b))) == null))
                return false;

            return a.Equals(b);
        }

        public static bool operator != (GridCell a, GridCell b)
        {
            return !(a == b);
        }

        internal GridFont GetGridFont()
        {
            // Built from a copy of the record's style font, so changing the result does not alter
            // the cell until it is applied.
            GridFont fe = new GridFont(Record.GetStyleCopy().GetFont());
            return fe;
        }

        internal void ApplyStyle(Style style)
        {
            ApplyStyle(style, false);
        }


        /// <summary>
        /// With keepMergeInfo set and undo enabled, the current style and font are snapshotted
        /// before the new style is applied, so the undo action can restore them. The grid is
        /// repainted even when nothing is recorded.
        /// </summary>
        internal void ApplyStyle(Style style, bool keepMergeInfo)
        {
            GridDesktop gridDesktop = OwnerSheet.GridDesktop;
            Style redostyle = null;
            GridFont redofe = null;
            if (keepMergeInfo)
            {
                if (gridDesktop != null && gridDesktop.EnableUndo)
                {
                    // This snapshot must be taken before line 535 overwrites the style; otherwise
                    // undo would restore the new style.
                    redostyle = this.Style.DuplicateStyle();
                    redofe = redostyle.GetFont();
                }
            }

            this.Style = style;
            ArrayList conflictList;
            // The font is read after the new style is applied, so the undo action records the font
            // that is now in effect.
            GridFont fe = GetGridFont();
            if (keepMergeInfo && gridDesktop != null && gridDesktop.EnableUndo)
            {
                // The undo range covers only this single cell.
                CellRange range = new CellRange(Row, Column, Row, Column);
                range.SetWorksheet(OwnerSheet);
                CellFormatApplier minfo = new CellFormatApplier(this, redostyle, redofe);
                conflictList = new ArrayList();
                conflictList.Add(minfo);

                RangeStyleCommand ua = RangeStyleCommand.Create(range, style, fe, conflictList);
                gridDesktop.UndoManager.addAction(ua);
            }

            if (gridDesktop != null)
            {
                gridDesktop.Invalidate();
            }
        }

        internal void ApplyFont(GridFont fe)
        {
            ApplyFont(fe, false);
        }

        /// <summary>
        /// Same pattern as ApplyStyle: snapshot for undo first, then replace only the font in the
        /// cell's style, then record the action and repaint.
        /// </summary>
        internal void ApplyFont(GridFont fe, bool keepMergeInfo)
        {
            GridDesktop gridDesktop = OwnerSheet.GridDesktop;
            Style redostyle = null;
            GridFont redofe = null;
            if (keepMergeInfo)
            {
                if (gridDesktop != null && gridDesktop.EnableUndo)
                {
                    redostyle = this.Style.DuplicateStyle();
                    redofe = redostyle.GetFont();
                }
            }

            // Only the font changes; the rest of the current style is written back unchanged.
            Style style = this.Style;
            style.SetFont(fe);
            this.Style = style;

            if (keepMergeInfo && gridDesktop.EnableUndo)
            {
                CellRange range = new CellRange(Row, Column, Row, Column);
                range.SetWorksheet(OwnerSheet);
                CellFormatApplier minfo = new CellFormatApplier(this, redostyle, redofe);
                ArrayList conflictList = new ArrayList();
                conflictList.Add(minfo);

                RangeStyleCommand ua = RangeStyleCommand.Create(range, style, fe, conflictList);
                gridDesktop.UndoManager.addAction(ua);
            }

            if (gridDesktop != null)
            {
                gridDesktop.Invalidate();
            }
        }

        /// <summary>
        /// Sets cell value with GridDesktop.IsRedoEnabled value
        /// </summary>
        /// <param name="itemValue">represented cell value</param>
        public void SetCellValue(object itemValue)
        {
            // The undo manager's redo flag is passed as isConverted, which is what decides whether
            // an undo action is recorded in ApplyValue.
            SetValue(itemValue, OwnerSheet.GridDesktop.UndoManager.IsRedoEnabled, false);
        }

        internal void SetValue(object itemInput)
        {
            SetValue(itemInput, false, false);
        }

        internal void SetValue(string value, bool isConverted)
        {
            SetValue(value, isConverted, false);
        }

        internal void SetValue(string value, bool isConverted, bool setStyle)
        {
            bool isCustomDefined = (Style.Custom != StringPool.Lookup(-187819433));
            ApplyValue((object)value, isConverted, isCustomDefined, setStyle);
        }

        internal void SetValue(object value, bool isConverted, bool setStyle)
        {
            ApplyValue(value, isConverted, setStyle, false);
        }

        /// <summary>
        /// Sets the value and raises the content-changed and value-changed events. Text starting
        /// with "=" and longer than one character is taken as a formula; a lone "=" is stored as
        /// parsed text.
        /// </summary>
        internal void ApplyValue(object value, bool isConverted, bool setStyle, bool throwExp)
        {

            object oldValue = null;
            bool isStr = value is string;
            string temp = (value is string) ? (string)value : null;
            // The old content is captured before any change so that the undo action and the
            // value-change event both see the prior state. For a formula cell, this is the formula
            // text rather than its result.
            if (IsFormula())
                oldValue = Formula;
            else
                oldValue = Value;
            object newobj;
            if (isStr)
            {
                if (temp.StartsWith("=") && temp.Length != 1)
                {
                    try
                    {
                        Record.SetFormulaText(temp);
                        newobj = temp;
                    }
                    catch (Exception ex)
                    {
                        if (!throwExp)
                        {
                            MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        else
                        {
                            throw ex;
                        }

                        // Puts the previous content back. The early return then skips undo
                        // recording and both change events.
                        if (IsFormula())
                            Record.SetFormulaText((string)oldValue);
                        else
                            Record.SetValue(oldValue);
                        return;
                    }
                }
                else
                {
                    Record.SetTextWithParsing(temp, setStyle);
                    newobj = Record.GetValueObject();
                }
            }
            else
            {
                Record.SetValue(value);
                newobj = Record.GetValueObject();
            }

            // An undo action is recorded only when isConverted is true and the grid has undo
            // enabled.
            if (isConverted && OwnerSheet.GridDesktop.EnableUndo)
            {
                CellValueChange ua = CellValueChange.Create(oldValue, newobj, this);
                OwnerSheet.GridDesktop.UndoManager.addAction(ua);
            }

            // Both change events fire after the new value is stored, so listeners read the updated
            // cell.
            OwnerSheet.GridDesktop.contentChangeListener.FireContentsChangedEvent();

            //fire the cell value change listener
            OwnerSheet.GridDesktop.FireValueChangeEvent(oldValue, this);
        }

        // helper function
        internal static string SetFromString(string str, CellEditor c, CellFormat7 format, bool setDateFormat, bool adjustCustom)
        {
            if (str.StartsWith("="))
            {
                c.SetFormulaText(str);
            }
            else if (format.GetNumberFormat() != 49)
            {
                // An empty string is stored as null, not as empty text.
                if (str != null && str == string.Empty) str = null;
                if (adjustCustom)
                {
                    // In this mode the cell becomes a boolean that is true only for "TRUE" in any
                    // letter case; anything else, null included, gives false.
                    c.SetBoolean(str != null && str.ToUpper().Equals("TRUE"));
                }
                else
                {
                    c.SetTextWithParsing(str, true);
                }
                if (setDateFormat)
                {
                    // Overrides the number format with the sheet's default date format before the
                    // format is applied.
                    format.SetNumberFormat((int)Worksheet.defaultDateFormat);
                }
                c.ApplyStyle(format);
            }
            else
            {
                c.SetText(str);
            }
            return str;
        }

        /// <summary>
        /// Returns the cell object's row and column index representation class object.
        /// </summary>
        public CellLocation Location
        {
            get { return new CellLocation(Row, Column); }
        }

        // Methods with name prefix Get and Set are used beacause
        // .NET interop does not support getters and setter properties.

        /// <summary>
        /// Gets the style style for the cell.
        /// </summary>
        /// <returns></returns>
        public Style GetStyle()
        {
            // Returns a clone, so edits to the result do not reach the cell until SetStyle is
            // called.
            return (Style)Style.Clone();
        }

        /// <summary>
        /// Sets the style for the cell.
        /// </summary>
        /// <param name="value">Input Style object</param>
        public void SetStyle(Style value)
        {
            Style = value;
        }

        /// <summary>
        /// Sets the font for the cell
        /// </summary>
        /// <param name="font">Font object</param>
        public void SetFont(System.Drawing.Font font)
        {
            GridFont fe = GetGridFont();
            fe.font = font;
            // The undo manager's redo flag decides whether this font change is recorded for undo.
            ApplyFont(fe, OwnerSheet.GridDesktop.UndoManager.IsRedoEnabled);
        }

        /// <summary>
        /// Gets the font for the cell.
        /// </summary>
        /// <returns></returns>
        public System.Drawing.Font GetFont()
        {
            // Returns a clone, so disposing or changing it leaves the cell's font alone.
            return (Font)GetGridFont().font.Clone();
        }

        /// <summary>
        /// Sets the cell's font color
        /// </summary>
        /// <param name="color">The cell's font color</param>
        public void SetFontColor(System.Drawing.Color color)
        {
            GridFont fe = GetGridFont();
            fe.color = color;
            ApplyFont(fe, OwnerSheet.GridDesktop.UndoManager.IsRedoEnabled);
        }

        /// <summary>
        /// Returns the cell's font color.
        /// </summary>
        /// <returns>Returns the cell's font color</returns>
        public System.Drawing.Color GetFontColor()
        {
            return GetGridFont().color;
        }

        /// <summary>
        /// Gets or sets the cell's protecting status.
        /// 
        /// If true, the cell is protected otherwise, false.
        /// </summary>
        public bool Protected
        {
            // Protection is stored per position on the sheet, not in the cell record.
            get { return OwnerSheet.GetIsReadonly(Row, Column); }
            set { OwnerSheet.SetIsReadonly(Row, Column, value); }
        }


        /// <summary>
        /// Gets the validation object of the cell.
        /// </summary>
        /// <returns>GridValidation object</returns>
        public GridValidation GetValidation()
        {
            DataValidation validation = Record.GetSpillAnchor();
            if (validation != null)
            {
                return new GridValidation(validation);
            }
            // Returns null when the cell has no validation.
            return null;
        }

        // helper function
        internal bool HasValidation()
        {
            return Record.RecalculateSpill();
        }

        // helper function
        internal string[] GetRichTextRuns()
        {
            MarkedText fcomposite;
            string[] result = null;

            fcomposite = Record.GetMarkedText();

            int resultsCount = fcomposite.MarkCount();

            if (resultsCount > 0)
            {
                result = new string[5];
                int i, m;
                for (i = 0; i < resultsCount; i++)
                {
                    if (fcomposite.IsMarked(i))
                    {
                        m = fcomposite.GetMarkOffset(i);
                        result[0] = new string(fcomposite.GetChars(), 0, m);
                        result[1] = new string(fcomposite.GetChars(), m, fcomposite.GetChars().Length - m);
                        result[2] = fcomposite.GetCharAt(i).ToString();
                    }
                    else
                    {
                        if (fcomposite.GetMarkOffset(i) == 0)
                            result[3] = fcomposite.GetCharAt(i).ToString();
                        else
                            result[4] = fcomposite.GetCharAt(i).ToString();
                    }
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Cell area. Identifies the rectangle boundaries.
    /// </summary>
    [Serializable]
    public class GridCellArea
    {
        /// <summary>
        /// Defines Start Row of the area.
        /// </summary>
        public int StartRow;

        /// <summary>
        /// Defines End Row of the area.
        /// </summary>
        public int EndRow;

        /// <summary>
        /// Defines Satrt Column of the area.
        /// </summary>
        public int StartColumn;

        /// <summary>
        /// Defines End Column of the area.
        /// </summary>
        public int EndColumn;

        /// <summary>
        /// Copies the four bounds; no ordering between start and end is checked.
        /// </summary>
        internal GridCellArea(CellRange6 area)
        {
            StartRow = area.StartRow;
            StartColumn = area.StartColumn;
            EndRow = area.EndRow;
            EndColumn = area.EndColumn;
        }

        /// <summary>
        /// Equal only to another GridCellArea with all four bounds the same; null or any other type
        /// gives false.
        /// </summary>
        public override bool Equals(Object obj)
        {
            GridCellArea cellArea = obj as GridCellArea;
            if (cellArea != null)
            {
                return cellArea.StartRow == this.StartRow
                                    && cellArea.StartColumn == this.StartColumn
                                    && cellArea.EndRow == this.EndRow
                                    && cellArea.EndColumn == this.EndColumn;
            }
            return false;
        }

        /// <summary>
        /// Equal areas give equal hashes. For example, rows 1 to 3 and columns 2 to 4 give 1*65536
        /// + 2*256 + (3+4) = 66055. End row and end column are only added, so swapping them gives
        /// the same hash. Large start rows wrap around silently under the default unchecked
        /// arithmetic.
        /// </summary>
        public override int GetHashCode()
        {
            return (this.StartRow * 256 * 256) + (this.StartColumn * 256) + (this.EndRow + this.EndColumn);
        }

        internal CellRange6 ToRangeData()
        {
            CellRange6 ca = new CellRange6();
            ca.StartRow = this.StartRow;
            ca.StartColumn = this.StartColumn;
            ca.EndRow = this.EndRow;
            ca.EndColumn = this.EndColumn;
            return ca;
        }

        /// <summary>
        /// Bounds are inclusive on all four sides, so a single-cell area contains its own cell.
        /// </summary>
        internal bool Contains(int row, int col)
        {
            return row >= this.StartRow && row <= this.EndRow
                && col >= this.StartColumn && col <= this.EndColumn;
        }
    }
}
