/*
 * Holds one cell's style, position index and typed value, where Kind says how Value must be read:
 * a style-reference wrapper holding the text for String, a FormulaCell2 whose auqk and auql give
 * the result kind and value for Formula, a packed int for RK, and otherwise a boxed number, bool
 * or error code byte. The setters turn CLR objects and dates into these forms. The readers unwrap
 * formulas and RK first, then test, compare or render the value as text. WriteTo emits
 * kind-then-value pairs into a ConversionState. Extra is copied by every copy path, but ResetToInt
 * leaves it as it is.
 */
using System;
using System.Globalization;

internal sealed class CellValue2
{
	internal short Style;

	/// <summary>
	/// Holds -1 after the constructors and ResetToInt; the copy paths carry it over unchanged.
	/// </summary>
	internal int Index;

	internal ValueKind11 Kind;

	internal object Value;

	internal bool IsShared;

	internal int Extra;

	internal CellValue2()
	{
		Index = -1;
		Kind = ValueKind11.Null;
		IsShared = false;
	}

	internal CellValue2(int style)
	{
		Index = -1;
		Kind = ValueKind11.Null;
		IsShared = false;
		Style = (short)style;
	}

	internal CellValue2(CellValue2 other)
	{
		Style = other.Style;
		Index = other.Index;
		Kind = other.Kind;
		Value = other.Value;
		IsShared = other.IsShared;
		Extra = other.Extra;
	}

	internal void CopyFrom(CellValue2 other)
	{
		Style = other.Style;
		Index = other.Index;
		Kind = other.Kind;
		Value = other.Value;
		IsShared = other.IsShared;
		Extra = other.Extra;
	}

	/// <summary>
	/// The mask bits select field groups: 1 copies Style, 2 copies Index, and 4 copies Kind, Value
	/// and IsShared together so that the kind and payload never disagree. Extra is copied whatever
	/// the mask is. For example, mask 5 copies Style, the value group and Extra but keeps this
	/// Index, and mask 7 takes the full-copy path.
	/// </summary>
	internal void CopyFieldsFrom(CellValue2 other, int mask)
	{
		if (mask == 7)
		{
			this.CopyFrom(other);
			return;
		}
		if ((mask & 1) != 0)
		{
			Style = other.Style;
		}
		if ((mask & 2) != 0)
		{
			Index = other.Index;
		}
		if ((mask & 4) != 0)
		{
			Kind = other.Kind;
			Value = other.Value;
			IsShared = other.IsShared;
		}
		Extra = other.Extra;
	}

	/// <summary>
	/// Clears the value back to Null and Index back to -1 under the given style; Extra is not
	/// touched.
	/// </summary>
	internal void ResetToInt(int style)
	{
		Style = (short)style;
		Index = -1;
		Kind = ValueKind11.Null;
		Value = null;
		IsShared = false;
	}

	internal bool IsEmptyString()
	{
		// A null Value counts as empty whatever Kind says, so this check comes before the String
		// test.
		if (Value == null)
		{
			return true;
		}
		if (Kind == ValueKind11.String)
		{
			return ((CellStyleRef)Value).bjzw == string.Empty;
		}
		return false;
	}

	internal bool IsEmptyFormulaResult()
	{
		if (Kind == ValueKind11.Empty)
		{
			return true;
		}
		if (Kind == ValueKind11.Formula && ((FormulaCell2)Value).auqk == ValueKind11.Empty)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Unlike IsEmptyFormulaResult, this also counts a zero-length string, whether stored directly
	/// or produced by a formula, as blank.
	/// </summary>
	internal bool IsBlankValue()
	{
		switch (Kind)
		{
		case ValueKind11.Empty:
			return true;
		case ValueKind11.String:
			// A stored String wraps its text, which is reached through bjzw.
			return ((CellStyleRef)Value).bjzw == string.Empty;
		case ValueKind11.Formula:
		{
			FormulaCell2 formula = (FormulaCell2)Value;
			switch (formula.auqk)
			{
			case ValueKind11.Empty:
				return true;
			case ValueKind11.String:
				// A formula's string result is kept as a plain string, not wrapped.
				return (string)formula.auql == string.Empty;
			}
			return false;
		}
		default:
			return false;
		}
	}

	internal bool IsTextFormula()
	{
		if (Kind == ValueKind11.String)
		{
			return ((CellStyleRef)Value).sbt();
		}
		return false;
	}

	/// <summary>
	/// Returns a copy with formula results and RK packing resolved, and String values replaced by
	/// their plain text (Kind stays String). Any other kind returns this same instance, so a caller
	/// that changes the result also changes the original.
	/// </summary>
	internal CellValue2 Unwrap()
	{
		switch (Kind)
		{
		case ValueKind11.String:
		{
			CellValue2 textCopy = new CellValue2(this);
			textCopy.Value = ((CellStyleRef)Value).bjzw;
			return textCopy;
		}
		case ValueKind11.Formula:
		{
			FormulaCell2 formula = (FormulaCell2)Value;
			CellValue2 copy = new CellValue2(this);
			// An RK result is decoded into a Double copy rather than keeping the packed int.
			if (formula.auqk == ValueKind11.RK)
			{
				this.DecodeRk(copy, (int)formula.auql);
				return copy;
			}
			copy.Kind = formula.auqk;
			copy.Value = formula.auql;
			return copy;
		}
		case ValueKind11.RK:
		{
			CellValue2 rkCopy = new CellValue2(this);
			this.DecodeRk(rkCopy, (int)Value);
			return rkCopy;
		}
		default:
			return this;
		}
	}

	internal double AsDouble()
	{
		switch (Kind)
		{
		case ValueKind11.Double:
			return (double)Value;
		case ValueKind11.RK:
			return NumericEncoder.DecodeDouble((int)Value);
		case ValueKind11.Formula:
		{
			FormulaCell2 formula = (FormulaCell2)Value;
			if (formula.auqk == ValueKind11.Double)
			{
				return (double)formula.auql;
			}
			if (formula.auqk == ValueKind11.RK)
			{
				return NumericEncoder.DecodeDouble((int)formula.auql);
			}
			break;
		}
		}
		return 0.0;
	}

	internal bool IsNumeric()
	{
		switch (Kind)
		{
		case ValueKind11.Double:
		case ValueKind11.RK:
			return true;
		case ValueKind11.Formula:
		{
			switch (((FormulaCell2)Value).auqk)
			{
			case ValueKind11.Double:
			case ValueKind11.RK:
				return true;
			}
			return false;
		}
		default:
			return false;
		}
	}

	/// <summary>
	/// The test truncates to int and compares back, so 3.0 becomes 3 and equals 3.0, while 3.5
	/// becomes 3 and does not equal 3.5.
	/// </summary>
	internal bool IsWholeNumber()
	{
		switch (Kind)
		{
		case ValueKind11.Double:
		{
			double number = (double)Value;
			return number == (double)(int)number;
		}
		case ValueKind11.RK:
			return NumericEncoder.IsIntegralEncoding((int)Value);
		case ValueKind11.Formula:
		{
			FormulaCell2 formula = (FormulaCell2)Value;
			if (formula.auqk == ValueKind11.Double)
			{
				double result = (double)formula.auql;
				return result == (double)(int)result;
			}
			switch (formula.auqk)
			{
			case ValueKind11.RK:
				return NumericEncoder.IsIntegralEncoding((int)formula.auql);
			default:
				return false;
			}
		}
		default:
			return false;
		}
	}

	/// <summary>
	/// Writes a kind tag followed by the value; Null writes only the tag. For kinds not listed
	/// here, including Empty and a formula result outside the listed kinds, nothing is written.
	/// </summary>
	internal void WriteTo(ConversionState state)
	{
		switch (Kind)
		{
		case ValueKind11.String:
			state.cbom(CellKind3.String);
			state.cbom((object)((CellStyleRef)Value).bjzw);
			break;
		case ValueKind11.Formula:
		{
			FormulaCell2 formula = (FormulaCell2)Value;
			switch (formula.auqk)
			{
			case ValueKind11.String:
				state.cbom(CellKind3.String);
				state.cbom(formula.auql);
				break;
			case ValueKind11.RK:
				this.WriteRk(state, (int)formula.auql);
				break;
			case ValueKind11.Double:
				state.cbom(CellKind3.Double);
				state.cbom(formula.auql);
				break;
			case ValueKind11.Bool:
				state.cbom(CellKind3.Boolean);
				state.cbom(formula.auql);
				break;
			case ValueKind11.Null:
				state.cbom(CellKind3.Blank);
				break;
			case ValueKind11.Error:
				state.cbom(CellKind3.Error);
				// Error codes are written as their display text, not as the raw byte.
				state.cbom((object)CellValue2.ErrorCodeText(formula.auql));
				break;
			}
			break;
		}
		case ValueKind11.RK:
			this.WriteRk(state, (int)Value);
			break;
		case ValueKind11.Double:
			state.cbom(CellKind3.Double);
			state.cbom(Value);
			break;
		case ValueKind11.Bool:
			state.cbom(CellKind3.Boolean);
			state.cbom(Value);
			break;
		case ValueKind11.Null:
			state.cbom(CellKind3.Blank);
			break;
		case ValueKind11.Error:
			state.cbom(CellKind3.Error);
			state.cbom((object)CellValue2.ErrorCodeText(Value));
			break;
		}
	}

	/// <summary>
	/// When the low two bits are 2, the upper 30 bits hold a signed integer; for example rk 42
	/// gives 42&amp;3 = 2 and 42&gt;&gt;2 = 10, which yields 10.0. Any other pattern is handed to
	/// NumericEncoder.DecodeDouble. Either way the target becomes Double.
	/// </summary>
	private void DecodeRk(CellValue2 target, int rk)
	{
		if ((rk & 3) == 2)
		{
			target.Kind = ValueKind11.Double;
			target.Value = (double)(rk >> 2);
		}
		else
		{
			target.Kind = ValueKind11.Double;
			target.Value = NumericEncoder.DecodeDouble(rk);
		}
	}

	/// <summary>
	/// Uses the same bit test as DecodeRk but writes the Double tag and the number straight into
	/// the state instead of building a copy.
	/// </summary>
	private void WriteRk(ConversionState state, int rk)
	{
		state.cbom(CellKind3.Double);
		if ((rk & 3) == 2)
		{
			state.cbom((object)(double)(rk >> 2));
		}
		else
		{
			state.cbom((object)NumericEncoder.DecodeDouble(rk));
		}
	}

	internal string ToText(bool fromStyleRef, CultureData culture)
	{
		return CellValue2.ValueToText(Kind, Value, fromStyleRef, culture);
	}

	/// <summary>
	/// fromStyleRef only applies at the top level: a formula recurses with false, because its
	/// string result is a plain string. Null gives an empty string, Double is formatted with the
	/// culture's pattern, and the default case falls back to ToString.
	/// </summary>
	internal static string ValueToText(ValueKind11 kind, object value, bool fromStyleRef, CultureData culture)
	{
		switch (kind)
		{
		case ValueKind11.String:
			if (fromStyleRef)
			{
				return ((CellStyleRef)value).bjzw;
			}
			return (string)value;
		case ValueKind11.Formula:
		{
			FormulaCell2 formula = (FormulaCell2)value;
			return CellValue2.ValueToText(formula.auqk, formula.auql, false, culture);
		}
		case ValueKind11.Error:
			return CellValue2.ErrorCodeText(value);
		case ValueKind11.Null:
			return string.Empty;
		case ValueKind11.RK:
			return NumericEncoder.EncodeToString((int)value);
		case ValueKind11.Double:
			return StringConverter.FormatDoubleWithPatternAlt((double)value, culture.bspj());
		default:
			return value.ToString();
		}
	}

	internal string ErrorText()
	{
		switch (Kind)
		{
		case ValueKind11.Formula:
		{
			object errorCode = ((FormulaCell2)Value).auql;
			return CellValue2.ErrorCodeText(errorCode);
		}
		default:
		{
			object errorCode = Value;
			return CellValue2.ErrorCodeText(errorCode);
		}
		}
	}

	/// <summary>
	/// The object must unbox as a byte. A code that ErrorValue does not recognise yields a fixed
	/// pooled text instead of failing.
	/// </summary>
	internal static string ErrorCodeText(object code)
	{
		ErrorValue error = ErrorValue.FromCode((byte)code);
		if (error == null)
		{
			return StringPool.Lookup(-187750722);
		}
		return error.Text();
	}

	/// <summary>
	/// A null Value gives Blank before Kind is looked at. A formula is judged by its result kind.
	/// Kinds with no case here, such as RK and Empty, map to Unknown.
	/// </summary>
	internal CellKind3 GetDataType()
	{
		if (Value == null)
		{
			return CellKind3.Blank;
		}
		ValueKind11 kind = Kind;
		if (kind == ValueKind11.Formula)
		{
			kind = ((FormulaCell2)Value).auqk;
		}
		switch (kind)
		{
		case ValueKind11.Bool:
			return CellKind3.Boolean;
		case ValueKind11.Double:
			return CellKind3.Double;
		case ValueKind11.String:
			return CellKind3.String;
		case ValueKind11.Null:
			return CellKind3.Blank;
		case ValueKind11.Error:
			return CellKind3.Error;
		default:
			return CellKind3.Unknown;
		}
	}

	/// <summary>
	/// Empty equals Empty, and it also equals a formula whose result kind is Null. Otherwise both
	/// sides are reduced to their effective kind and value (a formula result, or the text of a
	/// string). RK and Double compare numerically after decoding, two RKs compare their packed
	/// ints, and every other pair must match in both kind and value.
	/// </summary>
	internal bool ValueEquals(CellValue2 other)
	{
		ValueKind11 kind;
		object value;
		if (Kind == ValueKind11.Empty)
		{
			if (other.Kind != ValueKind11.Empty)
			{
				if (other.Kind == ValueKind11.Formula)
				{
					return ((FormulaCell2)other.Value).auqk == ValueKind11.Null;
				}
				return false;
			}
			return true;
		}
		if (other.Kind == ValueKind11.Empty)
		{
			if (Kind == ValueKind11.Formula)
			{
				return ((FormulaCell2)Value).auqk == ValueKind11.Null;
			}
			return false;
		}
		if (Kind == ValueKind11.Formula)
		{
			FormulaCell2 formula = (FormulaCell2)Value;
			kind = formula.auqk;
			value = formula.auql;
		}
		else if (Kind == ValueKind11.String)
		{
			kind = ValueKind11.String;
			value = ((CellStyleRef)Value).bjzw;
		}
		else
		{
			kind = Kind;
			value = Value;
		}
		ValueKind11 otherKind;
		object otherValue;
		if (other.Kind == ValueKind11.Formula)
		{
			FormulaCell2 otherFormula = (FormulaCell2)other.Value;
			otherKind = otherFormula.auqk;
			otherValue = otherFormula.auql;
		}
		else if (other.Kind == ValueKind11.String)
		{
			otherKind = ValueKind11.String;
			otherValue = ((CellStyleRef)other.Value).bjzw;
		}
		else
		{
			otherKind = other.Kind;
			otherValue = other.Value;
		}
		if (kind == ValueKind11.RK)
		{
			if (otherKind != ValueKind11.RK)
			{
				if (otherKind == ValueKind11.Double)
				{
					return NumericEncoder.DecodeDouble((int)value) == (double)otherValue;
				}
				return false;
			}
			return value.Equals(otherValue);
		}
		if (kind == ValueKind11.Double)
		{
			if (otherKind == ValueKind11.RK)
			{
				return NumericEncoder.DecodeDouble((int)otherValue) == (double)value;
			}
			if (otherKind == ValueKind11.Double)
			{
				return value.Equals(otherValue);
			}
			return false;
		}
		if (kind != otherKind)
		{
			return false;
		}
		return value.Equals(otherValue);
	}

	internal bool SetFromObject(object value, bool convertNumbers)
	{
		if (value == null)
		{
			Kind = ValueKind11.Null;
			Value = null;
			return true;
		}
		// The type code picks the storage path; a null value never reaches it.
		return this.SetFromTypeCode(Type.GetTypeCode(value.GetType()), value, convertNumbers);
	}

	/// <summary>
	/// Returns false when the value was stored as text (Char, a string that is not an error) or as
	/// a DateTime, and true for the other stored forms.
	/// </summary>
	internal bool SetFromTypeCode(TypeCode typeCode, object value, bool convertNumbers)
	{
		switch (typeCode)
		{
		case TypeCode.Empty:
		case TypeCode.DBNull:
			Kind = ValueKind11.Null;
			Value = null;
			break;
		case TypeCode.Boolean:
			Kind = ValueKind11.Bool;
			Value = (ValueConverter.ToBooleanFromObject(value) ? LocaleConstants.TrueValue : LocaleConstants.FalseValue);
			break;
		case TypeCode.Char:
			Kind = ValueKind11.String;
			Value = ((char)value).ToString();
			return false;
		case TypeCode.Double:
		{
			double number = ValueConverter.ToDoubleFromObject(value);
			// NaN and infinities cannot be stored as numbers, so they become an error code.
			if (double.IsNaN(number) || double.IsInfinity(number))
			{
				Kind = ValueKind11.Error;
				Value = ValueConverter.ByteToObject((byte)42);
			}
			else if (number < 2.2250738585072014E-308 && number > -2.2250738585072014E-308)
			{
				Kind = ValueKind11.RK;
				Value = 2;
			}
			else if (convertNumbers)
			{
				NumericEncoder.StoreDouble((double)value, this);
			}
			else
			{
				Kind = ValueKind11.Double;
				Value = number;
			}
			break;
		}
		case TypeCode.Single:
			// A float goes through its invariant-culture text, so the stored number follows the
			// float's shortest printed form rather than its widened binary value.
			NumericEncoder.StoreParsedNumber(((float)value).ToString(CultureInfo.InvariantCulture), this);
			break;
		case TypeCode.SByte:
			NumericEncoder.StoreIntegerChecked((long)(sbyte)value, this, false);
			break;
		case TypeCode.Byte:
			NumericEncoder.StoreIntegerChecked((long)(byte)value, this, false);
			break;
		case TypeCode.Int16:
			NumericEncoder.StoreIntegerChecked((long)(short)value, this, false);
			break;
		case TypeCode.Int32:
			NumericEncoder.StoreIntegerChecked((long)ValueConverter.ToInt32FromObject(value), this, false);
			break;
		case TypeCode.UInt16:
			NumericEncoder.StoreIntegerChecked((long)(ushort)value, this, false);
			break;
		case TypeCode.UInt32:
			NumericEncoder.StoreIntegerChecked((long)(uint)value, this, false);
			break;
		case TypeCode.Int64:
			NumericEncoder.StoreIntegerChecked((long)value, this, false);
			break;
		case TypeCode.UInt64:
			// UInt64 can exceed long, so it is widened to double instead of taking the checked
			// integer path.
			NumericEncoder.StoreDouble((double)(ulong)value, this);
			break;
		case TypeCode.String:
		{
			// A string that parses as error text is stored as that error's code instead of as
			// text.
			ErrorValue error = ErrorValue.Parse((string)value);
			if (error != null)
			{
				Kind = ValueKind11.Error;
				Value = ValueConverter.ByteToObject(error.Code());
				break;
			}
			Kind = ValueKind11.String;
			Value = value;
			return false;
		}
		case TypeCode.DateTime:
			Kind = ValueKind11.Double;
			Value = (DateTime)value;
			return false;
		default:
			// ErrorFactory gets the first chance at other types. If it stores something, the
			// result is false when it left a String, or a Double whose value is not a double.
			// Otherwise the value's ToString is stored through the String path.
			if (ErrorFactory.bwjh(this, typeCode, value, convertNumbers))
			{
				return Kind != ValueKind11.String && (Kind != ValueKind11.Double || Value is double);
			}
			return this.SetFromTypeCode(TypeCode.String, value.ToString(), convertNumbers);
		}
		return true;
	}

	/// <summary>
	/// A negative serial from the date converter is rejected, and the cell is left unchanged.
	/// </summary>
	internal bool SetFromDate(DateTime date, bool useDate1904)
	{
		double serial = DateConverter.ahun(date, useDate1904);
		if (serial < 0.0)
		{
			return false;
		}
		NumericEncoder.StoreDouble(serial, this);
		return true;
	}
}
