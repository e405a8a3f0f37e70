/*
 * Formats values through a text template parsed once in the constructor. ParseTemplate splits the
 * template at each '@' into literal parts, and each '@' later receives the value. It also records
 * mark positions from '*' or '_' pairs. FormatValueCore first lets the base CharScanner try;
 * otherwise numbers, dates, booleans and other values go to FormatNumber or FormatText. A template
 * with no '@' prints only its literal, plus a leading minus sign for negative numbers. Other
 * templates fill the value into every gap and place the marks at their final offsets.
 */
using Aspose.Cells.GridDesktopForWindows;
using System;
using System.Collections;
using System.Drawing;
using System.Text;

namespace Aspose.Cells.GridDesktopForWindows
{
	internal sealed class TemplateFormatter : CharScanner
	{
		private char[][] parts;

		private int literalLength;

		/// <summary>
		/// For each mark, the index of the part it was found in, with markOffsets holding its
		/// offset within that part's literal; both run parallel to partStyles.
		/// </summary>
		private int[] markPartIndexes;

		private int[] markOffsets;

		private int[] partStyles;

		/// <summary>
		/// Output cursor and next-mark index shared by FormatText and AppendPart during one call;
		/// FormatText resets both.
		/// </summary>
		private int writePosition;

		private int markIndex;

		internal TemplateFormatter(FormatContext context, string template)
			: base(context)
		{
			if (template == null)
			{
				// A null template falls back to the one from context.aqbc().
				template = context.aqbc();
			}
			char[] array = template.ToCharArray();
			ParseTemplate(array, 0, array.Length);
		}

		internal int[] GetPartStyles()
		{
			return partStyles;
		}

		internal int GetLiteralLength()
		{
			return literalLength;
		}

		internal bool IsSimpleTemplate()
		{
			return parts.Length < 2;
		}

		/// <summary>
		/// Example: the template "Total: "@" units" gives the parts "Total: " and " units" and a
		/// literalLength of 13. Quoted text, the character after '\\' and plain characters are
		/// taken literally. An empty segment becomes a null part, and a trailing '*' or '_' with
		/// nothing after it is dropped.
		/// </summary>
		private void ParseTemplate(char[] chars, int start, int end)
		{
			ArrayList partList = new ArrayList(3);
			ArrayList partIndexList = null;
			ArrayList offsetList = null;
			ArrayList markList = null;
			StringBuilder stringBuilder = new StringBuilder(end - start);
			while (start < end)
			{
				switch (chars[start])
				{
				case '"':
					start++;
					while (start < end && chars[start] != '"')
					{
						stringBuilder.Append(chars[start]);
						start++;
					}
					break;
				// The character after '*' or '_' is packed into the mark with the current offset
				// and consumed rather than added to the literal; whether it was '*' is the boolean
				// passed to PackMark.
				case '*':
				case '_':
					if (start + 1 >= end)
					{
						break;
					}
					if (partIndexList == null)
					{
						partIndexList = new ArrayList(3);
						offsetList = new ArrayList(3);
						markList = new ArrayList(3);
					}
					partIndexList.Add(partList.Count);
					offsetList.Add(stringBuilder.Length);
					markList.Add(MarkedText.PackMark(chars[start] == '*', stringBuilder.Length, chars[start + 1]));
					start++;
					break;
				case '@':
					if (stringBuilder.Length > 0)
					{
						partList.Add(stringBuilder.ToString());
						stringBuilder.Length = 0;
					}
					else
					{
						partList.Add(null);
					}
					break;
				case '\\':
					start++;
					if (start < end)
					{
						stringBuilder.Append(chars[start]);
					}
					break;
				case '[':
					// aqbb returns the index to resume at, so the loop continues without the usual
					// increment.
					start = LocaleProvider.aqbb(chars, start, end, null, true);
					continue;
				default:
					stringBuilder.Append(chars[start]);
					break;
				}
				start++;
			}
			if (stringBuilder.Length > 0)
			{
				partList.Add(stringBuilder.ToString());
			}
			else
			{
				partList.Add(null);
			}
			// k '@' characters give k + 1 parts; null parts add nothing to literalLength.
			parts = new char[partList.Count][];
			literalLength = 0;
			for (int i = 0; i < parts.Length; i++)
			{
				object part = partList[i];
				if (part != null)
				{
					parts[i] = ((string)part).ToCharArray();
					literalLength += parts[i].Length;
				}
			}
			if (markList != null)
			{
				partStyles = new int[markList.Count];
				markPartIndexes = new int[partStyles.Length];
				markOffsets = new int[partStyles.Length];
				for (int j = 0; j < partStyles.Length; j++)
				{
					markPartIndexes[j] = (int)partIndexList[j];
					markOffsets[j] = (int)offsetList[j];
					partStyles[j] = (int)markList[j];
				}
			}
		}

		public override MarkedText FormatValue(RenderContext3 context, TypeCode typeCode, object value)
		{
			return FormatValueCore(context, typeCode, value, false);
		}

		internal MarkedText FormatValueCore(RenderContext3 context, TypeCode typeCode, object value, bool hideValue)
		{
			// Any base result whose kind is not None is returned unchanged.
			MarkedText result = base.FormatValue(context, typeCode, value);
			if (result.GetKind() != FormatKind.None)
			{
				return result;
			}
			switch (typeCode)
			{
			case TypeCode.DateTime:
				FormatNumber(context, this.bdfl((DateTime)value), result, hideValue);
				break;
			case TypeCode.Int32:
				FormatNumber(context, (double)(int)value, result, hideValue);
				break;
			case TypeCode.Double:
				FormatNumber(context, (double)value, result, hideValue);
				break;
			case TypeCode.Boolean:
				// Without context.aymv(), the boolean is shown as one of two pooled strings.
				FormatText(context, (context.aymv() == null) ? (((bool)value) ? StringPool.Lookup(-187751066) : StringPool.Lookup(-187751061)) : context.aymv().yon((bool)value), result, hideValue);
				break;
			default:
				FormatText(context, value.ToString(), result, hideValue);
				break;
			}
			return result;
		}

		/// <summary>
		/// For a simple template only the sign of the number matters. Otherwise the number is
		/// formatted by the formatter from LocaleProvider and inserted as text, or skipped entirely
		/// when hideValue is set.
		/// </summary>
		private void FormatNumber(RenderContext3 context, double value, MarkedText result, bool hideValue)
		{
			if (IsSimpleTemplate())
			{
				FormatSimple(result, value < 0.0);
			}
			else
			{
				FormatText(context, hideValue ? string.Empty : LocaleProvider.aqbd().bryy().FormatValue(context, TypeCode.Double, (object)value).GetText(), result, hideValue);
			}
		}

		private void FormatText(RenderContext3 context, string value, MarkedText result, bool hideValue)
		{
			// With no '@', a visible value replaces the template outright, dropping its marks and
			// colour.
			if (IsSimpleTemplate())
			{
				if (hideValue)
				{
					FormatSimple(result, false);
				}
				else
				{
					SetPlainText(result, value);
				}
			}
			else
			{
				if (partStyles != null)
				{
					result.SetMarks(partStyles);
				}
				char[] valueChars = (hideValue ? string.Empty : value).ToCharArray();
				// Example: with the parts "Total: " and " units" and the value "5", the buffer is
				// 13 + 1 * (2 - 1) = 14 characters, "Total: 5 units".
				char[] output = new char[literalLength + valueChars.Length * (parts.Length - 1)];
				writePosition = 0;
				markIndex = 0;
				AppendPart(output, 0, result);
				for (int i = 1; i < parts.Length; i++)
				{
					Array.Copy(valueChars, 0, output, writePosition, valueChars.Length);
					writePosition += valueChars.Length;
					AppendPart(output, i, result);
				}
				result.SetChars(FormatKind.Text, output);
			}
		}

		private void SetPlainText(MarkedText result, string value)
		{
			result.SetMarks(null);
			result.SetColor(Color.Empty);
			result.SetText(FormatKind.Text, value);
		}

		/// <summary>
		/// Shifts every mark one place right when a '-' is put in front of part 0. Example: the
		/// literal "kg" with a mark at offset 2 and a negative value gives "-kg" with the mark at
		/// 3. With no literal, the output is just "-".
		/// </summary>
		private void FormatSimple(MarkedText result, bool negative)
		{
			if (partStyles != null)
			{
				result.SetMarks(partStyles);
				for (int i = 0; i < partStyles.Length; i++)
				{
					result.SetMarkValue(i, negative ? (1 + markOffsets[i]) : markOffsets[i]);
				}
			}
			char[] array;
			if (negative)
			{
				if (parts[0] == null)
				{
					array = new char[1]
					{
						'-'
					};
				}
				else
				{
					array = new char[parts[0].Length + 1];
					Array.Copy(parts[0], 0, array, 1, parts[0].Length);
					array[0] = '-';
				}
			}
			else if (parts[0] == null)
			{
				array = MarkedText.EmptyChars;
			}
			else
			{
				array = parts[0];
			}
			result.SetChars(FormatKind.Text, array);
		}

		/// <summary>
		/// Marks for this part get their positions before its literal is copied, since their
		/// offsets count from the part's start. This works because markPartIndexes only grows in
		/// parse order; marks in null parts still get positions.
		/// </summary>
		private void AppendPart(char[] output, int partIndex, MarkedText result)
		{
			if (partStyles != null)
			{
				while (markIndex < markPartIndexes.Length && markPartIndexes[markIndex] == partIndex)
				{
					result.SetMarkValue(markIndex, writePosition + markOffsets[markIndex]);
					markIndex++;
				}
			}
			char[] array = parts[partIndex];
			if (array != null)
			{
				Array.Copy(array, 0, output, writePosition, array.Length);
				writePosition += array.Length;
			}
		}

		public override ValueType Priority()
		{
			return ValueType.Value;
		}

		/// <summary>
		/// Accepts every condition.
		/// </summary>
		public override bool CanHandle(Condition condition)
		{
			return true;
		}

		public override FormatKind Kind()
		{
			return FormatKind.Text;
		}
	}
}
