/*
 * Wraps a worksheet data-validation record so grid code can read and change its type, formulas,
 * operator, messages and covered cell areas, with most properties passing straight through to
 * Record. A second, standalone form built without a record keeps the validation type, required
 * flag and operator in local fields instead, which is how CreateForType builds validations from a
 * .NET type. For list-style validations, ApplyToCell loads valueList, either from the record's
 * value array or from the cells named in Formula1 through CreateValueRange, and then fills or
 * creates the cell's combo box from it. The locked flag makes Formula1 rebuild itself from
 * valueList before it is read.
 */
using System;
using Aspose.Cells.GridDesktop;
using System.Collections;
using System.Collections.Specialized;
using Aspose.Cells;


namespace Aspose.Cells.GridDesktop.Data
{
	public class GridValidation
	{		
		// 内部的Entity对象。
		//
		internal CellValidation Record;

		// 内部的值。		
		//
		internal GridValidationType validationType;
		internal bool IsActive=false;
		

		/// <summary>
		/// When set through SetLocked, the Formula1 getter regenerates the formula text from
		/// valueList before returning it.
		/// </summary>
		bool locked=false;



		bool isRequired;
		
		/// <summary>
		/// True only for instances made by the public constructor; those have no Record, so
		/// ValidationType, IsRequired and Operator fall back to local fields.
		/// </summary>
		bool isStandalone=false;
		/// <summary>
		/// Last range resolved by CreateValueRange from a cell-reference formula.
		/// </summary>
		CellRange cellRange;
        /// <summary>
        /// Starts empty; cleared and refilled by LoadValueList, or replaced through the ValueList
        /// setter.
        /// </summary>
        StringCollection valueList = new StringCollection();
        
		string regEx;


		string clientValidationFunction;
		
		ICustomValidation customValidation;




		string customMsgForStopEdit;
		
		string customMsgForStopOper;

		string customMsgTitle;
		
		OperatorCode operatorCode = OperatorCode.None;
		
		internal GridValidation(CellValidation arg)
		{
			Record=arg;
			// The record's type code is cast through int, so GridValidationType values must line
			// up numerically with the record's codes.
			int c=(int)Record.GetValidationType();
			this.validationType=(GridValidationType)c;					
		}
		public GridValidation()
		{
			isStandalone=true;
		}


		internal bool GetLocked()
		{
			return locked;
		}
		
		internal void SetLocked(bool arg)
		{
			locked=arg;
		}
		/// <summary>
		/// 获得或者设置验证类型。
		/// </summary>
		public GridValidationType ValidationType
		{
			get
			{
				return validationType;
			}
			set
			{
				
				validationType=value;
				if(isStandalone)
				return;
				
				// Values 0 to 7 are written to the record as the matching code; 8 and above are
				// written as AnyValue, while validationType still returns the value given, so the
				// grid keeps the finer type.
				int l=(int)value;
				if(l<8)
					Record.SetValidationType((ValidationTypeCode)l);
				else
					Record.SetValidationType(ValidationTypeCode.AnyValue);					
			}
		}


		/// <summary>
		/// 获得或者设置是否必须的参数。
		/// </summary>
		public bool IsRequired
		{
			get
			{				
				if(isStandalone)
				return isRequired;
				// The record stores the opposite flag: required means blanks are not ignored.
				return !Record.GetIgnoreBlank();
			}
			set
			{
				if(isStandalone)
				{
					isRequired=value;
					return;
				}
				
				Record.SetIgnoreBlank(!value);
			}
		}


		/// <summary>
		/// 获得或者设置枚举值的列表。
		/// </summary>
		public System.Collections.Specialized.StringCollection ValueList
		{
			get
			{
                return valueList;
			}
			set
			{
				// Joins the items with commas into Formula1, e.g. {"Red","Green","Blue"} becomes
				// "Red,Green,Blue"; an empty collection gives an empty formula.
				int c=value.Count;
				System.Text.StringBuilder sb=new System.Text.StringBuilder();
				for(int i=0;i<c;i++)
				{
					sb.Append(value[i]);
					if(i!=c-1)
						sb.Append(',');
				}
				this.Formula1=sb.ToString();
				valueList=value;
			}
		}
		
		public void AddACell(int row,int column)
		{
			// A single cell is stored as a one-cell area whose start and end are the same row and
			// column.
			CellAreaBounds cd=new CellAreaBounds();
			cd.StartRow=row;
			cd.StartColumn=column;
			cd.EndRow=row;
			cd.EndColumn=column;
			Record.AddArea(cd);
		}


		
		public void AddACell(string cellname)
		{
			int r=0;
			int c=0;
			// Converts a name such as "B3" into row and column numbers, then builds the same
			// one-cell area as the other overload.
			CellNameParser.Parse(cellname,out r,out c);
			CellAreaBounds rg;
			rg=new CellAreaBounds();
			rg.StartRow=r;
			rg.StartColumn=c;
			rg.EndRow=r;
			rg.EndColumn=c;
			Record.AddArea(rg);
		}


		public void AddArea(GridCellArea cellArea)
		{
			Record.AddArea(cellArea.ToNative());
		}

		public void RemoveArea(GridCellArea cellArea)
		{
			Record.RemoveArea(cellArea.ToNative());
		}

		// 删除一个单元格。
		//
		public void RemoveACell(int row,int column)
		{
			Record.RemoveCell(row,column);

		}

		
		public System.Collections.ArrayList AreaList
		{
			get
			{
				// Builds a fresh list of GridCellArea wrappers on every read, so adding to or
				// removing from the returned list does not reach the record; use AddArea or
				// RemoveArea for that.
				System.Collections.ArrayList list=new System.Collections.ArrayList();
				int n=this.Record.Areas.GetCount();
				for(int i=0;i<n;i++)
				{
					GridCellArea rg=new GridCellArea(this.Record.Areas[i]);
					list.Add(rg);
				}
				return list;
			}
		}


		internal void SetCellRange(CellRange cellran)
		{
			cellRange=cellran;

		}

		internal CellRange GetCellRange()
		{
			return cellRange;
		}

		/// <summary>
		/// 验证的公式(符合Excel的公式)。
		/// </summary>
		public string Formula1
		{
			get
			{
				// Reassigning ValueList to itself rewrites Formula1 from the current items, so a
				// locked validation reports its list rather than a formula set directly.
				if(this.GetLocked())
				{
					this.ValueList=this.valueList;
				}
				return Record.GetFormula1();
			}
			set
			{
				Record.SetFormula1(value);
			}
		}
		
		internal string ResolveFormula1(Worksheet arg)
		{
			// Turns the stored formula into display text for the given sheet; see
			// CalculateFormulaText.
			return this.CalculateFormulaText(arg,Record.GetFormula1());
		}


		internal string ResolveFormula2(Worksheet arg)
		{
			return this.CalculateFormulaText(arg,Record.GetFormula2());
		}
		
		/// <summary>
		/// Returns the refilled valueList, or null when a reference formula does not split into
		/// exactly two parts on ':'. Text without a leading "=" takes its items from arr; formulas
		/// starting with "=" are read from the referenced cells.
		/// </summary>
		internal System.Collections.Specialized.StringCollection LoadValueList(Worksheet arg,object[] arr,string fm)
		{
			if(valueList==null)
				valueList=new StringCollection();
			else
				valueList.Clear();
			if(!fm.StartsWith("="))
			{
				for(int i=0;i<arr.Length;i++)
				{
					valueList.Add(arr[i].ToString());
				}
			}
			else
			{
				// Strips the leading "=" and every "$", e.g. "=Sheet2!$A$1:$A$3" becomes
				// "Sheet2!A1:A3", which splits into "Sheet2!A1" and "A3".
				string frf=null;
				if(fm.StartsWith("="))
					frf=fm.Substring(1,fm.Length-1).Replace("$","");
				else
					frf=fm.Replace("$","");
				string[] fs=frf.Split(':');
				// 区域
				if(fs.Length!=2)
					return null;
				CellRange crg=this.CreateValueRange(arg,fs);
				// A range on one row is read left to right along that row; otherwise only the
				// start column is read from the start row down to the end row, so extra columns
				// are ignored.
				bool srow=(crg.StartRow==crg.EndRow);
				int r=crg.StartRow,c=crg.StartColumn;
				int rc=crg.EndRow,cc=crg.EndColumn;
				string str=null;
				if(srow)
				{
					for(;c<=cc;c++)
					{
						GridCell rtc=arg.Cells[r,c];
						// Prefers formatted text and falls back to the cell's display string when
						// no formatted text is produced.
						str=rtc.GetFormattedText();
						if(str==null)
							str=rtc.DisplayStringValue;
						valueList.Add(str);
					}
					return valueList;
				}
				for(;r<=rc;r++)
				{
					GridCell rtc;
					rtc=arg.Cells[r,c];
					str=rtc.GetFormattedText();
					if(str==null)
						str=rtc.DisplayStringValue;
					valueList.Add(str);
				}
			}
			
			return valueList;
		}
		private CellRange CreateValueRange(Worksheet arg,string[] strarr)
		{
			CellRange cr=null;
			// Only the first endpoint is checked for a sheet prefix; surrounding single quotes are
			// removed, so 'My Sheet'!A1 uses the worksheet named My Sheet in the same workbook,
			// otherwise the range is built on the given sheet.
			if(strarr[0].IndexOf("!")>=0)
			{
				string[] ss=strarr[0].Split('!');
				string shn=ss[0];
				if(shn.StartsWith("'"))
				{
					if(shn.EndsWith("'"))
						shn=shn.Substring(1,shn.Length-2);
				}
				cr=arg.Workbook.Worksheets[shn].CreateRange(ss[1],strarr[1]);
			}
			else
				cr=arg.CreateRange(strarr[0],strarr[1]);
			// The resolved range is also kept for GetCellRange.
			SetCellRange(cr);
			return cr;
		}

		/// <summary>
		/// 转换公式为本身类型的值。
		/// </summary>
		/// <param name="arg">公式。</param>
		/// <returns>返回值。</returns>
		internal static string NormalizeSeparators(string arg)
		{
			// Drops "$" and turns single quotes and "[" into double quotes, e.g. 'a'!$B$2 becomes
			// "a"!B2.
			return arg.Replace("$","").Replace("'","\"").Replace("[","\"");
		}

		internal static string NormalizeSheetName(string arg)
		{
			// Only the two-character sequence [' is replaced; other brackets and quotes are left
			// as they are.
			return arg.Replace("['","\"");
		}

		internal string CalculateFormulaText(Worksheet arg0,string arg)
		{
			// Text without a leading "=" is returned unchanged.
			if(arg.StartsWith("="))
			{
				string r=null;
				// The formula is always evaluated, but its result is used only for number,
				// text-length, time and date types; the list-like and other listed types return
				// the formula text itself.
				object obj=arg0.CalculateFormula(arg);
				switch (this.ValidationType)
				{						
					case GridValidationType.AnyValue:
					case GridValidationType.List:
					case GridValidationType.Custom:
					case GridValidationType.DropDownList:
					case GridValidationType.FreeList:
					case GridValidationType.CustomExpression:
					case GridValidationType.Boolean:
					case GridValidationType.DateTime:
					case GridValidationType.CustomFunction:
					case GridValidationType.CheckBox:
						r=arg;
						break;
					case GridValidationType.WholeNumber:
					case GridValidationType.Decimal:
					case GridValidationType.TextLength:
						r=obj.ToString();
						break;
					case GridValidationType.Time:
						// Time keeps only hours, minutes and seconds in 24-hour form; Date keeps
						// only year, month and day.
						r=((DateTime)obj).ToString("HH:mm:ss");
						break;
					case GridValidationType.Date:
						r=((DateTime)obj).ToString("yyyy-MM-dd");
						break;
				}
				return r;
			}
			return arg;
		}


		/// <summary>
		///验证的第二个公式(符合Excel的公式)。
		/// </summary>
		public string Formula2
		{
			get
			{
				return Record.GetFormula2();
			}
			set
			{
				Record.SetFormula2(value);
			}
		}


		/// <summary>
		/// 获得或者设置操作符。
		/// </summary>
		public GridOperatorType Operator
		{
			get
			{
				// Standalone instances keep the operator in operatorCode; GridOperatorType and
				// OperatorCode are cast through their numeric values.
				if(isStandalone)
					return (GridOperatorType)operatorCode;
				

				return (GridOperatorType)Record.GetOperator();
			}
			set
			{
				if(isStandalone)
				{
					operatorCode=(OperatorCode)value;

				}

				else
					Record.SetOperator((OperatorCode)value);



			}
		}
		/// <summary>
		/// Same storage choice as Operator but in the record's own enum, used by CreateForType.
		/// </summary>
		internal OperatorCode GetOperatorCode()
		{
			if(isStandalone)
				return operatorCode;
			return Record.GetOperator();
		}
		internal void SetOperatorCode(OperatorCode arg)
		{
			if(isStandalone)
			{
				operatorCode=arg;
				return;
			}
			Record.SetOperator(arg);
		}

		
		/// <summary>
		/// 获得或者设置显示描述信息。
		/// </summary>
		public bool ShowInput
		{
			get
			{
				// ShowInput and the message and title properties below go straight to Record with
				// no standalone branch, so they need an instance that wraps a record.
				return Record.GetShowInput();
			}
			set
			{
				Record.SetShowInput(value);
			}
		}


		/// <summary>
		/// 显示的描述信息。
		/// </summary>
		public string InputMessage
		{
			get
			{
				return Record.GetInputMessage();
			}
			set
			{
				Record.SetInputMessage(value);
			}
		}


		/// <summary>
		///显示的标题。
		/// </summary>
		public string InputTitle
		{
			get
			{
				return Record.GetInputTitle();
			}
			set
			{
				Record.SetInputTitle(value);
			}
		}


		/// <summary>
		/// 如果为无效的值显示是的响应。
		/// </summary>
		public bool ShowError
		{
			get
			{
				return Record.GetShowError();
			}
			set
			{
				Record.SetShowError(value);
			}
		}


		/// <summary>
		/// 获得或者设置错误描述信息。
		/// </summary>
		public string ErrorMessage
		{
			get
			{
				return Record.GetErrorMessage();
			}
			set
			{
				Record.SetErrorMessage(value);
			}
		}


		/// <summary>
		/// 获得或者设置信息标题。
		/// </summary>
		public string ErrorTitle
		{
			get
			{
				return Record.GetErrorTitle();
			}
			set
			{
				Record.SetErrorTitle(value);
			}
		}
		internal string GetOperatorText()
		{
			string fns=string.Empty;
			switch(Record.GetOperator())
			{
				case OperatorCode.Between:
					fns="equal";
					break;
				case OperatorCode.Equal:
					fns="greater";
					break;
				case OperatorCode.GreaterOrEqual:
					fns="less";
					break;
				case OperatorCode.GreaterThan:
					fns="equal";
					break;
				case OperatorCode.LessOrEqual:
					fns="not_equal";
					break;
				case OperatorCode.LessThan:
					fns="less_than";
					break;
				case OperatorCode.NotBetween:
					fns="greater_than_or_equal_to";
					break;
				case OperatorCode.NotEqual:
					fns="less_than_or_equal_to";
					break;
				default:
					fns="between";
					break;
			}
			return fns;
		}


		/// <summary>
		/// 获得或者设置正则表达式。
		/// </summary>
		public string RegEx
		{
			get
			{
				// RegEx, ClientValidationFunction, CustomValidation and the custom message fields
				// live only on this wrapper and are never written to Record.
				return regEx;
			}
			set
			{
				regEx=value;
			}
		}		

		public string ClientValidationFunction
		{
			get
			{
				return clientValidationFunction;
			}
			set
			{
				clientValidationFunction=value;
			}
		}


		internal static GridValidation CreateForType(Worksheet arg0,Type t,bool b)
		{
			// Builds a standalone validation, so the required flag and the Between operator are
			// stored in local fields.
			GridValidation rp=new GridValidation();
			rp.IsRequired=b;
			rp.SetOperatorCode(OperatorCode.Between);
			// Booleans map to CheckBox, float, double and decimal to Decimal, every integer type
			// to WholeNumber, char and string to AnyValue and DateTime to DateTime; any other type
			// code, such as Object, returns null.
			switch (System.Type.GetTypeCode(t))
			{
				case TypeCode.Boolean:
					rp.ValidationType=GridValidationType.CheckBox;
					break;
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					rp.ValidationType=GridValidationType.Decimal;
					break;
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
					rp.ValidationType=GridValidationType.WholeNumber;
					break;					
				case TypeCode.Char:
				case TypeCode.String:
					rp.ValidationType=GridValidationType.AnyValue;
					break;
				case TypeCode.DateTime:
					rp.ValidationType=GridValidationType.DateTime;
					break;
				default:
					rp=null;
					break;	
			}
			return rp;
		}


		public ICustomValidation CustomValidation
		{
			get
			{
				return customValidation;
			}
			set
			{
				customValidation=value;
			}
		}


		/// <summary>
		/// 获取自定义验证非法单元格时的警告消息
		/// </summary>
		public string CustomMsgTitle
		{
			get
			{
				return customMsgTitle;
			}
			set
			{
				customMsgTitle=value;
			}
		}



		/// <summary>
		/// 获取自定义验证非法单元格时停止编辑的提示消息
		/// </summary>
		public string CustomMsgForStopEdit
		{
			get
			{
				return customMsgForStopEdit;
			}
			set
			{
				customMsgForStopEdit=value;
			}
		}



		/// <summary>
		/// 获取自定义验证非法单元格时停止操作的提示消息
		/// </summary>
		public string CustomMsgForStopOper
		{
			get
			{
				return customMsgForStopOper;
			}
			set
			{
				customMsgForStopOper=value;
			}
		}

		internal void ApplyToCell(Worksheet ws,int row,int col)
		{
			// Only List, DropDownList and FreeList reload valueList here; other types reuse
			// whatever valueList already holds.
			GridValidationType cells=this.ValidationType;
			object[] arr;
			if(cells==GridValidationType.List || cells==GridValidationType.DropDownList
				|| cells==GridValidationType.FreeList)
			{
				arr=(object[])Record.GetValueArray();
				this.LoadValueList(ws,arr,this.Formula1);
			}
			CellControl cc=ws.Controls[row,col];
			// With no control in the cell, a combo box is created only when there are items; an
			// existing ComboBox has its items replaced, and any other control is left alone.
			if(cc==null)
			{
				if(valueList!=null && valueList.Count>0)
					ws.Controls.AddComboBox(row,col,valueList);
				return;
			}
			else if(cc is ComboBox)
			{
				((ComboBox)cc).Items.Clear();
				((ComboBox)cc).Items.AddRange(valueList);
			}
				

		}



	}

}
