/*
 * Turns loose lists of values into typed CellResult2 cells and converts between comma-separated
 * text and lists. FillCells and FillCellsWithHeader mark each value as number, text, error or
 * empty and append the results, in input order, to a list the caller supplies. ExpandMultiline
 * first splits values at newlines into several rows, and falls back to FillCells when no value has
 * more than one line. HasMultilineText tests that newline condition for string values, and
 * IsScalarNode falls back to it. SplitFields and ParseQuotedFields split text at commas with
 * different quoting rules, and ToBraceString goes the other way.
 */
using System;
using System.Collections;
using System.Text;
internal sealed class CsvHelper
{
	/// <summary>
	/// Returns true at the first string element that contains '\n'. Null elements and non-string
	/// elements are skipped, and a null list gives false.
	/// </summary>
	internal static bool HasMultilineText(ArrayList a)
	{
		if (a != null)
		{
			object o = null;
			foreach (object item in a)
			{
				if (item != null)
				{
					o = item;
					if (o is string && ((string)o).IndexOf('\n') != -1)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Only when the formula bytes parse to a cell is that cell resolved through ValueFactory2 and
	/// tested. A resolved cell that passes pvj and whose area token fails both brjx and brjy gives
	/// true, unless some non-null value is not a string. Every other resolved cell gives false.
	/// </summary>
	internal static bool IsScalarNode(CellExpression a, EvalContext b)
	{
		if (a.formulaBytes != null)
		{
			Cell2 cell = ControlLookup.CreateFromBytes((EvalContext2)b, a.formulaBytes, 0, -1);
			if (cell != null)
			{
				cell = ValueFactory2.ResolveFinalReference(cell, b);
				if (cell.pvj())
				{
					AreaToken area = ((ReferenceOperand2)(object)cell).bmhx();
					if (!area.brjx() && !area.brjy())
					{
						if (a.GetValues() != null && a.GetValues().Count > 0)
						{
							foreach (object item in a.GetValues())
							{
								if (item != null && !(item is string))
								{
									return false;
								}
							}
						}
						return true;
					}
				}
				return false;
			}
		}
		// Reached when there are no formula bytes or they parse to null, so the answer depends
		// only on whether some value spans several lines.
		return HasMultilineText(a.GetValues());
	}

	internal static void FillCells(ArrayList a, string b, ArrayList e, bool g)
	{
		FillCellsWithHeader(a, b, e, g, false);
	}

	/// <summary>
	/// Each item yields exactly one cell, added to e before it is classified, so e keeps the input
	/// order. Doubles and ints are numbers. A DateTime goes through ToString. Any other item is
	/// cast to string. A null or empty text becomes Empty with bgpg set. Flag g lets
	/// numeric-looking text be parsed into a double.
	/// </summary>
	internal static void FillCellsWithHeader(ArrayList a, string b, ArrayList e, bool g, bool r)
	{
		if (a != null)
		{
			object o = null;
			foreach (object item in a)
			{
				o = item;
				CellResult2 cellResult = new CellResult2(o, 0, b);
				e.Add(cellResult);
				if (!(o is double) && !(o is int))
				{
					string text = null;
					text = ((!(o is DateTime)) ? ((string)o) : o.ToString());
					if (text == null || text.Length == 0)
					{
						cellResult.bgpi = CellKind3.Empty;
						cellResult.bgpg = true;
					}
					else if (ColorConverter.sxe(text))
					{
						cellResult.bgpi = CellKind3.Error;
						// Only with r set, and only for the exact pooled marker string, the error
						// cell also gets bgpg and a blank value: 0.0 when g is set, otherwise an
						// empty string.
						if (r && o is string && (string)o == StringPool.Lookup(-187720498))
						{
							cellResult.bgpg = true;
							cellResult.bgpc = (g ? 0.0 : ((object)string.Empty));
						}
					}
					else if (g && NumericText.IsNumericFormat(text))
					{
						cellResult.bgpc = StringConverter.ParseDouble(text);
						cellResult.bgpi = CellKind3.Number;
					}
					else
					{
						cellResult.bgpi = CellKind3.Text;
					}
				}
				else
				{
					cellResult.bgpi = CellKind3.Number;
				}
			}
		}
	}

	/// <summary>
	/// Builds '{' followed by the elements joined by commas, then the pooled closing text. A null
	/// element is written as pooled text.
	/// </summary>
	internal static string ToBraceString(ArrayList a)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append('{');
		for (int i = 0; i < a.Count; i++)
		{
			object obj = a[i];
			if (obj == null)
			{
				stringBuilder.Append(StringPool.Lookup(-187720498));
			}
			else if (obj is double)
			{
				double num = (double)obj;
				// Whole doubles that fit in an int print without a fraction, so 3.0 gives "3",
				// while 2.5 or 1e12 go through NumericText.ToText.
				if (num == Math.Floor(num) && num >= int.MinValue && num <= int.MaxValue)
				{
					stringBuilder.Append((int)num);
				}
				else
				{
					stringBuilder.Append(NumericText.ToText(num));
				}
			}
			else
			{
				stringBuilder.Append((string)obj);
			}
			stringBuilder.Append(',');
		}
		// Drops the trailing comma. An empty list has no comma, so nothing is cut.
		return stringBuilder.ToString(0, stringBuilder.Length - (a.Count > 0 ? 1 : 0)) + StringPool.Lookup(-187720493);
	}

	/// <summary>
	/// Splits at commas outside single-quoted spans. Each apostrophe toggles the quoted state, and
	/// the apostrophes stay in the pieces, so "a,'b,c',d" gives "a", "'b,c'" and "d".
	/// </summary>
	internal static string[] SplitFields(string a)
	{
		ArrayList arrayList = new ArrayList();
		char[] array = a.ToCharArray();
		int i = 0;
		int num = 0;
		bool flag = false;
		for (; i < array.Length; i++)
		{
			char c = array[i];
			if (c == '\'')
			{
				flag = !flag;
			}
			if (!flag && c == ',')
			{
				arrayList.Add(new string(array, num, i - num));
				num = i + 1;
			}
		}
		// With no split comma, the input comes back as its only element, unchanged.
		if (arrayList.Count == 0)
		{
			return new string[1] { a };
		}
		arrayList.Add(new string(array, num, array.Length - num));
		string[] array2 = new string[arrayList.Count];
		for (int j = 0; j < arrayList.Count; j++)
		{
			array2[j] = (string)arrayList[j];
		}
		return array2;
	}

	/// <summary>
	/// Splits every non-null item at '\n', and contentCount becomes the largest line count.
	/// seriesName is used only on the single-line path.
	/// </summary>
	internal static ArrayList ExpandMultiline(ArrayList arList, string seriesName, bool isRow, bool convStrBoolCellNull, ref int contentCount)
	{
		contentCount = 1;
		string[][] array = new string[arList.Count][];
		for (int i = 0; i < arList.Count; i++)
		{
			if (arList[i] != null)
			{
				string text = arList[i].ToString();
				array[i] = text.Split('\n');
				if (array[i] != null && contentCount < array[i].Length)
				{
					contentCount = array[i].Length;
				}
			}
		}
		if (contentCount == 1)
		{
			ArrayList arrayList = new ArrayList();
			FillCells(arList, seriesName, arrayList, true);
			return arrayList;
		}
		ArrayList arrayList2 = new ArrayList();
		for (int j = 0; j < contentCount; j++)
		{
			arrayList2.Add(new ArrayList());
		}
		for (int k = 0; k < array.Length; k++)
		{
			if (array[k] == null)
			{
				for (int l = 0; l < contentCount; l++)
				{
					ArrayList obj = (ArrayList)arrayList2[l];
					CellResult2 item = new CellResult2(null, 0, null);
					obj.Add(item);
				}
				continue;
			}
			// Rows fill in reverse: an item's first line goes to the last row, and missing lines
			// leave empty cells in the lower-index rows. For "a\nb" and "c", row 1 gets a and c,
			// and row 0 gets b and an empty cell.
			for (int num = contentCount - 1; num >= 0; num--)
			{
				int num2 = contentCount - 1 - num;
				if (num2 < array[k].Length)
				{
					string text2 = array[k][num2];
					CellResult2 cellResult = new CellResult2(text2, 0, null);
					((ArrayList)arrayList2[num]).Add(cellResult);
					if (text2 != null)
					{
						if (ColorConverter.sxe(text2))
						{
							cellResult.bgpi = CellKind3.Error;
						}
						else
						{
							cellResult.bgpi = CellKind3.Text;
						}
					}
				}
				else
				{
					CellResult2 item2 = new CellResult2(null, 0, null);
					((ArrayList)arrayList2[num]).Add(item2);
				}
			}
		}
		return arrayList2;
	}

	/// <summary>
	/// Parses comma-separated fields. A double-quoted field keeps the text between its quotes and
	/// skips anything after the closing quote up to the next comma. Leading spaces of unquoted
	/// fields are skipped, and every field is trimmed.
	/// </summary>
	internal static ArrayList ParseQuotedFields(string a)
	{
		ArrayList arrayList = new ArrayList();
		int num = 0;
		for (int i = 0; i < a.Length; i++)
		{
			if (a[i] == '"')
			{
				i++;
				num = i;
				while (i < a.Length)
				{
					if (a[i] != '"')
					{
						i++;
						continue;
					}
					string text = a.Substring(num, i - num);
					if (text == string.Empty)
					{
						arrayList.Add(StringPool.Lookup(-187721598));
					}
					else
					{
						arrayList.Add(text.Trim());
					}
					i++;
					for (; i < a.Length; i++)
					{
						if (a[i] == ',')
						{
							break;
						}
					}
					break;
				}
			}
			else if (a[i] != ' ')
			{
				num = i;
				if (a[i] == ',')
				{
					// A comma at a field start records an empty field as the pooled placeholder,
					// and a final trailing comma adds one more. For "\"x\", y," the result is x, y
					// and the placeholder.
					arrayList.Add(StringPool.Lookup(-187721598));
					if (i == a.Length - 1)
					{
						arrayList.Add(StringPool.Lookup(-187721598));
					}
					continue;
				}
				i++;
				if (i == a.Length)
				{
					string value = a.Substring(num, i - num);
					arrayList.Add(value.Trim());
				}
				else
				{
					while (i < a.Length)
					{
						if (a[i] == ',')
						{
							string value2 = a.Substring(num, i - num);
							arrayList.Add(value2.Trim());
							if (i == a.Length - 1)
							{
								arrayList.Add(StringPool.Lookup(-187721598));
							}
							break;
						}
						else if (i == a.Length - 1)
						{
							string value3 = a.Substring(num, i - num + 1);
							arrayList.Add(value3.Trim());
						}
						i++;
					}
				}
			}
		}
		return arrayList;
	}
}
