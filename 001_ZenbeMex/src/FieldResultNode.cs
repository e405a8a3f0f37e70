/*
 * Evaluates a field's result and hands it to the request through cisu. The bound value is
 * formatted first, by number style if one is set and otherwise by format, and may then be
 * case-converted. For markup, only the text outside tags is cased.
 */
using System;
using System.Collections;
using System.Text;

internal sealed class FieldResultNode : Execution
{
	private readonly IBindingDetails binding;
	private readonly object format;
	private readonly CallNode numberStyle;
	private readonly ArgumentList textCase;
	private readonly bool isMarkup;
	private readonly bool isLiteral;

	internal FieldResultNode(DualValueHolder values, IBindingDetails binding, string format, CallNode numberStyle, ArgumentList textCase, bool isMarkup) : base(values)
	{
		this.binding = binding;
		this.format = lmm.cptd(format);
		this.numberStyle = numberStyle;
		this.textCase = textCase;
		this.isMarkup = isMarkup;
	}

	internal FieldResultNode(DualValueHolder values, IBindingDetails binding, bool isLiteral) : base(values)
	{
		this.binding = binding;
		this.isMarkup = true;
		this.isLiteral = isLiteral;
	}

	protected override Execution.ExecutionStatus Evaluate(CommandRequest request, DualValueHolder values, IDictionary variables, ExecutionState state)
	{
		// When HasValue() is true the bound value is not read; request.cisz() is passed instead,
		// with both the markup and the literal flag false.
		if (binding.HasValue())
		{
			request.cisu(values.Primary(), request.cisz(), false, false);
			return Execution.ExecutionStatus.Completed;
		}

		object value = binding.GetValue();
		if (numberStyle != CallNode.None)
		{
			value = this.FormatAsNumber(value);
		}
		else if (format != null)
		{
			value = lmm.cptd(value, format);
		}

		if (textCase != ArgumentList.None && value != null)
		{
			string text = value.ToString();
			if (StringHelper.dwlf(text))
			{
				value = isMarkup ? ApplyCaseToText(text, textCase) : StringHelper.dwld(text, textCase);
			}
		}

		request.cisu(values.Primary(), value, isMarkup, isLiteral);
		return Execution.ExecutionStatus.Completed;
	}

	private string FormatAsNumber(object value)
	{
		if (numberStyle == CallNode.Decimal)
		{
			return tgc.eemt(Convert.ToDouble(value), ColorValue3.EnglishUS);
		}
		// Non-decimal styles go through Convert.ToInt32. It rounds halves to even, so 2.5 gives 2
		// and 3.5 gives 4, and it throws OverflowException outside the int range.
		return NumberFormatter.FormatNumber((long)Convert.ToInt32(value), numberStyle, true, ColorValue3.EnglishUS);
	}

	internal static string ApplyCaseToText(string text, ArgumentList textCase)
	{
		if (textCase == ArgumentList.None)
		{
			return text;
		}

		StringBuilder builder = new StringBuilder(text.Length);
		int depth = 0;
		int start = 0;
		// Counts '<' nesting depth. Text at depth 0 is cased segment by segment, and a whole tag
		// run up to its matching '>' is copied unchanged. For "ab<b>cd</b>", "ab" and "cd" are
		// cased and both tags are kept, while nested "<a<b>>" is copied as one run.
		for (int i = 0; i < text.Length; i++)
		{
			char current = text[i];
			if (current == '<')
			{
				if (depth == 0)
				{
					string plain = text.Substring(start, i - start);
					string cased = StringHelper.dwld(plain, textCase);
					builder.Append(cased);
					// With FirstCapital, the first segment whose casing changes anything ends the
					// walk, and everything after it is copied verbatim.
					if (IsFirstCapital(textCase) && cased != plain)
					{
						builder.Append(text, i, text.Length - i);
						return builder.ToString();
					}
					start = i;
				}
				depth++;
			}
			else if (current == '>' && depth > 0)
			{
				depth--;
				if (depth == 0)
				{
					builder.Append(text, start, i - start + 1);
					start = i + 1;
				}
			}
		}

		string tail = text.Substring(start, text.Length - start);
		// An unclosed '<' leaves depth above zero, so the trailing text is appended uncased.
		if (depth == 0)
		{
			tail = StringHelper.dwld(tail, textCase);
		}
		builder.Append(tail);
		return builder.ToString();
	}

	private static bool IsFirstCapital(ArgumentList textCase)
	{
		return textCase == ArgumentList.FirstCapital;
	}
}
