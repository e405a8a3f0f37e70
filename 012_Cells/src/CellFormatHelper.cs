/*
 * Answers per-cell format questions for worksheet evaluation: an alignment string, a section-based
 * flag, a format code string, a parentheses flag, a boolean flag and a kind name. The numeric,
 * parentheses, boolean and type-name queries resolve the cell's format through GetCellFormat and
 * return a neutral result when it is null, while alignment and kind name read the cell editor from
 * sheet.aigh. When a format carries a custom format string, that string is parsed by the context's
 * parser (akqh.yvp) and the resulting formatter tree is inspected; otherwise the answer comes from
 * the built-in numeric id (bmkw). GetFormatCode walks that tree recursively, relying on
 * ContainsParenthesis, GetDateTimeCode and AppendNumberCode to assemble the returned code.
 */
using System;
using System.Text;
using Aspose.Cells;

internal sealed class CellFormatHelper
{
	/// <summary>
	/// Only cells whose editor reports CellKind3.Inherit are mapped; a missing cell, any other
	/// kind, or an alignment not listed below all give an empty string. Several alignments share
	/// one result, so callers cannot tell Left, Distributed, General and Justify apart, nor Center
	/// and CenterAcross.
	/// </summary>
	internal static string GetHorizontalAlignment(Worksheet2 sheet, int row, int column, EvalContext context)
	{
		CellEditor editor;
		if ((editor = sheet.aigh(row, column)) == null)
		{
			return string.Empty;
		}
		if (editor.GetValueType() == CellKind3.Inherit)
		{
			switch (editor.CreateStyle().bmkr())
			{
			case Alignment8.Left:
			case Alignment8.Distributed:
			case Alignment8.General:
			case Alignment8.Justify:
				return StringPool.Lookup(-187750150);
			case Alignment8.Right:
				return StringPool.Lookup(-187751795);
			case Alignment8.Fill:
				return StringPool.Lookup(-187800408);
			case Alignment8.Center:
			case Alignment8.CenterAcross:
				return StringPool.Lookup(-187800416);
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Returns 1.0 as soon as any inspected section's catalog value fails ColorHelper.alkd, else
	/// 0.0. For a conditional format the explicit sections are checked in order, then the fallback
	/// section from aidi if there is one; any other custom format checks its single catalog. With
	/// no custom string, only the built-in ids 6, 8, 38 and 40 give 1.0.
	/// </summary>
	internal static double GetNumberFlag(Worksheet2 sheet, int row, int column, EvalContext context)
	{
		CellFormat7 format = CellFormatHelper.GetCellFormat(sheet, row, column);
		if (format == null)
		{
			return 0.0;
		}
		string text = format.bmlc();
		if (!string.IsNullOrEmpty(text))
		{
			IValueFactory factory = context.akqh.yvp(text);
			if (factory.GetDefault() == FormatKind.Conditional)
			{
				ConditionalNode node = (ConditionalNode)factory;
				IValueFactory[] array = node.aidh();
				foreach (IValueFactory section in array)
				{
					if (!ColorHelper.alkd(section.GetCatalog().aqbe()))
					{
						return 1.0;
					}
				}
				IValueFactory fallback = node.aidi();
				if (fallback != null)
				{
					if (!ColorHelper.alkd(fallback.GetCatalog().aqbe()))
					{
						return 1.0;
					}
					return 0.0;
				}
				return 0.0;
			}
			else
			{
				if (!ColorHelper.alkd(factory.GetCatalog().aqbe()))
				{
					return 1.0;
				}
				return 0.0;
			}
		}
		else
		{
			int num = format.bmkw();
			switch (num)
			{
			case 6:
			case 8:
			case 38:
			case 40:
				return 1.0;
			default:
				return 0.0;
			}
		}
	}

	/// <summary>
	/// A non-empty custom format string takes priority and is handed to GetFormatCode together with
	/// its parsed formatter; the built-in id is consulted only when that string is empty. Many ids
	/// share one pooled string, and ids 12, 13, 45 to 47, 49 and any id not listed return the same
	/// default as a missing format.
	/// </summary>
	internal static string GetCellTypeName(Worksheet2 sheet, int row, int column, EvalContext context)
	{
		CellFormat7 format = CellFormatHelper.GetCellFormat(sheet, row, column);
		if (format == null)
		{
			return StringPool.Lookup(-187800400);
		}
		string text = format.bmlc();
		if (!string.IsNullOrEmpty(text))
		{
			return CellFormatHelper.GetFormatCode(text, context.akqh.yvp(text), context);
		}
		switch (format.bmkw())
		{
		case 1:
			return StringPool.Lookup(-187800392);
		case 2:
			return StringPool.Lookup(-187800445);
		case 3:
			return StringPool.Lookup(-187800438);
		case 4:
			return StringPool.Lookup(-187800419);
		case 5:
			return StringPool.Lookup(-187799708);
		case 6:
			return StringPool.Lookup(-187799697);
		case 7:
			return StringPool.Lookup(-187799695);
		case 8:
			return StringPool.Lookup(-187799688);
		case 9:
			return StringPool.Lookup(-187799742);
		case 10:
			return StringPool.Lookup(-187799723);
		case 11:
			return StringPool.Lookup(-187799716);
		case 12:
		case 13:
		case 45:
		case 46:
		case 47:
		case 49:
			return StringPool.Lookup(-187800400);
		case 14:
			return StringPool.Lookup(-187799769);
		case 15:
			return StringPool.Lookup(-187799762);
		case 16:
			return StringPool.Lookup(-187799759);
		case 17:
			return StringPool.Lookup(-187799752);
		case 18:
			return StringPool.Lookup(-187799805);
		case 19:
			return StringPool.Lookup(-187799798);
		case 20:
			return StringPool.Lookup(-187799779);
		case 21:
			return StringPool.Lookup(-187799580);
		case 22:
			return StringPool.Lookup(-187799769);
		case 23:
			return StringPool.Lookup(-187800438);
		case 24:
			return StringPool.Lookup(-187799569);
		case 25:
			return StringPool.Lookup(-187800419);
		case 26:
			return StringPool.Lookup(-187799567);
		case 27:
			return StringPool.Lookup(-187799769);
		case 28:
			return StringPool.Lookup(-187799769);
		case 29:
			return StringPool.Lookup(-187799769);
		case 30:
			return StringPool.Lookup(-187799769);
		case 31:
			return StringPool.Lookup(-187799769);
		case 32:
			return StringPool.Lookup(-187799580);
		case 33:
			return StringPool.Lookup(-187799580);
		case 34:
			return StringPool.Lookup(-187799769);
		case 35:
			return StringPool.Lookup(-187799769);
		case 36:
			return StringPool.Lookup(-187799769);
		case 37:
			return StringPool.Lookup(-187800438);
		case 38:
			return StringPool.Lookup(-187799569);
		case 39:
			return StringPool.Lookup(-187800419);
		case 40:
			return StringPool.Lookup(-187799567);
		case 41:
			return StringPool.Lookup(-187800438);
		case 42:
			return StringPool.Lookup(-187799708);
		case 43:
			return StringPool.Lookup(-187800419);
		case 44:
			return StringPool.Lookup(-187799695);
		case 48:
			return StringPool.Lookup(-187799557);
		case 50:
		case 51:
		case 52:
		case 53:
		case 54:
		case 55:
		case 56:
		case 57:
		case 58:
			return StringPool.Lookup(-187799769);
		}
		return StringPool.Lookup(-187800400);
	}

	/// <summary>
	/// For a custom string, the result is 1.0 only if some probe value renders wrapped in
	/// parentheses; with no custom string, membership of the built-in id in the list below decides.
	/// </summary>
	internal static double GetNegativeParensFlag(Worksheet2 sheet, int row, int column, EvalContext context)
	{
		CellFormat7 format = CellFormatHelper.GetCellFormat(sheet, row, column);
		if (format == null)
		{
			return 0.0;
		}
		string text = format.bmlc();
		if (!string.IsNullOrEmpty(text))
		{
			// Both '(' and ')' must appear somewhere in the text before any rendering is
			// attempted, so formats without them skip the three probes entirely.
			if (text.IndexOf('(') > -1 && text.IndexOf(')') > -1)
			{
				IValueFactory factory = context.akqh.yvp(text);
				// Probes render -111111, then 111111, then 0 with the context's settings
				// (ytm.bryx); the first output at least two characters long that starts with '('
				// and ends with ')' wins. Example: if -111111 renders as (111111), the first probe
				// already returns 1.0.
				char[] array = factory.Create(context.akqh.ytm.bryx(), -111111.0).ofl();
				if (array.Length > 1 && array[0] == '(' && array[array.Length - 1] == ')')
				{
					return 1.0;
				}
				array = factory.Create(context.akqh.ytm.bryx(), 111111.0).ofl();
				if (array.Length > 1 && array[0] == '(' && array[array.Length - 1] == ')')
				{
					return 1.0;
				}
				array = factory.Create(context.akqh.ytm.bryx(), 0.0).ofl();
				if (array.Length > 1 && array[0] == '(' && array[array.Length - 1] == ')')
				{
					return 1.0;
				}
			}
			return 0.0;
		}
		switch (format.bmkw())
		{
		case 5:
		case 6:
		case 7:
		case 8:
		case 37:
		case 38:
		case 39:
		case 40:
		case 41:
		case 42:
		case 43:
		case 44:
			return 1.0;
		default:
			return 0.0;
		}
	}

	/// <summary>
	/// Reduces the format's bmkx() to 1.0 or 0.0, counting a missing format as 0.0.
	/// </summary>
	internal static double GetBooleanFlag(Worksheet2 sheet, int row, int column, EvalContext context)
	{
		CellFormat7 format = CellFormatHelper.GetCellFormat(sheet, row, column);
		if (format == null)
		{
			return 0.0;
		}
		if (!format.bmkx())
		{
			return 0.0;
		}
		return 1.0;
	}

	/// <summary>
	/// A missing cell and a Bool cell return the same pooled string; Inherit gets its own, and
	/// every other kind shares a third.
	/// </summary>
	internal static string GetCellKindName(Worksheet2 sheet, int row, int column, EvalContext context)
	{
		CellEditor editor;
		if ((editor = sheet.aigh(row, column)) == null)
		{
			return StringPool.Lookup(-187720321);
		}
		CellKind3 kind = editor.GetValueType();
		if (kind != CellKind3.Bool)
		{
			if (kind != CellKind3.Inherit)
			{
				return StringPool.Lookup(-187799614);
			}
			return StringPool.Lookup(-187705489);
		}
		return StringPool.Lookup(-187720321);
	}

	/// <summary>
	/// Maps the cell's style index (aihb) through the collection reached from sheet.aihd().bcxe();
	/// callers treat a null result as no format.
	/// </summary>
	private static CellFormat7 GetCellFormat(Worksheet2 sheet, int row, int column)
	{
		return sheet.aihd().bcxe().afmd(sheet.aihb(row, column));
	}

	/// <summary>
	/// Builds a code from the formatter's kind and recurses for conditional and general formatters,
	/// so nested sections follow the same rules. The format argument is the source text and is used
	/// only for parenthesis and currency checks; recursion passes either a section's own text
	/// (aqbc) or the outer text. Text and unhandled kinds end in the same default code as a missing
	/// format.
	/// </summary>
	private static string GetFormatCode(string format, IValueFactory factory, EvalContext context)
	{
		FormatKind kind;
		if ((kind = factory.GetDefault()) != FormatKind.Number)
		{
			if (kind == FormatKind.Scientific)
			{
				// The scientific code is a pooled prefix followed by the text of the scaler's
				// alph() value, with the shared parenthesis suffix added when the format text
				// contains '('.
				string text = StringPool.Lookup(-187799587) + ((ScientificFormatter)factory).GetScaler().alph().ToString();
				string text2;
				if (CellFormatHelper.ContainsParenthesis(format))
				{
					text2 = text + StringPool.Lookup(-187799606);
				}
				else
				{
					text2 = text;
				}
				return text2;
			}
			switch (kind)
			{
			case FormatKind.Fraction:
			{
				if (CellFormatHelper.ContainsParenthesis(format))
				{
					return StringPool.Lookup(-187799643);
				}
				return StringPool.Lookup(-187800400);
			}
			case FormatKind.DateTime:
			{
				string text3 = CellFormatHelper.GetDateTimeCode((DateTimeTokenWriter)factory, context);
				if (CellFormatHelper.ContainsParenthesis(format))
				{
					return text3 + StringPool.Lookup(-187799606);
				}
				return text3;
			}
			case FormatKind.Conditional:
			{
				ConditionalNode node = (ConditionalNode)factory;
				ArgumentInfo[] array = node.aidg();
				IValueFactory[] array2 = node.aidh();
				// The range form applies only with at least two conditions whose operands are
				// normal doubles, the first a lower bound (> or >=) and the second an upper bound
				// (< or <=); any other conditional falls back to the code of its first section
				// alone.
				if (array.Length >= 2 && NumericText.IsNormalDouble(array[0].cbnu()) && NumericText.IsNormalDouble(array[1].cbnu()) && (array[0].cbnt() == ArgumentKind.GreaterThanOrEqual || array[0].cbnt() == ArgumentKind.GreaterThan) && (array[1].cbnt() == ArgumentKind.LessThanOrEqual || array[1].cbnt() == ArgumentKind.LessThan))
				{
					StringBuilder stringBuilder = new StringBuilder(10);
					IValueFactory first = array2[0];
					IValueFactory second = array2[1];
					if (first.GetDefault() == FormatKind.Number)
					{
						CellFormatHelper.AppendNumberCode(first.GetCatalog().aqbc(), (PatternNumberFormatter)first, context, stringBuilder);
					}
					else if (second.GetDefault() == FormatKind.Number)
					{
						CellFormatHelper.AppendNumberCode(first.GetCatalog().aqbc(), (PatternNumberFormatter)second, context, stringBuilder);
					}
					else
					{
						// When the first two sections are both simple templates with no literal
						// text, and so is every further section or there are none, the whole
						// format gets one fixed pooled code instead of a built one.
						if (first.GetDefault() == FormatKind.Text && second.GetDefault() == FormatKind.Text && ((TemplateFormatter)first).IsSimpleTemplate() && ((TemplateFormatter)second).IsSimpleTemplate() && ((TemplateFormatter)first).GetLiteralLength() < 1 && ((TemplateFormatter)second).GetLiteralLength() < 1)
						{
							if (array2.Length < 3)
							{
								return StringPool.Lookup(-187799251);
							}
							bool flag = true;
							for (int i = 2; i < array2.Length; i++)
							{
								IValueFactory section = array2[i];
								if (section.GetDefault() != FormatKind.Text || !((TemplateFormatter)section).IsSimpleTemplate() || ((TemplateFormatter)section).GetLiteralLength() > 0)
								{
									flag = false;
									break;
								}
							}
							if (flag)
							{
								return StringPool.Lookup(-187799251);
							}
						}
						// Otherwise the first section's code is computed recursively from its own
						// format text and starts the result.
						stringBuilder.Append(CellFormatHelper.GetFormatCode(first.GetCatalog().aqbc(), first, context));
					}
					// A '-' is appended when either of the first two sections fails
					// ColorHelper.alkd, the same test GetNumberFlag applies.
					if (!ColorHelper.alkd(first.GetCatalog().aqbe()) || !ColorHelper.alkd(second.GetCatalog().aqbe()))
					{
						stringBuilder.Append('-');
					}
					// The trailing suffix depends on the scaler's alpn() flag for a numeric first
					// section and on a parenthesis scan of its text otherwise.
					if (first.GetDefault() == FormatKind.Number)
					{
						if (((PatternNumberFormatter)first).GetScaler().alpn())
						{
							stringBuilder.Append(StringPool.Lookup(-187799606));
						}
					}
					else if (CellFormatHelper.ContainsParenthesis(first.GetCatalog().aqbc()))
					{
						stringBuilder.Append(StringPool.Lookup(-187799606));
					}
					return stringBuilder.ToString();
				}
				IValueFactory firstSection = array2[0];
				return CellFormatHelper.GetFormatCode(firstSection.GetCatalog().aqbc(), firstSection, context);
			}
			case FormatKind.General:
			{
				// General formatters have no code of their own: the prefix format wins over the
				// suffix format, each is reduced with the outer format text, and with neither the
				// default code is returned.
				NumericFormatter numericFormatter = (NumericFormatter)factory;
				if (numericFormatter.GetPrefixFormat() != null)
				{
					return CellFormatHelper.GetFormatCode(format, numericFormatter.GetPrefixFormat(), context);
				}
				if (numericFormatter.GetSuffixFormat() != null)
				{
					return CellFormatHelper.GetFormatCode(format, numericFormatter.GetSuffixFormat(), context);
				}
				return StringPool.Lookup(-187800400);
			}
			case FormatKind.Text:
				return StringPool.Lookup(-187800400);
			}
			return StringPool.Lookup(-187800400);
		}
		// Plain number formats get the code from AppendNumberCode plus the shared suffix when the
		// scaler's alpn() is set.
		StringBuilder stringBuilder2 = new StringBuilder(10);
		PatternNumberFormatter numberFormatter = (PatternNumberFormatter)factory;
		CellFormatHelper.AppendNumberCode(format, numberFormatter, context, stringBuilder2);
		if (numberFormatter.GetScaler().alpn())
		{
			stringBuilder2.Append(StringPool.Lookup(-187799606));
		}
		return stringBuilder2.ToString();
	}

	/// <summary>
	/// Returns true on the first '(' found, including one escaped by a backslash; an escape
	/// consumes the next character, so a trailing backslash ends the scan with false. Other
	/// characters are stepped over by CharScanner.bdfl, whose returned index sets where the scan
	/// resumes. Null returns false. Example: the text \( returns true at index 1.
	/// </summary>
	private static bool ContainsParenthesis(string format)
	{
		if (format != null)
		{
			char[] array = format.ToCharArray();
			int num = 0;
			while (num < array.Length)
			{
				if (array[num] == '(')
				{
					return true;
				}
				if (array[num] == '\\')
				{
					num++;
					if (num >= array.Length)
					{
						break;
					}
					if (array[num] == '(')
					{
						return true;
					}
					num++;
				}
				else
				{
					num = CharScanner.bdfl(array, num, array.Length);
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Checks run from most to least specific and the first match wins: year or era year (with or
	/// without day), then month with day, then AM/PM, then hour with minute. Because AM/PM is
	/// tested before hour and minute, a format with AM/PM never reaches the hour-minute branch.
	/// </summary>
	private static string GetDateTimeCode(DateTimeTokenWriter writer, EvalContext context)
	{
		if (writer.HasFlag(DateFlags.Year) || writer.HasFlag(DateFlags.EraYear))
		{
			if (writer.HasFlag(DateFlags.Day))
			{
				switch (writer.GetFieldKind())
				{
				case FieldKind.MonthDayYear:
					if (writer.HasFlag(DateFlags.LongDate))
					{
						return StringPool.Lookup(-187799759);
					}
					return StringPool.Lookup(-187799769);
				case FieldKind.DayMonthYear:
					return StringPool.Lookup(-187799762);
				case FieldKind.YearMonthDay:
					// Year-month-day order yields its code only when the context's default field
					// order (ytm.brys().bejj()) is also year-month-day; otherwise it gets the
					// default code.
					if (context.akqh.ytm.brys().bejj() == FieldKind.YearMonthDay)
					{
						return StringPool.Lookup(-187799762);
					}
					return StringPool.Lookup(-187800400);
				}
				return StringPool.Lookup(-187800400);
			}
			if (writer.HasFlag(DateFlags.LongDate))
			{
				return StringPool.Lookup(-187799762);
			}
			return StringPool.Lookup(-187799752);
		}
		if (writer.HasFlag(DateFlags.Month) && writer.HasFlag(DateFlags.Day))
		{
			if (writer.HasFlag(DateFlags.MonthName))
			{
				return StringPool.Lookup(-187799759);
			}
			return StringPool.Lookup(-187799633);
		}
		if (writer.HasFlag(DateFlags.AmPm))
		{
			if (writer.HasFlag(DateFlags.Second))
			{
				return StringPool.Lookup(-187799798);
			}
			return StringPool.Lookup(-187799805);
		}
		if (writer.HasFlag(DateFlags.Hour) && writer.HasFlag(DateFlags.Minute))
		{
			if (writer.HasFlag(DateFlags.Second))
			{
				return StringPool.Lookup(-187799580);
			}
			return StringPool.Lookup(-187799779);
		}
		return StringPool.Lookup(-187800400);
	}

	/// <summary>
	/// Appends a one-letter class followed by the scaler's alph() value. Currency is checked first:
	/// the full currency symbol from the context's NumberFormat must occur in the text, and the
	/// scan then looks for that symbol's first character outside bracketed blocks, either bare or
	/// alone between matching quotes; a match writes 'C' and returns immediately.
	/// </summary>
	private static void AppendNumberCode(string format, PatternNumberFormatter formatter, EvalContext context, StringBuilder builder)
	{
		if (format.IndexOf(context.akqh.ytm.brym().NumberFormat.CurrencySymbol) > -1)
		{
			char c = context.akqh.ytm.brym().NumberFormat.CurrencySymbol[0];
			char[] array = format.ToCharArray();
			for (int i = 0; i < array.Length; i++)
			{
				char c2 = array[i];
				if (c2 != '"')
				{
					if (c2 != '\'')
					{
						if (c2 == '[')
						{
							// Bracketed blocks are skipped up to the closing ']', so a symbol
							// inside brackets does not count.
							i++;
							while (i < array.Length)
							{
								if (array[i] == ']')
								{
									break;
								}
								i++;
							}
							continue;
						}
						if (array[i] == c)
						{
							builder.Append('C');
							builder.Append(formatter.GetScaler().alph());
							return;
						}
						continue;
					}
				}
				// A quoted run counts only when the symbol's first character sits alone between
				// two identical quotes, e.g. "$" with symbol $; any other quoted run, with double
				// or single quotes, is skipped to its closing quote.
				if (i < array.Length - 2 && array[i + 2] == array[i] && array[i + 1] == c)
				{
					builder.Append('C');
					builder.Append(formatter.GetScaler().alph());
					return;
				}
				char c3 = array[i];
				i++;
				while (i < array.Length)
				{
					if (array[i] == c3)
					{
						break;
					}
					i++;
				}
				continue;
			}
		}
		// Without currency, the class comes from the scaler's alpg(): any value other than 1 whose
		// rounded base-10 log is not a multiple of 3 gives 'P'. Example: alpg() = 100 gives log 2,
		// so 'P'; 1000 gives 3, which falls through to the alpm() check for ',' and otherwise 'F'.
		if (formatter.GetScaler().alpg() != 1.0 && (int)Math.Round(Math.Log10(formatter.GetScaler().alpg())) % 3 != 0)
		{
			builder.Append('P');
		}
		else if (formatter.GetScaler().alpm())
		{
			builder.Append(',');
		}
		else
		{
			builder.Append('F');
		}
		builder.Append(formatter.GetScaler().alph());
	}
}
