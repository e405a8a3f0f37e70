/*
 * Parses A1-style cell references and encodes them, along with range and defined-name text, into
 * binary formula tokens. TryParseColumn turns letters into a zero-based column. TryParseReference
 * splits text into an optional column part and an optional row part, each with its $ marker.
 * IsValidReference runs a stricter version of the same scan. EncodeFormula strips an optional
 * sheet prefix, then tries a range, a single cell and finally a defined name, writing
 * little-endian token bytes. EncodeArrayConstant splits comma-separated items, encodes each
 * through EncodeFormula and joins them into one length-prefixed buffer.
 */
using System.Text.RegularExpressions;

internal sealed class CellReferenceParser
{
	/// <summary>
	/// Reads up to three letters in base 26 with A=1, then subtracts one. For "AB": 0·26+1 = 1,
	/// then 1·26+2 = 28, minus one gives column 27. Only columns 0 to 16383 succeed. Each letter is
	/// offset by 65, so callers pass upper-case text.
	/// </summary>
	private static bool TryParseColumn(string text, out int column)
	{
		column = 0;
		if (text == null || text.Length > 3)
		{
			return false;
		}
		for (int i = 0; i < text.Length; i++)
		{
			if (char.IsLetter(text[i]))
			{
				column = column * 26 + text[i] - 65 + 1;
				continue;
			}
			return false;
		}
		if (column > 0)
		{
			column--;
		}
		if (column > 16383 || column < 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Scans the text once, taking one letter group and one digit group, each optionally preceded
	/// by $. Row and column come back zero-based, or -1 for a missing part. For example, "$B$3"
	/// gives column 1 and row 2, both absolute. The absolute flags are reset on entry.
	/// </summary>
	internal static bool TryParseReference(string text, out int row, out int column, ref bool rowAbsolute, ref bool columnAbsolute, ref bool noColumn, ref bool noRow)
	{
		row = -1;
		column = -1;
		rowAbsolute = false;
		columnAbsolute = false;
		if (text == null)
		{
			return false;
		}
		// Upper-casing lets lower-case column letters work with TryParseColumn's subtraction of
		// 'A'.
		text = text.ToUpper();
		char[] array = text.ToCharArray();
		int start = 0;
		for (int i = 0; i < array.Length; i++)
		{
			if (char.IsLetter(array[i]))
			{
				// A second letter group fails, so text such as "A1B" is rejected.
				if (column != -1)
				{
					return false;
				}
				start = i;
				if (i != 0 && array[i - 1] == '$')
				{
					columnAbsolute = true;
				}
				while (i < array.Length && char.IsLetter(array[i]))
				{
					i++;
				}
				if (!TryParseColumn(text.Substring(start, i - start), out column))
				{
					return false;
				}
				// Steps back one so that the for loop's increment lands on the first character
				// after the letters.
				if (i != array.Length)
				{
					i--;
				}
			}
			else if (char.IsDigit(array[i]))
			{
				if (row != -1)
				{
					return false;
				}
				start = i;
				if (i != 0 && array[i - 1] == '$')
				{
					rowAbsolute = true;
				}
				while (i < array.Length && char.IsDigit(array[i]))
				{
					i++;
				}
				// The row text must parse and be at least 1. It is then made zero-based and
				// limited to 1048575, which is row 1048576.
				if (!int.TryParse(text.Substring(start, i - start), out row) || row < 1)
				{
					return false;
				}
				row--;
				if (row > 1048575)
				{
					return false;
				}
				// The digits must end the text, so a column can never follow the row.
				if (i != array.Length)
				{
					return false;
				}
			}
			else
			{
				// The only other character allowed is $, and it may not be last or doubled.
				if (array[i] != '$')
				{
					return false;
				}
				if (i == array.Length - 1)
				{
					return false;
				}
				if (i != 0 && array[i - 1] == '$')
				{
					return false;
				}
			}
		}
		// noRow and noColumn are set only on success; an early false return leaves the caller's
		// values untouched.
		noRow = row == -1;
		noColumn = column == -1;
		return true;
	}

	/// <summary>
	/// Scans like TryParseReference but does not track $ flags. A column must be followed by a row.
	/// </summary>
	public static bool IsValidReference(string text)
	{
		if (text == null || text == string.Empty)
		{
			return false;
		}
		text = text.ToUpper();
		char[] array = text.ToCharArray();
		int start = 0;
		int column = -1;
		int row = -1;
		for (int i = 0; i < array.Length; i++)
		{
			if (char.IsLetter(array[i]))
			{
				if (column != -1)
				{
					return false;
				}
				start = i;
				while (i < array.Length && char.IsLetter(array[i]))
				{
					i++;
				}
				if (!TryParseColumn(text.Substring(start, i - start), out column))
				{
					return false;
				}
				// A column with no row after it, such as "B", fails here.
				if (i == array.Length)
				{
					return false;
				}
				i--;
			}
			else if (char.IsDigit(array[i]))
			{
				if (row != -1)
				{
					return false;
				}
				start = i;
				while (i < array.Length && char.IsDigit(array[i]))
				{
					i++;
				}
				if (!int.TryParse(text.Substring(start, i - start), out row))
				{
					return false;
				}
				row--;
				if (row > 1048575)
				{
					return false;
				}
				if (i != array.Length)
				{
					return false;
				}
			}
			else
			{
				if (array[i] != '$')
				{
					return false;
				}
				if (i == array.Length - 1)
				{
					return false;
				}
				if (i != 0 && array[i - 1] == '$')
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// The buffer starts with byte 41 and a two-byte length at offsets 1–2, filled in at the end.
	/// Each encoded item follows in turn, byte 16 comes after every item from the second on, and
	/// byte 21 closes the buffer when addParentheses is set. An empty item or one that fails to
	/// encode gives null with success false.
	/// </summary>
	internal static byte[] EncodeArrayConstant(Workbook3 workbook, int sheetIndex, string text, bool addParentheses, bool allowNames, out bool success)
	{
		success = true;
		string[] items = text.Split(',');
		for (int i = 0; i < items.Length; i++)
		{
			items[i] = items[i].Trim();
		}
		if (items.Length != 0 && items[0].Length != 0 && items[0][0] == '=')
		{
			items[0] = items[0].Substring(1);
		}
		// The first size allows 12 bytes per item plus the 3-byte header. The check in the loop
		// grows the buffer when the current item plus room for the remaining items would not fit.
		byte[] buffer = new byte[12 * items.Length + 3];
		buffer[0] = 41;
		int position = 3;
		for (int i = 0; i < items.Length; i++)
		{
			string item = items[i];
			if (item.Length == 0)
			{
				success = false;
				return null;
			}
			// forceExternal is true here, so each reference uses the token forms that carry an
			// extern index.
			byte[] encoded = EncodeFormula(workbook, sheetIndex, item, true, allowNames, true, out success);
			if (!success)
			{
				return null;
			}
			if (position + encoded.Length + 12 * (items.Length - i) + 1 > buffer.Length)
			{
				System.Array.Resize(ref buffer, position + encoded.Length + 12 * (items.Length - i) + 1);
			}
			System.Array.Copy(encoded, 0, buffer, position, encoded.Length);
			position += encoded.Length;
			if (i > 0)
			{
				buffer[position] = 16;
				position++;
			}
		}
		if (addParentheses)
		{
			buffer[position] = 21;
			position++;
		}
		// The stored length counts the bytes after the header, leaving out a closing 21. For
		// example, two 11-byte items with parentheses end at position 3+11+11+1+1 = 27, so 27−4 =
		// 23 is stored.
		System.Array.Copy(System.BitConverter.GetBytes((ushort)(position - (addParentheses ? 4 : 3))), 0, buffer, 1, 2);
		byte[] result = new byte[position];
		System.Array.Copy(buffer, 0, result, 0, position);
		return result;
	}

	/// <summary>
	/// formula must be non-empty because formula[0] is read. A leading = is removed, and a sheet
	/// prefix matching a pattern from StringPool is split off. Then, in order, a range, a single
	/// cell and a defined name are tried. A sheet prefix or forceExternal selects the token forms
	/// that carry a two-byte extern index.
	/// </summary>
	internal static byte[] EncodeFormula(Workbook3 workbook, int sheetIndex, string formula, bool forceExternal, bool allowNames, bool useNameData, out bool success)
	{
		int bookIndex = -1;
		int externIndex = -1;
		success = true;
		if (formula[0] == '=')
		{
			formula = formula.Substring(1);
		}
		Match match = new Regex(StringPool.Lookup(-187751250)).Match(formula);
		bool hasSheet = false;
		if (match.Success)
		{
			hasSheet = true;
			string text = formula.Substring(0, match.Index).Trim();
			// A quoted sheet name loses its quotes. An empty quoted name throws a SheetName error.
			if (text[0] == '\'' && text[text.Length - 1] == '\'')
			{
				text = text.Substring(1, text.Length - 2);
				if (text == null || text == string.Empty)
				{
					throw new FormulaException(ErrorKind.SheetName, StringPool.Lookup(-187809530));
				}
			}
			// bhpd returns the extern index, book index and sheet index in that order. An extern
			// index of -1 means the sheet name did not resolve.
			int[] sheetInfo = ReferenceFormatter.bhpd(workbook, text, false, -1);
			externIndex = sheetInfo[0];
			bookIndex = sheetInfo[1];
			int nameSheetIndex = sheetInfo[2];
			if (externIndex == -1)
			{
				throw new FormulaException(ErrorKind.SheetName, StringPool.Lookup(-187809530));
			}
			sheetIndex = nameSheetIndex;
			formula = formula.Substring(match.Index + 1).Trim();
		}
		else
		{
			// Without a sheet prefix, the current book and an extern index for the given
			// sheetIndex are used.
			bookIndex = workbook.bcwr();
			externIndex = workbook.bcwl().bzou(workbook.bcwr(), sheetIndex);
		}
		Match rangeMatch = new Regex(StringPool.Lookup(-187745934)).Match(formula);
		int row = 0;
		int column = 0;
		bool noColumn = false;
		bool noRow = false;
		NameEntry nameEntry;
		bool rowAbsolute = false;
		bool columnAbsolute = false;
		byte[] result;
		if (rangeMatch.Success)
		{
			if (hasSheet || forceExternal)
			{
				// The extern area token is byte 59, with the extern index at 1, first row at 3,
				// last row at 5, first column at 7 and last column at 9. A row over 65535 or a
				// column over 255 throws InvalidData.
				result = new byte[11];
				result[0] = 59;
				System.Array.Copy(System.BitConverter.GetBytes((ushort)externIndex), 0, result, 1, 2);
				if (TryParseReference(formula.Substring(0, rangeMatch.Index).Trim(), out row, out column, ref rowAbsolute, ref columnAbsolute, ref noColumn, ref noRow) && row <= ushort.MaxValue && column <= byte.MaxValue)
				{
					if (!noRow)
					{
						System.Array.Copy(System.BitConverter.GetBytes((ushort)row), 0, result, 3, 2);
					}
					if (!noColumn)
					{
						result[7] = (byte)column;
					}
				}
				else
				{
					throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187809308));
				}
				if (TryParseReference(formula.Substring(rangeMatch.Index + 1).Trim(), out row, out column, ref rowAbsolute, ref columnAbsolute, ref noColumn, ref noRow) && row <= ushort.MaxValue && column <= byte.MaxValue)
				{
					if (!noRow)
					{
						System.Array.Copy(System.BitConverter.GetBytes((ushort)row), 0, result, 5, 2);
					}
					else
					{
						// A missing row or column in the end part is written as all ones (0xFFFF
						// or 0xFF). In the start part a missing row or column stays zero.
						System.Array.Copy(System.BitConverter.GetBytes(ushort.MaxValue), 0, result, 5, 2);
					}
					if (!noColumn)
					{
						result[9] = (byte)column;
					}
					else
					{
						result[9] = byte.MaxValue;
					}
				}
				else
				{
					throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187809308));
				}
			}
			else
			{
				// The local area token is byte 37, with rows at offsets 1 and 3 and columns at
				// offsets 5 and 7, and no extern index.
				result = new byte[9];
				result[0] = 37;
				if (TryParseReference(formula.Substring(0, rangeMatch.Index).Trim(), out row, out column, ref rowAbsolute, ref columnAbsolute, ref noColumn, ref noRow))
				{
					if (!noRow)
					{
						System.Array.Copy(System.BitConverter.GetBytes((ushort)row), 0, result, 1, 2);
					}
					if (!noColumn)
					{
						result[5] = (byte)column;
					}
				}
				else
				{
					throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187809308));
				}
				if (TryParseReference(formula.Substring(rangeMatch.Index + 1).Trim(), out row, out column, ref rowAbsolute, ref columnAbsolute, ref noColumn, ref noRow))
				{
					if (!noRow)
					{
						System.Array.Copy(System.BitConverter.GetBytes((ushort)row), 0, result, 3, 2);
					}
					else
					{
						System.Array.Copy(System.BitConverter.GetBytes(ushort.MaxValue), 0, result, 3, 2);
					}
					if (!noColumn)
					{
						result[7] = (byte)column;
					}
					else
					{
						result[7] = byte.MaxValue;
					}
				}
				else
				{
					throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187809308));
				}
			}
			return result;
		}
		// A single cell needs both a row and a column that fit 16 and 8 bits. Otherwise the text
		// is tried as a defined name.
		if (TryParseReference(formula, out row, out column, ref rowAbsolute, ref columnAbsolute, ref noColumn, ref noRow) && !noColumn && !noRow && row <= ushort.MaxValue && column <= byte.MaxValue)
		{
			if (hasSheet || forceExternal)
			{
				result = new byte[7];
				// The extern cell token is byte 58, then the extern index, the row and the column.
				// The local form below is byte 36, then the row and the column.
				result[0] = 58;
				System.Array.Copy(System.BitConverter.GetBytes((ushort)externIndex), 0, result, 1, 2);
				System.Array.Copy(System.BitConverter.GetBytes((ushort)row), 0, result, 3, 2);
				result[5] = (byte)column;
			}
			else
			{
				result = new byte[5];
				result[0] = 36;
				System.Array.Copy(System.BitConverter.GetBytes((ushort)row), 0, result, 1, 2);
				result[3] = (byte)column;
			}
			return result;
		}
		// Without allowNames, text that is neither a range nor a cell gives null with success
		// false.
		if (!allowNames)
		{
			success = false;
			return null;
		}
		if (formula.Length > 0 && formula[0] == '\'')
		{
			// A name that starts with a quote loses its first and last characters.
			formula = formula.Substring(1, formula.Length - 2);
		}
		if (bookIndex == workbook.bcwr())
		{
			// A name in the current book is looked up by btys, scoped to sheetIndex. Lookup fails
			// with null if no entry is found or if the entry's bjev is null.
			int nameIndex = workbook.bcvx().btys(formula, sheetIndex, !hasSheet);
			if (nameIndex == -1)
			{
				success = false;
				return null;
			}
			nameEntry = workbook.bcvx()[nameIndex];
			if (nameEntry.bjev() == null)
			{
				success = false;
				return null;
			}
			// With a sheet prefix the token is byte 57 with the extern index and the one-based
			// name index. With useNameData the entry's own bjdx bytes are returned. Otherwise the
			// token is byte 35 with the one-based name index.
			if (hasSheet)
			{
				result = new byte[7];
				result[0] = 57;
				System.Array.Copy(System.BitConverter.GetBytes((ushort)externIndex), 0, result, 1, 2);
				// (ushort)nameIndex + 1 is promoted to int, so GetBytes yields four bytes, of
				// which only the low two are copied.
				System.Array.Copy(System.BitConverter.GetBytes((ushort)nameIndex + 1), 0, result, 3, 2);
			}
			else if (useNameData)
			{
				result = nameEntry.bjdx();
			}
			else
			{
				result = new byte[5];
				result[0] = 35;
				System.Array.Copy(System.BitConverter.GetBytes((ushort)nameIndex + 1), 0, result, 1, 2);
			}
		}
		else
		{
			// A name from another book is delegated to FormulaCompiler2.BuildNameToken.
			result = FormulaCompiler2.BuildNameToken(workbook, bookIndex, externIndex, sheetIndex, formula, TokenKind.cwre, CellFlags.csj);
		}
		return result;
	}
}
