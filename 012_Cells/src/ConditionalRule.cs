/*
 * Holds a threshold for a cell, a value kind plus the value stored as compiled formula tokens.
 * SetValue turns objects into tokens, and GetValue, GetText and GetNumber read them back. When
 * there are no tokens, the Maximum and Minimum kinds compute their value from the data range
 * through Evaluate.
 */
using System;

internal sealed class ConditionalRule
{
	[Tracked]
	internal Cell4 Engine;

	private byte[] tokens;

	private BorderStyle6 resultType;

	/// <summary>
	/// Starts true. CopyFrom copies it, and so does the setter.
	/// </summary>
	private bool recalcPending = true;

	internal ConditionalRule(Cell4 cell)
	{
		Engine = cell;
	}

	internal ConditionalRule(Cell4 cell, BorderStyle6 type, object value)
	{
		Engine = cell;
		SetValue(value);
		resultType = type;
	}

	internal void CopyFrom(ConditionalRule source, CopyContext context)
	{
		recalcPending = source.recalcPending;
		resultType = source.resultType;
		if (source.tokens != null)
		{
			// The tokens go through Buffer2.azrt with the copy context rather than being shared
			// with the source.
			tokens = Buffer2.azrt(source.tokens, -1, context);
		}
	}

	internal void Reset()
	{
	}

	public Object GetValue()
	{
		if (tokens == null)
		{
			// A null token buffer is normal for the Maximum and Minimum kinds. SetResultType
			// clears the tokens for those two, because their value comes from the range.
			BorderStyle6 type = resultType;
			if (type == BorderStyle6.Maximum || type == BorderStyle6.Minimum || type == BorderStyle6.AutomaticMaximum || type == BorderStyle6.AutomaticMinimum)
			{
				ScaleContext context = Engine.arqp();
				Cell2 result = Evaluate(context);
				// xba is called on the context once the result has been evaluated.
				context.xba();
				if (result.shd())
				{
					return ((NumberValue)result).axdv();
				}
				return result.ToString();
			}
			return null;
		}
		BinaryReader2 reader = Engine.arps.bkfg.oph().apot();
		reader.rqh(tokens, 0, -1);
		// A plain constant in the tokens comes back as that value. Otherwise the formula text from
		// arqj is returned.
		Object obj = CriteriaHelper.ReadBiffValue(reader);
		if (obj != null)
		{
			return obj;
		}
		return Engine.arqj(tokens, false, false);
	}

	public void SetValue(Object value)
	{
		if (value == null)
		{
			tokens = null;
			return;
		}
		CellValue2 cellValue = new CellValue2();
		if (!cellValue.SetFromObject(value, false))
		{
			// When the conversion reports failure with kind Double, the raw value is cast to
			// DateTime and stored as a serial number, using a setting read from the workbook.
			if (cellValue.akts == ValueKind11.Double)
			{
				tokens = Engine.arqo(false).aisv(NumericValue.FromDouble(DateConverter.ahun((DateTime)cellValue.aktt, Engine.arps.bkfg.workbook.bcwg().apni().bsne())), null, false);
				return;
			}
			if (cellValue.akts == ValueKind11.String)
			{
				string text = (string)cellValue.aktt;
				// An empty string clears the value. Text starting with '=' is compiled as a
				// formula, and any other text is stored as a string operand.
				if (text.Length < 1)
				{
					tokens = null;
				}
				else if (text[0] == '=')
				{
					tokens = Engine.arqo(false).aitu(text);
				}
				else
				{
					tokens = Engine.arqo(false).aisv(LengthNode.arlm(text), null, false);
				}
				return;
			}
		}
		cellValue = cellValue.Unwrap();
		tokens = Engine.arqo(false).aisv(ValueFactory2.ConvertToOperand(cellValue.akts, cellValue.aktt), null, false);
	}

	internal string GetText()
	{
		if (tokens == null)
		{
			return string.Empty;
		}
		BinaryReader2 reader = Engine.arps.bkfg.oph().apot();
		reader.rqh(tokens, 0, -1);
		object obj = CriteriaHelper.ReadBiffValue(reader);
		string text = Engine.arqj(tokens, false, false);
		if (string.IsNullOrEmpty(text))
		{
			return string.Empty;
		}
		if (obj == null || obj is string)
		{
			return text;
		}
		// For a constant that is not a string, the first character of the formula text is dropped.
		return text.Substring(1);
	}

	internal void SetNumber(double value)
	{
		tokens = Engine.arqo(false).aisv(NumericValue.FromDouble(value), null, false);
	}

	internal double GetNumber()
	{
		if (tokens == null)
		{
			return 0.0;
		}
		BinaryReader2 reader = Engine.arps.bkfg.oph().apot();
		reader.rqh(tokens, 0, -1);
		// A number comes back only if the first token id is 31 and the reader's btxy check after
		// reading the double is false. Any other token stream gives 0.
		if (reader.btya() == 31)
		{
			double number = reader.btye();
			if (!reader.btxy())
			{
				return number;
			}
		}
		return 0.0;
	}

	internal bool IsNonNumeric()
	{
		if (tokens == null)
		{
			return false;
		}
		BinaryReader2 reader = Engine.arps.bkfg.oph().apot();
		reader.rqh(tokens, 0, -1);
		return !(CriteriaHelper.ReadBiffValue(reader) is double);
	}

	internal byte[] GetTokens()
	{
		return tokens;
	}

	internal void SetTokens(byte[] value)
	{
		tokens = value;
	}

	public BorderStyle6 GetResultType()
	{
		return resultType;
	}

	public void SetResultType(BorderStyle6 value)
	{
		resultType = value;
		// AutomaticMaximum and AutomaticMinimum keep their tokens. Only these two kinds clear
		// them.
		if (value == BorderStyle6.Maximum || value == BorderStyle6.Minimum)
		{
			tokens = null;
		}
	}

	public bool IsRecalcPending()
	{
		return recalcPending;
	}

	public void SetRecalcPending(bool value)
	{
		recalcPending = value;
	}

	internal void RemapTokens(Visitor formula)
	{
		if (tokens != null && formula.rpm(tokens, 0, -1))
		{
			tokens = formula.rpm();
		}
	}

	internal Cell2 Evaluate(ScaleContext state)
	{
		switch (resultType)
		{
		case BorderStyle6.Percentile:
		{
			EvalContext context = state.xaz();
			NumberValue percent = ControlLookup.CreateFromBytes(context, tokens, 0, -1).Resolve(context, ArgFlags.None) as NumberValue;
			if (percent != null && percent.axdv() >= 0.0 && percent.axdv() <= 100.0)
			{
				double[] values = Engine.arps.bkfj(state);
				if (values.Length != 0)
				{
					// Position is (n - 1) * p / 100. With 5 values and p = 25, the position is
					// 1.0, the second sorted value. A percent outside 0 to 100, or an empty value
					// set, gives the error value.
					double result = StatisticalDistributions.Interpolate(values, (double)(values.Length - 1) * percent.axdv() / 100.0);
					return new NumberValue(result);
				}
			}
			return ErrorValue.aell;
		}
		case BorderStyle6.Percent:
		{
			EvalContext context2 = state.xaz();
			NumberValue percent2 = ControlLookup.CreateFromBytes(context2, tokens, 0, -1).Resolve(context2, ArgFlags.None) as NumberValue;
			if (percent2 == null)
			{
				return ErrorValue.aell;
			}
			double[] range = Engine.arps.bkfi(state);
			// The range array holds the minimum at [0] and the maximum at [1]. With range [10, 50]
			// and 25 percent, the result is 40 * 0.25 + 10 = 20.
			return new NumberValue((range[1] - range[0]) * (percent2.axdv() / 100.0) + range[0]);
		}
		case BorderStyle6.Maximum:
		case BorderStyle6.AutomaticMaximum:
			return new NumberValue(Engine.arps.bkfi(state)[1]);
		case BorderStyle6.Minimum:
		case BorderStyle6.AutomaticMinimum:
			return new NumberValue(Engine.arps.bkfi(state)[0]);
		case BorderStyle6.Formula:
		default:
		{
			if (tokens == null)
			{
				return ErrorValue.aell;
			}
			EvalContext context3 = state.xaz();
			Cell2 expression = ControlLookup.CreateFromBytes(context3, tokens, 0, -1);
			Cell2 resolved = expression.Resolve(context3, ArgFlags.None);
			if (resolved == null)
			{
				// If the expression does not resolve, the unresolved expression itself is
				// returned.
				return expression;
			}
			return resolved;
		}
		}
	}
}
