/*
 * Wraps one cell data-validation rule for the grid and translates between the grid's enums and the
 * underlying DataValidation record. Objects built by the internal constructor pass reads and
 * writes through to that record, while ones built by the public constructor are standalone:
 * IsRequired, Operator and ValidationType stay in local fields. The value list is held locally
 * and, when set, is also written into Formula1 as a comma-joined string. Before a list-type cell
 * gets its combo box, BuildValueList refills that list from the rule's values or from a quoted
 * sheet range, and ParseRange records that range as the target range.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Specialized;

namespace Aspose.Cells.GridDesktop.Data {
	public class GridValidation {
		/// <summary>
		/// Underlying rule record; only the internal constructor assigns it, so standalone
		/// instances reach it as null.
		/// </summary>
		internal DataValidation dataValidation;
		internal GridValidationType validationType;
		internal bool IsRequiredChange;
		/// <summary>
		/// When set, the Formula1 getter rebuilds Formula1 from the local value list before reading
		/// it; the getter does not clear the flag.
		/// </summary>
		private bool valueListPending;
		private bool isRequired;
		/// <summary>
		/// True only for instances made by the public constructor; it selects the local-field path
		/// in IsRequired, Operator, ValidationType and the operator helpers.
		/// </summary>
		private bool isStandalone;
		/// <summary>
		/// Range last resolved by ParseRange, kept as a side effect of building a range-based value
		/// list.
		/// </summary>
		private CellRange targetRange;
		private string regEx;
		private string clientValidationFunction;
		private ICustomValidation customValidation;
		private string customMsgForStopEdit;
		private string customMsgForStopOper;
		private string customMsgTitle;
		private StringCollection valueList = new StringCollection ();
		/// <summary>
		/// Standalone operator value; it starts as NULL until Operator or SetOperatorLocal sets it.
		/// </summary>
		private ArgumentKind operatorLocal = ArgumentKind.NULL;

		///  <summary>
		///  Constructor
		/// </summary>
		internal GridValidation (DataValidation validation) {
			// Wrapped instances are not standalone, because isStandalone keeps its default of
			// false.
			this.dataValidation = validation;
			//
			// Set the type
			//
			int type = ( int ) validation.GetValidationAction();
			// The action enum is converted by its integer value, so both enums must share
			// numbering for the first eight values.
			this.validationType = ( GridValidationType ) type;
		}

		public GridValidation (){
			// default values to the attributes
			this.isStandalone = true;
		}

		internal bool GetValueListPending () {
			return this.valueListPending;
		}

		internal void SetValueListPending (bool pending) {
			this.valueListPending = pending;
		}

		/// <summary>
		/// Property for Validation Type
		/// </summary>
		public GridValidationType ValidationType {
			get {
				return this.validationType;
			}
			// The local field is always updated; the record is changed only for wrapped instances.
			set {
				this.validationType = value;
				// if not custom validation
				// change the Unity validation
				if(!this.isStandalone){
					int type = (int) value;
					// Integer values 0 to 7 are passed to the record unchanged. Any higher
					// grid-only type is stored in the record as AnyValue, for example a value of 9
					// becomes AnyValue while the local field keeps 9.
					if(type < 8){
						this.dataValidation.SetValidationAction((ValidationAction) type);
					}
					else{
						this.dataValidation.SetValidationAction((ValidationAction) GridValidationType.AnyValue);
					}
				}
			}
		}

		/// <summary>
		/// Property to get or set whether the validation is mandatory
		/// </summary>
		public bool IsRequired {
			get {
				if(this.isStandalone){
					return this.isRequired;
				}
				// The record stores the inverse flag, so a rule that ignores blanks reports
				// IsRequired as false.
				return ! this.dataValidation.GetIgnoreBlank();
			}
			set {
				if(this.isStandalone){
					this.isRequired = value;
				}
				else{
					// Setting IsRequired to true calls SetIgnoreBlank(false).
					this.dataValidation.SetIgnoreBlank(! value);
				}
			}
		}

		/// <summary>
		/// This property gets and sets the collection of items in ValueList
		/// </summary>
		public StringCollection ValueList {
			get {
				return this.valueList;
			}
			set {
				// Joins items with commas and no trailing comma, for example {"a","b","c"} gives
				// "a,b,c" and an empty collection gives an empty string.
				StringBuilder Formula1 = new StringBuilder ();
				int size = value.Count;
				for (int n = 0; n < size; n++) {
					Formula1.Append (value [n]);
					if (n != (size - 1)) {
						Formula1.Append (',');
					}
				}
				// Formula1 is written first, and the collection reference itself is kept rather
				// than a copy.
				this.Formula1 = Formula1.ToString ();
				this.valueList = value;
			}
		}

		/// <summary>
		/// This method add one cell to the valid range.
		/// </summary>
		/// <param name="row">The row index of the valid cell.</param>
		/// <param name="column">The column index of the valid cell.</param>
		public void AddACell (int row, int column) {
			// A single cell is stored as a one-cell rectangle whose start and end are the same.
			CellRange6 rect = new CellRange6 ();
			rect.StartRow = row; 
			rect.StartColumn = column; 
			rect.EndRow = row;
			rect.EndColumn = column;

			this.dataValidation.AddArea(rect);
		}

		/// <summary>
		/// This method add one cell to the valid range.
		/// </summary>
		/// <param name="cellname">The name of the valid cell.</param>
		public void AddACell (string cellname) {
			int row = 0;
			int column = 0;
			// The cell name is turned into zero-based indices; row and column start at 0 only to
			// satisfy the out parameters.
			DateConverter3.CellNameToIndex(cellname, out row, out column);

			CellRange6 rect = new CellRange6 ();
			rect.StartRow = row;
			rect.StartColumn = column;
			rect.EndRow = row;
			rect.EndColumn = column;
			this.dataValidation.AddArea(rect);

		}

		/// <summary>
		/// This method add a rectangle area to the valid range.
		/// </summary>
		/// <param name="cellArea">The rectangle area to add.</param>
		public void AddArea (GridCellArea cellArea) {
			this.dataValidation.AddArea (cellArea.ToRangeData());
		}
				
		/// <summary>
		/// This method remove a rectangle area from the valid range.
		/// </summary>
		/// <param name="cellArea">The rectangle area to remove.</param>
		public void RemoveArea (GridCellArea cellArea) {
			this.dataValidation.RemoveArea (cellArea.ToRangeData());
		}
		
		/// <summary>
		/// This method remove a cell from the vlid range.
		/// </summary>
		/// <param name="row">The row of the cell to remove.</param>
		/// <param name="column">The column of the cell to remove.</param>
		public void RemoveACell (int row, int column) {
			this.dataValidation.RemoveCell (row, column);
		}

		/// <summary>
		/// This property gets all cell area.
		/// </summary>
		public ArrayList AreaList {
			get {
				// Each call builds a new list of fresh GridCellArea wrappers, so editing the
				// returned list does not change the rule's areas.
				ArrayList outList = new ArrayList ();
				int count = this.dataValidation.Areas.GetCount();
				for (int n = 0; n < count; n++) {
					outList.Add (new GridCellArea (this.dataValidation.Areas [n]));
				}
				return outList;
			}
		}

		/// <summary>
		/// This method set the range of the valitate value .
		/// </summary>
		internal void SetTargetRange(CellRange a) {
			this.targetRange = a;
		}

		/// <summary>
		/// This method gets the range of the valitate value .
		/// </summary>
		internal CellRange GetTargetRange() {
			return this.targetRange;
		}

		public string Formula1{
			get{
				if (this.GetValueListPending()){
					// Re-running the ValueList setter with the current list rewrites Formula1 from
					// any pending edits to that list.
					this.ValueList = this.valueList;	
				}
				return this.dataValidation.GetFormula1();
			}
			set{
				this.dataValidation.SetFormula1(value);
			}
		}
		internal string ResolveFormula1(Worksheet a){
			return this.EvaluateFormula (a, this.dataValidation.GetFormula1());
		}

		internal string ResolveFormula2(Worksheet a){
			return this.EvaluateFormula (a, this.dataValidation.GetFormula2());
		}

		internal StringCollection BuildValueList(Worksheet a,object[] values,string str){
			// The list is reused and cleared rather than replaced, so callers holding ValueList
			// see the new contents.
			if(this.valueList == null){
				this.valueList = new StringCollection();
			}
			else{
				this.valueList.Clear();
			}
			string strVal;
			// A formula without a leading quote is treated as an inline list, and each supplied
			// value is added through ToString.
			if(!str.StartsWith ("\"")){
				for(int i = 0;i < values.Length;i++){
					this.valueList.Add (values [i].ToString());
				}
			}
			else{
				string strRange = null;
				if (str.StartsWith ("\"")) {
					// Drops the leading quote and any other quotes, so "\"A1:C1" becomes "A1:C1".
					strRange = str.Substring (1, str.Length - 1).Replace ("\"","");
				} else {
					strRange = str.Replace ("\"", "");
				}
				string[] rangeArray = strRange.Split (new char [] { ':' });
				// Only a two-part start:end range is accepted; anything else returns null and
				// leaves the list cleared.
				if (rangeArray.Length != 2) {
					return null;
				}
				CellRange range = this.ParseRange(a, rangeArray);
				// A single-row range is read across its columns. Otherwise only the start column
				// is read down its rows, so "A1:B3" yields A1, A2 and A3.
				bool isRow = range.StartRow == range.EndRow;
				int row = range.StartRow;
				int column = range.StartColumn;
				int maxRow = range.EndRow;
				int maxCol = range.EndColumn;
				strVal = null;
				if (isRow) {
					for (; column <= maxCol; column++) {
						GridCell cel = a.Cells [row, column];
						strVal = cel.FormatValue ();
						// Falls back to the raw display string when the cell has no formatted
						// value.
						if (strVal == null) {
							strVal = cel.DisplayStringValue;
						}
						this.valueList.Add (strVal);
					}
				} else {
					for (; row <= maxRow; row++) {
						GridCell cel = a.Cells [row, column];
						strVal = cel.FormatValue ();
						if (strVal == null) {
							strVal = cel.DisplayStringValue;
						}
						this.valueList.Add (strVal);
					}
				}
			}
			return this.valueList;
		}

		private CellRange ParseRange(Worksheet a,string[] ranges){
			CellRange cr = null;
			// Only the first part may carry a sheet prefix; "'Sheet 1'!A1" gives sheet "Sheet 1"
			// and start cell "A1", and the second part is used as written.
			if (ranges [0].IndexOf ('!') >= 0) {
					string[] rangeVals = ranges [0].Split (new char [] { '!' });
					string name = rangeVals [0];
					// Surrounding single quotes are stripped only when the name both starts and
					// ends with one.
					if (name.StartsWith ("\'")) {
						if (name.EndsWith ("\'")) {
							name = name.Substring (1, name.Length - 2);
						}
					}
					cr = a.Workbook.Worksheets [name].CreateRange (rangeVals [1], ranges [1]);
			} else {
				cr = a.CreateRange (ranges [0], ranges [1]);
			}
			this.SetTargetRange(cr);
			return cr;
		}
		
		internal static string NormalizeFormulaText(string str){
			// Replaces double quotes and the escaped angle-bracket entities with the GVConst
			// substitutes, in that order.
			return str.Replace ("\"", GVConst.strQuotationMark).Replace (@"&lt;", GVConst.strLtChar).Replace (@"&gt;", GVConst.strGtChar);
		}
		
		internal static string NormalizeSheetName(string str){
			return str.Replace ("\'", GVConst.strCacheQ);
		}

		internal string EvaluateFormula(Worksheet a,string value){
			// Only quote-prefixed formulas are calculated; any other text is returned unchanged.
			if(value.StartsWith ("\"")){
				string retVal = null;
				// The formula is calculated before the type is checked, even for types that then
				// return the raw text.
				object obj = a.CalculateFormula (value);
				switch (this.ValidationType) {
				case GridValidationType.AnyValue:
				case GridValidationType.Custom:
				case GridValidationType.List:
				case GridValidationType.DropDownList:
				case GridValidationType.FreeList:
				case GridValidationType.CustomExpression:
				case GridValidationType.Boolean:
				case GridValidationType.DateTime:
				case GridValidationType.CustomFunction:
				case GridValidationType.CheckBox:
					retVal = value;
					break;
				case GridValidationType.WholeNumber:
				case GridValidationType.Decimal:
				case GridValidationType.TextLength:
					// Numeric and length rules return the calculated value's text form.
					retVal = obj.ToString();
					break;
				case GridValidationType.Time:
					// Time and date rules cast the result to DateTime and format it with the
					// GVConst format strings; any type not listed returns null.
					retVal = ((DateTime)obj).ToString (GVConst.TimeFormatString);
					break;
				case GridValidationType.Date:
					retVal = ((DateTime)obj).ToString (GVConst.DateFormatString);
					break;
				default:
					break;
				}
				return retVal;
			}
			return value;
		}

		public string Formula2 {
			get {
				return this.dataValidation.GetFormula2 ();
			}
			set {
				this.dataValidation.SetFormula2 (value);
			}
		}

		public GridOperatorType Operator {
			get {
				if (this.isStandalone) {
					// Both operator enums are converted by underlying value, and a fresh
					// standalone instance reports the converted NULL value.
					return (GridOperatorType)this.operatorLocal;
				}
				return (GridOperatorType)this.dataValidation.GetOperator ();
			}
			set {
				if(this.isStandalone){
					this.operatorLocal = ( ArgumentKind ) value;
				}
				else{
					this.dataValidation.SetOperator ((ArgumentKind) value);
				}
			}
		}

		internal ArgumentKind GetOperatorLocal(){
			if(this.isStandalone){
				return this.operatorLocal;
			}
			return this.dataValidation.GetOperator();
		}

		internal void SetOperatorLocal(ArgumentKind n){
			if (this.isStandalone) {
				this.operatorLocal = n;
			} else {
				this.dataValidation.SetOperator (n);
			}
		}

		public bool ShowInput {
			get {
				return this.dataValidation.GetShowInput ();
			}
			set {
				this.dataValidation.SetShowInput (value);
			}
		}

		public string InputMessage {
			get {
				return this.dataValidation.GetInputMessage ();
			}
			set {
				this.dataValidation.SetInputMessage (value);
			}
		}

		public string InputTitle {
			get {
				return this.dataValidation.GetInputTitle ();
			}
			set {
				this.dataValidation.SetInputTitle (value);
			}
		}

		public bool ShowError {
			get {
				return this.dataValidation.GetShowError ();
			}
			set {
				this.dataValidation.SetShowError (value);
			}
		}

		public string ErrorMessage {
			get {
				return this.dataValidation.GetErrorMessage ();
			}
			set {
				this.dataValidation.SetErrorMessage (value);
			}
		}

		public string ErrorTitle {
			get {
				return this.dataValidation.GetErrorTitle ();
			}
			set {
				this.dataValidation.SetErrorTitle (value);
			}
		}

		/// <summary>
		/// get build-in function for vlidation.
		/// </summary>
		/// <returns>build-in function string</returns>
		internal string GetOperatorName(){
			string retVal = string.Empty;
			// Reads the operator from the record directly, not the standalone field, and maps it
			// to a GVConst function name.
			switch (this.dataValidation.GetOperator()) {
			case ArgumentKind.AND:
				retVal = GVConst.ANDFunctionName;
				break;
			case ArgumentKind.OR:
				retVal = GVConst.ORFunctionName;
				break;
			case ArgumentKind.ISNUMBER:
				retVal = GVConst.ISNUMBERFunctionName;
				break;
			case ArgumentKind.NOT_ISNUMBER:
				retVal = GVConst.NONISNUMBERFunctionName;
				break;
			case ArgumentKind.EXACT:
				retVal = GVConst.EXACTFunctionName;
				break;
			case ArgumentKind.NOT_EXACT:
				retVal = GVConst.NONEXACTFunctionName;
				break;
			case ArgumentKind.NOT_CONTAIN:
				retVal = GVConst.NONCONTAINFunctionName;
				break;
			case ArgumentKind.CONTAIN:
				retVal = GVConst.CONTAINFunctionName;
				break;
			// NULL and every unmapped operator fall back to the OR function name.
			case ArgumentKind.NULL:
			default:
				retVal = GVConst.ORFunctionName;
				break;
			}
			return retVal;
		}

		public string RegEx {
			get {
				return this.regEx;
			}
			set {
				this.regEx = value;
			}
		}

		public string ClientValidationFunction {
			get {
				return this.clientValidationFunction;
			}
			set {
				this.clientValidationFunction = value;
			}
		}

		internal static GridValidation CreateForType(Worksheet sheet,System.Type t,bool IsRequired){
			// The result is standalone, so IsRequired, the AND operator and the type set below are
			// kept only in local fields.
			GridValidation retVal = new GridValidation();
			retVal.IsRequired = IsRequired;
			retVal.SetOperatorLocal(ArgumentKind.AND);
			switch (System.Type.GetTypeCode(t)) {
			case TypeCode.Boolean:
				retVal.ValidationType = GridValidationType.CheckBox;
				break;
			case TypeCode.Single:
			case TypeCode.Double:
			case TypeCode.Decimal:
				retVal.ValidationType = GridValidationType.Decimal;
				break;
			case TypeCode.SByte:
			case TypeCode.Byte:
			case TypeCode.Int16:
			case TypeCode.UInt16:
			case TypeCode.Int32:
			case TypeCode.UInt32:
			case TypeCode.Int64:
			case TypeCode.UInt64:
				retVal.ValidationType = GridValidationType.WholeNumber;
				break;
			case TypeCode.Char:
			case TypeCode.String:
				retVal.ValidationType = GridValidationType.AnyValue;
				break;
			case TypeCode.DateTime:
				retVal.ValidationType = GridValidationType.DateTime;
				break;
			// Types without a mapping, such as Object or DBNull, give null instead of a
			// validation.
			default:
				retVal = null;
				break;
			}
			return retVal;
		}

		/// <summary>
		/// Property for custom validate
		/// </summary>
		public ICustomValidation CustomValidation {
			get {
				return this.customValidation;
			}
			set {
				this.customValidation = value;
			}
		}

		/// <summary>
		/// Title of the message for the validate failure
		/// </summary>
		public string CustomMsgTitle {
			get {
				return this.customMsgTitle;
			}
			set {
				this.customMsgTitle = value;
			}
		}

		/// <summary>
		/// Message displayed for the validation failure when user tries to edit
		/// </summary>
		public string CustomMsgForStopEdit {
			get {
				return this.customMsgForStopEdit;
			}
			set {
				this.customMsgForStopEdit = value;
			}
		}

		/// <summary>
		/// Message displayed for the validation failure when user tries to operate grid
		/// </summary>
		public string CustomMsgForStopOper {
			get {
				return this.customMsgForStopOper;
			}
			set {
				this.customMsgForStopOper = value;
			}
		}

		internal void ApplyComboBox(Worksheet sheet,int row,int col){
			GridValidationType validationType = this.ValidationType;
			// Only list-type rules rebuild the value list from the record's values and Formula1
			// before the control is updated.
			if ((validationType == GridValidationType.List) || (validationType == GridValidationType.DropDownList) || (validationType == GridValidationType.FreeList)) {
				object[] vals = (object[])this.dataValidation.GetValueListValues ();
				this.BuildValueList (sheet, vals, this.Formula1);
			}
			CellControl item = sheet.Controls [row, col];
			// A new combo box is added only when the cell has no control and the list has items;
			// an empty list adds nothing.
			if (item == null) {
				// After a failed range parse the list is empty, so no combo box is created here,
				// while an existing combo box below is cleared.
				if ((this.valueList != null) && (this.valueList.Count > 0)) {
					sheet.Controls.AddComboBox (row, col, (ICollection)this.valueList);
				}
			} else if (item is ComboBox) {
				((ComboBox)item).Items.Clear ();
				((ComboBox)item).Items.AddRange ((ICollection)this.valueList);
			}
		}
	}
}
