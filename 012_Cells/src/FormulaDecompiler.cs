using System;
using System.Collections;
using System.Data;
using System.Text;
using Aspose.Cells;

/// <summary>
/// useBrackets is kept between calls, so a caller that changes it affects every later call on the
/// same instance.
/// </summary>
internal sealed class FormulaDecompiler
{
	private StringBuilder builder;

	/// <summary>
	/// Supplies the defined-name table read by AppendName and token 57, the extern mappings used
	/// for sheets and external books, and the sheet count that GetSheetName checks a sheet index
	/// against.
	/// </summary>
	[Tracked]
	private readonly Workbook3 workbook;

	/// <summary>
	/// Length of the token part of data for the current call, or 0 when the stream runs to the end
	/// of data.
	/// </summary>
	private int tokenLength;

	/// <summary>
	/// Read cursor for array-constant values, which sit after the token part. AppendArray advances
	/// it across each array it reads, so several arrays in one formula consume their values in
	/// token order. A value of 0 also tells the main loop that the end of the token part is
	/// unknown.
	/// </summary>
	private int dataPosition;

	/// <summary>
	/// When true, cell and area references are wrapped in a pair of pooled texts and 3D references
	/// in '[' and ']', and error references use different pooled texts than when false.
	/// </summary>
	internal bool useBrackets = true;

	internal FormulaDecompiler(Workbook3 workbook)
	{
		builder = new StringBuilder();
		this.workbook = workbook;
	}

	/// <summary>
	/// Writes a defined name for tokens 35, 67 and 99. The 16-bit value at offset is 1-based, so a
	/// stored 3 selects entry 2 of workbook.bcvx(), and that entry's bjed() text is appended. A
	/// stored 0 gives index -1.
	/// </summary>
	private void AppendName(byte[] data, int offset)
	{
		int index = BitConverter.ToUInt16(data, offset) - 1;
		NameEntry entry = workbook.bcvx()[index];
		builder.Append(entry.bjed());
	}

	internal string Decompile(int start, byte[] data, int rowOffset, int columnOffset, bool shiftRelative)
	{
		return DecompileTokens(start, -1, data, rowOffset, columnOffset, shiftRelative);
	}

	/// <summary>
	/// Walks the tokens from start, appending operands and inserting operators and function names,
	/// then returns the text with '=' in front. It returns null for tokens 1 and 2, for unknown
	/// token bytes, and for an external name whose definition fails aofy(). rowOffset and
	/// columnOffset move relative references, and shiftRelative decides whether tokens 37 and 59
	/// apply them.
	/// </summary>
	internal string DecompileTokens(int start, int length, byte[] data, int rowOffset, int columnOffset, bool shiftRelative)
	{
		int position = start;
		// An explicit length fixes the token part as start up to start+length, and array values
		// begin right after it. Example: start 10 and length 6 decode bytes 10 to 15 and read
		// arrays from byte 16.
		if (length != -1)
		{
			tokenLength = length;
			dataPosition = position + length;
		}
		else if (position == -1)
		{
			// Prefix mode: bytes 0 and 1 hold the token length and tokens begin at byte 2.
			// Example: a prefix of 5 decodes bytes 2 to 6, with array values from byte 7.
			position = 2;
			tokenLength = BitConverter.ToUInt16(data, 0);
			dataPosition = position + tokenLength;
		}
		else
		{
			// Unknown length: the loop runs until data ends, and dataPosition stays 0 until an
			// array token sets it.
			tokenLength = 0;
			dataPosition = 0;
		}
		// end is captured before the loop, so array tokens that move dataPosition do not move it.
		// In the unknown-length mode end stays 0, so once an array token makes dataPosition
		// nonzero, the check below stops the loop before the next token.
		int end = dataPosition;
		builder.Remove(0, builder.Length);
		bool sheetDeleted = false;
		// Stack of builder offsets, one for each operand or finished subexpression, each marking
		// where that piece's text starts. Operators insert before the entry of the operand they
		// bind to and pop the entries they consume. Inserting at an offset moves only text at or
		// after it, so entries pushed earlier with smaller offsets keep pointing at their own
		// text.
		ArrayList starts = new ArrayList();
		while (true)
		{
			// Stops at the end of data in every mode, even when the declared length runs past it.
			if (position >= data.Length)
			{
				break;
			}
			if (dataPosition != 0 && position >= end)
			{
				break;
			}
			byte token = data[position];
			switch (token)
			{
			// Tokens 1 and 2 have no rendering here, so the whole formula is given up as null.
			case 1:
			case 2:
				return null;
			// Binary operators 3 to 17 share one pattern. The operator text goes in front of the
			// right operand, at the top stack entry, and that entry is popped, so the left
			// operand's entry now marks the whole expression. Example: integer tokens 1 and 2
			// leave "12" with stack [0,1]; '+' inserted at offset 1 gives "1+2" and stack [0]. An
			// empty stack makes the ArrayList indexer throw ArgumentOutOfRangeException.
			case 3:
			{
				int index = (int)starts[starts.Count - 1];
				builder.Insert(index, '+');
				starts.RemoveAt(starts.Count - 1);
				position++;
				break;
			}
			case 4:
			{
				int index = (int)starts[starts.Count - 1];
				builder.Insert(index, '-');
				starts.RemoveAt(starts.Count - 1);
				position++;
				break;
			}
			case 5:
			{
				int index = (int)starts[starts.Count - 1];
				builder.Insert(index, '*');
				starts.RemoveAt(starts.Count - 1);
				position++;
				break;
			}
			case 6:
			{
				int index = (int)starts[starts.Count - 1];
				builder.Insert(index, '/');
				starts.RemoveAt(starts.Count - 1);
				position++;
				break;
			}
			case 7:
			{
				int index = (int)starts[starts.Count - 1];
				builder.Insert(index, '^');
				starts.RemoveAt(starts.Count - 1);
				position++;
				break;
			}
			case 8:
			{
				int index = (int)starts[starts.Count - 1];
				builder.Insert(index, '&');
				starts.RemoveAt(starts.Count - 1);
				position++;
				break;
			}
			case 9:
			{
				int index = (int)starts[starts.Count - 1];
				builder.Insert(index, '<');
				starts.RemoveAt(starts.Count - 1);
				position++;
				break;
			}
			// Tokens 10, 12 and 14 to 17 insert pooled text instead of a single character, but
			// otherwise they pop and advance exactly like the single-character operators.
			case 10:
			{
				int index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187797897));
				starts.RemoveAt(starts.Count - 1);
				position++;
				break;
			}
			case 11:
			{
				int index = (int)starts[starts.Count - 1];
				builder.Insert(index, '=');
				starts.RemoveAt(starts.Count - 1);
				position++;
				break;
			}
			case 12:
			{
				int index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187797890));
				starts.RemoveAt(starts.Count - 1);
				position++;
				break;
			}
			case 13:
			{
				int index = (int)starts[starts.Count - 1];
				builder.Insert(index, '>');
				starts.RemoveAt(starts.Count - 1);
				position++;
				break;
			}
			case 14:
			{
				int index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187794871));
				starts.RemoveAt(starts.Count - 1);
				position++;
				break;
			}
			case 15:
			{
				int index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187746057));
				starts.RemoveAt(starts.Count - 1);
				position++;
				break;
			}
			case 16:
			{
				int index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187793979));
				starts.RemoveAt(starts.Count - 1);
				position++;
				break;
			}
			case 17:
			{
				int index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187745934));
				starts.RemoveAt(starts.Count - 1);
				position++;
				break;
			}
			// Tokens 18 and 19 are prefix operators. Their text goes before the top operand, and
			// the entry is kept because it now marks the start of the prefixed expression.
			case 18:
			{
				int index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187705453));
				position++;
				break;
			}
			case 19:
			{
				int index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187815500));
				position++;
				break;
			}
			// Token 20 is postfix, so it only appends. The top entry already covers the operand
			// and goes on covering it.
			case 20:
				builder.Append('%');
				position++;
				break;
			// Token 21 wraps the top operand. It inserts the same pooled text that follows
			// function names in front of the operand and appends ')', and the entry stays as the
			// start of the wrapped text.
			case 21:
			{
				int index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187749581));
				builder.Append(')');
				position++;
				break;
			}
			// Pushes an entry without writing any text, which gives later operators or functions a
			// zero-length operand at the current end.
			case 22:
				starts.Add(builder.Length);
				position++;
				break;
			// String literal layout: the token, a length byte counting characters, a flag byte,
			// then the characters. Any exception while reading, such as an index past the end of
			// data, is rethrown as a FormulaException.
			case 23:
				try
				{
					position++;
					byte textLength = data[position];
					string text;
					// Flag 0 means one byte per character. Each byte goes into the low byte of a
					// UTF-16 unit whose high byte stays zero, so textLength bytes become
					// 2*textLength bytes for Encoding.Unicode to decode.
					if (data[position + 1] == 0)
					{
						byte[] bytes = new byte[2 * textLength];
						for (int j = 0; j < 2 * textLength; j++)
						{
							if (j % 2 == 0)
							{
								byte ch = data[j / 2 + position + 2];
								if (ch != 0)
								{
									bytes[j] = ch;
								}
								else
								{
									// A zero byte in the compressed text is written as 44, a
									// comma, so no NUL character reaches the formula.
									bytes[j] = 44;
								}
							}
						}
						text = Encoding.Unicode.GetString(bytes, 0, bytes.Length);
						// The cursor was on the length byte, so skipping the length and flag bytes
						// plus textLength one-byte characters lands on the next token. Example: a
						// 3-character literal whose token byte is at 20 puts the next token at 26.
						position += textLength + 2;
					}
					else
					{
						// Any other flag means two bytes per character, read directly from the
						// bytes after the flag byte.
						text = Encoding.Unicode.GetString(data, position + 2, 2 * textLength);
						position += 2 * textLength + 2;
					}
					// The entry points at the opening quote, so an operator or function inserted
					// in front of this literal later lands before the quote.
					starts.Add(builder.Length);
					builder.Append('"');
					if (!string.IsNullOrEmpty(text))
					{
						// Before the literal is written, occurrences of one pooled text inside it
						// are replaced with another. An empty literal skips this step and produces
						// two adjacent quotes.
						text = text.Replace(StringPool.Lookup(-187751795), StringPool.Lookup(-187751711));
						builder.Append(text);
					}
					builder.Append('"');
				}
				catch
				{
					throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187793971));
				}
				break;
			// Attribute tokens may change the text or only move the cursor. ProcessAttribute takes
			// the position by reference so that it can advance past data of variable length.
			case 25:
				position++;
				ProcessAttribute(data, ref position, starts);
				break;
			// Error constant: one code byte, formatted by ErrorValue.FormatCode, for two bytes in
			// all.
			case 28:
				starts.Add(builder.Length);
				position++;
				builder.Append(ErrorValue.FormatCode(data[position]));
				position++;
				break;
			// Boolean constant: a zero byte selects one pooled text and any nonzero byte selects
			// the other. AppendArray maps its boolean cells onto the same two texts.
			case 29:
				position++;
				starts.Add(builder.Length);
				if (data[position] == 0)
				{
					builder.Append(StringPool.Lookup(-187751061));
				}
				else
				{
					builder.Append(StringPool.Lookup(-187751066));
				}
				position++;
				break;
			// 16-bit unsigned integer constant, so values run from 0 to 65535, for three bytes in
			// all.
			case 30:
			{
				ushort value = BitConverter.ToUInt16(data, position + 1);
				starts.Add(builder.Length);
				builder.Append(StringConverter.IntToText(value));
				position += 3;
				break;
			}
			// An eight-byte double follows the token. Positive values of 1E+21 or more, and values
			// whose magnitude is at most 1E-21 (0 included), use
			// StringConverter.DoubleToInvariantText. Every other value, including negatives below
			// -1E+21, uses NumericText.ToText.
			case 31:
			{
				double number = BitConverter.ToDouble(data, position + 1);
				starts.Add(builder.Length);
				if (number >= 1E+21 || Math.Abs(number) <= 1E-21)
				{
					builder.Append(StringConverter.DoubleToInvariantText(number));
				}
				else
				{
					builder.Append(NumericText.ToText(number));
				}
				position += 9;
				break;
			}
			// Array constant. Seven bytes after the token are not read here. The values come from
			// the data region at dataPosition, which AppendArray advances.
			case 32:
			case 64:
			case 96:
				// With no known token length, the array values are taken to start right after the
				// token byte.
				if (dataPosition == 0)
				{
					dataPosition = position + 1;
				}
				AppendArray(data, starts);
				position += 8;
				break;
			// Fixed-argument function: a 16-bit function id follows the token, so the token takes
			// three bytes. AppendFunction knows the argument count of each id from its own cases.
			case 33:
			case 65:
			case 97:
				position++;
				AppendFunction(data, position, starts);
				position += 2;
				break;
			// Variable-argument function: an argument-count byte and a 16-bit function id follow
			// the token, for four bytes in all.
			case 34:
			case 66:
			case 98:
				position++;
				AppendVarFunction(data, position, starts);
				position += 3;
				break;
			// Defined name: the entry is pushed before the name is written. The token takes five
			// bytes, and AppendName reads the first two after the token byte.
			case 35:
			case 67:
			case 99:
				starts.Add(builder.Length);
				position++;
				AppendName(data, position);
				position += 4;
				break;
			// Cell reference of five bytes, whose row, column and flags FormatCell reads. They are
			// printed as stored, with no row or column offset applied.
			case 36:
			case 68:
			case 100:
				starts.Add(builder.Length);
				position++;
				if (useBrackets)
				{
					builder.Append(StringPool.Lookup(-187793957) + FormatCell(data, position) + StringPool.Lookup(-187794014));
				}
				else
				{
					builder.Append(FormatCell(data, position));
				}
				position += 4;
				break;
			// Area reference of nine bytes. Whether its relative corners move by rowOffset and
			// columnOffset depends on the caller's shiftRelative.
			case 37:
			case 69:
			case 101:
				starts.Add(builder.Length);
				position++;
				if (useBrackets)
				{
					builder.Append(StringPool.Lookup(-187793957) + FormatArea(data, position, rowOffset, columnOffset, shiftRelative) + StringPool.Lookup(-187794014));
				}
				else
				{
					builder.Append(FormatArea(data, position, rowOffset, columnOffset, shiftRelative));
				}
				position += 8;
				break;
			// These token bytes carry nothing that is rendered here. The cursor skips the token
			// and six more bytes without writing text or pushing an entry.
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
				position += 7;
				break;
			// Skipped as three bytes, with no text and no stack entry.
			case 41:
			case 73:
			case 105:
				position += 3;
				break;
			// Error cell reference: an entry is pushed and one of two pooled texts is written,
			// chosen by useBrackets, for five bytes in all.
			case 42:
			case 74:
			case 106:
				starts.Add(builder.Length);
				if (useBrackets)
				{
					builder.Append(StringPool.Lookup(-187794006));
				}
				else
				{
					builder.Append(StringPool.Lookup(-187793992));
				}
				position += 5;
				break;
			// Error area reference: the same choice of text as token 42, for nine bytes in all.
			// When useBrackets is false, this token, token 42 and the deleted-sheet 3D forms all
			// write the same pooled text.
			case 43:
			case 75:
			case 107:
				starts.Add(builder.Length);
				if (useBrackets)
				{
					builder.Append(StringPool.Lookup(-187794033));
				}
				else
				{
					builder.Append(StringPool.Lookup(-187793992));
				}
				position += 9;
				break;
			// Area reference like token 37, except that shiftRelative is forced on, so its
			// relative corners always move by the row and column offsets.
			case 45:
			case 77:
			case 109:
				starts.Add(builder.Length);
				position++;
				if (useBrackets)
				{
					builder.Append(StringPool.Lookup(-187793957) + FormatArea(data, position, rowOffset, columnOffset, true) + StringPool.Lookup(-187794014));
				}
				else
				{
					builder.Append(FormatArea(data, position, rowOffset, columnOffset, true));
				}
				position += 8;
				break;
			// Relative cell reference. Unlike token 36, FormatRelativeCell always moves the
			// relative parts by the offsets.
			case 44:
			case 76:
			case 108:
				starts.Add(builder.Length);
				position++;
				if (useBrackets)
				{
					builder.Append(StringPool.Lookup(-187793957) + FormatRelativeCell(data, position, rowOffset, columnOffset) + StringPool.Lookup(-187794014));
				}
				else
				{
					builder.Append(FormatRelativeCell(data, position, rowOffset, columnOffset));
				}
				position += 4;
				break;
			// External name: a 16-bit extern index, a 16-bit 1-based name index and two more
			// bytes, for seven bytes in all. The extern index is mapped through
			// workbook.bcwl().bzow to a position in workbook.bcwu().
			case 57:
			case 89:
			case 121:
			{
				starts.Add(builder.Length);
				position++;
				int externIndex = BitConverter.ToUInt16(data, position);
				int bookIndex = workbook.bcwl().bzow(externIndex);
				NameDefinition definition = null;
				// A definition is used only when the list exists and the position is below its
				// count. A definition whose aofx() is true is dropped, so the name is read from
				// the workbook's own name table.
				if (workbook.bcwu() != null && bookIndex < workbook.bcwu().Count)
				{
					definition = workbook.bcwu()[bookIndex];
					if (definition.aofx())
					{
						definition = null;
					}
				}
				position += 2;
				int nameIndex = BitConverter.ToUInt16(data, position);
				if (definition == null)
				{
					// The same 1-based lookup as AppendName.
					NameEntry entry = workbook.bcvx()[nameIndex - 1];
					builder.Append(entry.bjed());
				}
				else
				{
					// A definition that fails aofy() makes the whole formula null rather than
					// leaving a gap in it.
					if (!definition.aofy())
					{
						return null;
					}
					// External names are taken from the definition's aofu() list at the 1-based
					// index and written in upper case.
					CellReference3 externalName = (CellReference3)definition.aofu()[nameIndex - 1];
					builder.Append(externalName.apdr().ToUpper());
				}
				// The 4 covers the name index and the two bytes after it, which completes the
				// seven-byte token.
				position += 4;
				break;
			}
			// 3D cell reference: a 16-bit extern index followed by the same four cell bytes as
			// token 36, for seven bytes in all. It is written as sheet text, '.', then cell text,
			// optionally inside square brackets.
			case 58:
			case 90:
			case 122:
			{
				starts.Add(builder.Length);
				position++;
				if (useBrackets)
				{
					builder.Append('[');
				}
				// When the extern index does not resolve to a sheet, one pooled text replaces both
				// the sheet text and the cell, but the cursor still moves past all the bytes.
				string sheetName = GetSheetName(data, position, out sheetDeleted);
				if (sheetDeleted)
				{
					position += 2;
					builder.Append(StringPool.Lookup(-187793992));
				}
				else
				{
					builder.Append(sheetName);
					builder.Append('.');
					position += 2;
					builder.Append(FormatCell(data, position));
				}
				if (useBrackets)
				{
					builder.Append(']');
				}
				position += 4;
				break;
			}
			// 3D area reference: the extern index, then the eight area bytes, for eleven bytes in
			// all. The area follows the caller's shiftRelative.
			case 59:
			case 91:
			case 123:
			{
				starts.Add(builder.Length);
				position++;
				if (useBrackets)
				{
					builder.Append('[');
				}
				string sheetName = GetSheetName(data, position, out sheetDeleted);
				if (sheetDeleted)
				{
					position += 2;
					builder.Append(StringPool.Lookup(-187793992));
				}
				else
				{
					builder.Append(sheetName);
					builder.Append('.');
					position += 2;
					builder.Append(FormatArea(data, position, rowOffset, columnOffset, shiftRelative));
				}
				if (useBrackets)
				{
					builder.Append(']');
				}
				position += 8;
				break;
			}
			// 3D error cell reference: writes the deleted-reference text, optionally in brackets,
			// and skips seven bytes without reading the extern index.
			case 60:
			case 92:
			case 124:
				starts.Add(builder.Length);
				position++;
				if (useBrackets)
				{
					builder.Append('[');
				}
				builder.Append(StringPool.Lookup(-187793992));
				if (useBrackets)
				{
					builder.Append(']');
				}
				position += 6;
				break;
			// 3D error area reference: the same output as token 60, for eleven bytes in all.
			case 61:
			case 93:
			case 125:
				starts.Add(builder.Length);
				position++;
				if (useBrackets)
				{
					builder.Append('[');
				}
				builder.Append(StringPool.Lookup(-187793992));
				if (useBrackets)
				{
					builder.Append(']');
				}
				position += 10;
				break;
			// Any other token byte makes the formula null. The loop does not know that token's
			// size, so it cannot resume past it.
			default:
				return null;
			}
		}
		// The '=' is put in front only after all tokens are decoded, so it shifts no offsets that
		// were still in use.
		builder.Insert(0, '=');
		starts = null;
		return builder.ToString();
	}

	/// <summary>
	/// Writes an array constant between braces from the values at dataPosition. These start with a
	/// column-count byte and a 16-bit row count, both stored minus one, followed by the cells row
	/// by row, each cell beginning with a type byte. Columns are separated by ',' and rows by ';'.
	/// Example: stored counts 1 and 0 give 2 columns and 1 row, so the numbers 1.5 and 2 give
	/// {1.5,2}.
	/// </summary>
	private void AppendArray(byte[] data, ArrayList starts)
	{
		// The entry is pushed at the opening brace, so the array acts as a single operand for
		// later operators and functions.
		starts.Add(builder.Length);
		builder.Append('{');
		int columns = data[dataPosition] + 1;
		dataPosition++;
		int rows = BitConverter.ToUInt16(data, dataPosition) + 1;
		dataPosition += 2;
		for (int i = 0; i < rows; i++)
		{
			for (int j = 0; j < columns; j++)
			{
				switch (data[dataPosition])
				{
				// Type 0 is an empty cell. Only the separator is written, and the cursor skips the
				// type byte and eight data bytes.
				case 0:
					dataPosition += 9;
					if (j != columns - 1)
					{
						builder.Append(',');
					}
					continue;
				// The number is appended with invariant-culture formatting, so its decimal
				// separator never collides with the column separator.
				case 1:
					dataPosition++;
					builder.Append(BitConverter.ToDouble(data, dataPosition).ToString(System.Globalization.CultureInfo.InvariantCulture));
					dataPosition += 8;
					if (j != columns - 1)
					{
						builder.Append(',');
					}
					continue;
				// Type 2 is a string: a 16-bit character count, a flag byte, then the characters.
				// A zero count still skips the count and flag bytes and writes an empty pair of
				// quotes.
				case 2:
				{
					dataPosition++;
					int length = BitConverter.ToUInt16(data, dataPosition);
					builder.Append('"');
					if (length != 0)
					{
						string text = null;
						if (data[dataPosition + 2] == 0)
						{
							// Flag 0 means one byte per character, decoded as ISO-8859-1, so the
							// cursor moves by the count. Otherwise the characters are UTF-16 and
							// the cursor moves by twice the count. Example: 4 one-byte characters
							// move the cursor 3 + 4 = 7 bytes from the count.
							text = Encoding.GetEncoding("iso-8859-1").GetString(data, dataPosition + 3, length);
							dataPosition += 3 + length;
						}
						else
						{
							text = Encoding.Unicode.GetString(data, dataPosition + 3, length * 2);
							dataPosition += 3 + length * 2;
						}
						if (!string.IsNullOrEmpty(text))
						{
							// Makes the same replacement of one pooled text by another as for
							// literals in the token stream.
							text = text.Replace(StringPool.Lookup(-187751795), StringPool.Lookup(-187751711));
						}
						builder.Append(text);
					}
					else
					{
						dataPosition += 3;
					}
					builder.Append('"');
					if (j != columns - 1)
					{
						builder.Append(',');
					}
					continue;
				}
				// Type 4 is a boolean held in the byte after the type byte. Only the value 1
				// selects the text that token 29 writes for nonzero; any other byte selects the
				// text for zero. Nine bytes in all.
				case 4:
					builder.Append((data[dataPosition + 1] == 1) ? StringPool.Lookup(-187751066) : StringPool.Lookup(-187751061));
					if (j != columns - 1)
					{
						builder.Append(',');
					}
					dataPosition += 9;
					continue;
				// Type 16 is an error code held in the byte after the type byte, formatted like
				// token 28, for nine bytes in all.
				case 16:
					builder.Append(ErrorValue.FormatCode(data[dataPosition + 1]));
					if (j != columns - 1)
					{
						builder.Append(',');
					}
					dataPosition += 9;
					continue;
				// Any other type byte writes nothing and leaves dataPosition where it is, so the
				// next cell reads the same type byte again.
				default:
					continue;
				}
			}
			// ';' goes between rows only and never after the last one, which matches the ',' rule
			// for columns.
			if (i != rows - 1)
			{
				builder.Append(';');
			}
		}
		builder.Append('}');
	}

	/// <summary>
	/// Handles the attribute token with the cursor on its kind byte and leaves the cursor on the
	/// next token. Only kinds 4 and 16 get special handling; any other kind takes three bytes and
	/// writes nothing.
	/// </summary>
	private void ProcessAttribute(byte[] data, ref int position, ArrayList starts)
	{
		byte kind = data[position];
		if (kind == 4)
		{
			// Kind 4 moves three bytes past the kind byte, reads a 16-bit count there, and jumps
			// forward that many bytes from the count's own position. It writes no text.
			position += 3;
			int skip = BitConverter.ToUInt16(data, position);
			position += skip;
			return;
		}
		if (kind == 16)
		{
			// Kind 16 wraps the top operand. It inserts in front of the operand the pooled text
			// that var function id 4 also uses and appends ')'. The entry is kept and now marks
			// the wrapped call.
			int index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187794020));
			builder.Append(')');
			position += 3;
			return;
		}
		position += 3;
	}

	/// <summary>
	/// Writes a 0-based column number as one or two letters by splitting it into column/26 and
	/// column%26. Examples: 0 gives A, 25 gives Z, 26 gives AA, 27 gives AB and 255 gives IV. The
	/// leading letter is 64 + high so that a high part of 1 gives 'A'.
	/// </summary>
	private void AppendColumnLetters(byte column, StringBuilder target)
	{
		byte high = (byte)(column / 26);
		byte low = (byte)(column % 26);
		if (high > 0)
		{
			char first = (char)(high + 64);
			char second = (char)(low + 65);
			target.Append(first);
			target.Append(second);
		}
		else
		{
			target.Append((char)(low + 65));
		}
	}

	/// <summary>
	/// Resolves the sheet part of a 3D reference. The 16-bit extern index at offset is mapped
	/// through workbook.bcwl().bzox to a sheet index, and ReferenceFormatter.bhpd produces the text
	/// from the extern index.
	/// </summary>
	private string GetSheetName(byte[] data, int offset, out bool deleted)
	{
		deleted = false;
		int externIndex = BitConverter.ToUInt16(data, offset);
		int sheetIndex = workbook.bcwl().bzox(externIndex);
		// An index below 0, or one not below workbook.Count, sets deleted. Both callers then write
		// their own deleted-reference text instead of the text returned here.
		if (sheetIndex < 0 || sheetIndex >= workbook.Count)
		{
			deleted = true;
			return StringPool.Lookup(-187722323);
		}
		return ReferenceFormatter.bhpd(externIndex, workbook, 0, (Hashtable)null);
	}

	/// <summary>
	/// Renders an area from eight bytes at offset: first row at 0, last row at 2, first column at 4
	/// with its flags at 5, and last column at 6 with its flags at 7. In each flags byte, 0x80
	/// marks a relative row and 0x40 a relative column. Relative parts move by the offsets only
	/// when shiftRelative is set. The two corners are joined by ':' then '.'.
	/// </summary>
	private string FormatArea(byte[] data, int offset, int rowOffset, int columnOffset, bool shiftRelative)
	{
		ushort firstRow = BitConverter.ToUInt16(data, offset);
		byte firstColumn = data[offset + 4];
		int shiftedRow;
		// Shifted rows wrap past 65535 back to 0. Example: row 65530 with rowOffset 10 gives 65540
		// - 65536 = 4. Columns wrap the same way past 255, so column 250 with offset 10 gives 4.
		if (firstRow + rowOffset > 65535)
		{
			shiftedRow = firstRow + rowOffset - 65535 - 1;
		}
		else
		{
			shiftedRow = firstRow + rowOffset;
		}
		int shiftedColumn;
		if (firstColumn + columnOffset > 255)
		{
			shiftedColumn = firstColumn + columnOffset - 255 - 1;
		}
		else
		{
			shiftedColumn = firstColumn + columnOffset;
		}
		StringBuilder text = new StringBuilder();
		bool rowAbsolute = true;
		bool columnAbsolute = true;
		if ((data[offset + 5] & 0x80) != 0)
		{
			rowAbsolute = false;
			if (shiftRelative)
			{
				firstRow = (ushort)shiftedRow;
			}
		}
		if ((data[offset + 5] & 0x40) != 0)
		{
			columnAbsolute = false;
			if (shiftRelative)
			{
				firstColumn = (byte)shiftedColumn;
			}
		}
		// Whole-column test, made on the first row after any shift: a first row of 0 and a stored
		// last row of 65535 print only column letters. Example: columns 2 and 3, both absolute,
		// give $C:.$D. The first row's own flag does not affect the output here.
		if (firstRow == 0)
		{
			ushort lastRow = BitConverter.ToUInt16(data, offset + 2);
			if (lastRow == ushort.MaxValue)
			{
				if (columnAbsolute)
				{
					text.Append('$');
				}
				AppendColumnLetters(firstColumn, text);
				text.Append(':');
				text.Append('.');
				// The flags are read again from the last corner, so the '$' before the second
				// column depends on that corner alone.
				rowAbsolute = true;
				columnAbsolute = true;
				if ((data[offset + 7] & 0x80) != 0)
				{
					rowAbsolute = false;
				}
				if ((data[offset + 7] & 0x40) != 0)
				{
					columnAbsolute = false;
				}
				// The last column is moved by the offset when it is relative and shiftRelative is
				// set.
				byte lastColumn = data[offset + 6];
				shiftedColumn = lastColumn;
				if (columnAbsolute)
				{
					text.Append('$');
				}
				else if (shiftRelative)
				{
					if (lastColumn + columnOffset > 255)
					{
						shiftedColumn = lastColumn + columnOffset - 255 - 1;
					}
					else
					{
						shiftedColumn = lastColumn + columnOffset;
					}
				}
				AppendColumnLetters((byte)shiftedColumn, text);
				return text.ToString();
			}
		}
		// Whole-row test, reached only when the area is not a whole column: a first column of 0
		// after any shift and a stored last column of 255 print only 1-based row numbers. Example:
		// rows 4 and 4, both absolute, give $5:.$5. An area that covers both whole rows and whole
		// columns takes the branch above, giving $A:.$IV with absolute columns.
		if (firstColumn == 0)
		{
			byte lastColumn = data[offset + 6];
			if (lastColumn == byte.MaxValue)
			{
				if (rowAbsolute)
				{
					text.Append('$');
				}
				text.Append(firstRow + 1);
				text.Append(':');
				text.Append('.');
				rowAbsolute = true;
				columnAbsolute = true;
				if ((data[offset + 7] & 0x80) != 0)
				{
					rowAbsolute = false;
				}
				if ((data[offset + 7] & 0x40) != 0)
				{
					columnAbsolute = false;
				}
				if (rowAbsolute)
				{
					text.Append('$');
				}
				// A relative last row is moved by the offset when shiftRelative is set.
				ushort lastRow = BitConverter.ToUInt16(data, offset + 2);
				if (!rowAbsolute && shiftRelative)
				{
					lastRow = (ushort)((lastRow + rowOffset > 65535) ? lastRow + rowOffset - 65535 - 1 : lastRow + rowOffset);
				}
				text.Append(lastRow + 1);
				return text.ToString();
			}
		}
		// General case: the row, column and absolute flags of each corner go to
		// DateConverter3.bbyy, and the text it returns forms each half.
		string first = DateConverter3.bbyy(firstRow, firstColumn, rowAbsolute, columnAbsolute);
		text.Append(first);
		text.Append(':');
		text.Append('.');
		// The last corner is shifted under the same wrap rules but uses the flags at offset 7, so
		// each corner decides its own relative parts.
		ushort secondRow = BitConverter.ToUInt16(data, offset + 2);
		byte secondColumn = data[offset + 6];
		if (secondRow + rowOffset > 65535)
		{
			shiftedRow = secondRow + rowOffset - 65535 - 1;
		}
		else
		{
			shiftedRow = secondRow + rowOffset;
		}
		if (secondColumn + columnOffset > 255)
		{
			shiftedColumn = secondColumn + columnOffset - 255 - 1;
		}
		else
		{
			shiftedColumn = secondColumn + columnOffset;
		}
		rowAbsolute = true;
		columnAbsolute = true;
		if ((data[offset + 7] & 0x80) != 0)
		{
			rowAbsolute = false;
			if (shiftRelative)
			{
				secondRow = (ushort)shiftedRow;
			}
		}
		if ((data[offset + 7] & 0x40) != 0)
		{
			columnAbsolute = false;
			if (shiftRelative)
			{
				secondColumn = (byte)shiftedColumn;
			}
		}
		string second = DateConverter3.bbyy(secondRow, secondColumn, rowAbsolute, columnAbsolute);
		text.Append(second);
		return text.ToString();
	}

	/// <summary>
	/// Renders a single cell from the row at offset, the column at offset+2 and the flags at
	/// offset+3. Relative parts (0x40 for the column, 0x80 for the row) always use the shifted
	/// value, with the same wrap rules as FormatArea. Absolute parts keep the stored value and get
	/// a '$'. Example: row 3 marked relative with rowOffset 2 passes 5 to DateConverter3.bbza.
	/// </summary>
	private string FormatRelativeCell(byte[] data, int offset, int rowOffset, int columnOffset)
	{
		ushort row = BitConverter.ToUInt16(data, offset);
		byte column = data[offset + 2];
		int shiftedRow;
		if (row + rowOffset > 65535)
		{
			shiftedRow = row + rowOffset - 65535 - 1;
		}
		else
		{
			shiftedRow = row + rowOffset;
		}
		int shiftedColumn;
		if (column + columnOffset > 255)
		{
			shiftedColumn = column + columnOffset - 255 - 1;
		}
		else
		{
			shiftedColumn = column + columnOffset;
		}
		byte flags = data[offset + 3];
		StringBuilder text = new StringBuilder();
		if ((flags & 0x40) == 0)
		{
			text.Append('$');
			DateConverter3.bbyy(text, column);
		}
		else
		{
			DateConverter3.bbyy(text, shiftedColumn);
		}
		if ((flags & 0x80) == 0)
		{
			text.Append('$');
			text.Append(DateConverter3.bbza(row));
		}
		else
		{
			text.Append(DateConverter3.bbza(shiftedRow));
		}
		return text.ToString();
	}

	/// <summary>
	/// Renders a cell from the same four bytes as FormatRelativeCell but never applies an offset.
	/// The flags only decide which parts are absolute before DateConverter3.bbyy builds the text.
	/// </summary>
	private string FormatCell(byte[] data, int offset)
	{
		ushort row = BitConverter.ToUInt16(data, offset);
		byte column = data[offset + 2];
		bool rowAbsolute = true;
		bool columnAbsolute = true;
		byte flags = data[offset + 3];
		if ((flags & 0x40) != 0)
		{
			columnAbsolute = false;
		}
		if ((flags & 0x80) != 0)
		{
			rowAbsolute = false;
		}
		return DateConverter3.bbyy(row, column, rowAbsolute, columnAbsolute);
	}

	/// <summary>
	/// Renders a var-argument call with id 255, where the operand below the arguments is the called
	/// name, pushed earlier by a name token. The count byte includes that name, so count - 1
	/// arguments are joined with ';' and the opening text goes before the first argument. Example:
	/// stack [0,1,2] over FXY with count 3 puts ';' at 2 and the opening text at 1 and leaves stack
	/// [0], then ')' is appended.
	/// </summary>
	private void AppendCustomFunction(byte[] data, int offset, ArrayList starts)
	{
		int argumentCount = data[offset] - 1;
		int i = 1;
		// Separators are inserted from the top entry downward, so each insertion lands after the
		// entries still to be used and does not shift them.
		while (i < argumentCount)
		{
			int index = (int)starts[starts.Count - i];
			builder.Insert(index, ';');
			i++;
		}
		int first = starts.Count - argumentCount;
		int start;
		// With no real arguments there is no stacked start to use, so the opening text goes at
		// the current end and the name entry stays the start of the call.
		if (first < starts.Count)
		{
			start = (int)starts[first];
		}
		else
		{
			start = builder.Length;
		}
		builder.Insert(start, StringPool.Lookup(-187749581));
		// Removes the argument entries but keeps the name's entry, which now marks the whole call.
		// When only the name is counted, nothing is removed.
		if (data[offset] - 1 > 0)
		{
			starts.RemoveRange(starts.Count - data[offset] + 1, data[offset] - 1);
		}
		builder.Append(')');
	}

	/// <summary>
	/// Renders a var-argument call: the byte at offset is the argument count and the next two bytes
	/// are the function id. Arguments are joined with ';' from the top down, the function text is
	/// inserted before the first argument, every entry except that argument's is popped, and ')' is
	/// appended. Example: count 3 over stack [a,b,c] puts ';' at c and then at b and the text at a,
	/// leaving stack [a].
	/// </summary>
	private void AppendVarFunction(byte[] data, int offset, ArrayList starts)
	{
		ushort functionId = BitConverter.ToUInt16(data, offset + 1);
		if (functionId == 255)
		{
			AppendCustomFunction(data, offset, starts);
			return;
		}
		for (int i = 1; i < data[offset]; i++)
		{
			int index = (int)starts[starts.Count - i];
			builder.Insert(index, ';');
		}
		int first = starts.Count - data[offset];
		int start;
		// A count of 0 leaves first equal to Count, so the call is written at the end and gets a
		// new entry of its own.
		if (first < starts.Count)
		{
			start = (int)starts[first];
		}
		else
		{
			start = builder.Length;
			starts.Add(start);
		}
		// Each listed id inserts fixed pooled text, and ids 13 and 204 insert the same text. Other
		// ids fall back to FunctionInfo.
		switch (functionId)
		{
		case 0:
			builder.Insert(start, StringPool.Lookup(-187794335));
			break;
		case 1:
			builder.Insert(start, StringPool.Lookup(-187794316));
			break;
		case 4:
			builder.Insert(start, StringPool.Lookup(-187794020));
			break;
		case 5:
			builder.Insert(start, StringPool.Lookup(-187794306));
			break;
		case 6:
			builder.Insert(start, StringPool.Lookup(-187797918));
			break;
		case 7:
			builder.Insert(start, StringPool.Lookup(-187797607));
			break;
		case 8:
			builder.Insert(start, StringPool.Lookup(-187794353));
			break;
		case 9:
			builder.Insert(start, StringPool.Lookup(-187794352));
			break;
		case 11:
			builder.Insert(start, StringPool.Lookup(-187794394));
			break;
		case 12:
			builder.Insert(start, StringPool.Lookup(-187794389));
			break;
		case 13:
			builder.Insert(start, StringPool.Lookup(-187794370));
			break;
		case 14:
			builder.Insert(start, StringPool.Lookup(-187794420));
			break;
		case 28:
			builder.Insert(start, StringPool.Lookup(-187794413));
			break;
		case 29:
			builder.Insert(start, StringPool.Lookup(-187794207));
			break;
		case 36:
			builder.Insert(start, StringPool.Lookup(-187794188));
			break;
		case 37:
			builder.Insert(start, StringPool.Lookup(-187794183));
			break;
		case 46:
			builder.Insert(start, StringPool.Lookup(-187794237));
			break;
		case 49:
			builder.Insert(start, StringPool.Lookup(-187794220));
			break;
		case 50:
			builder.Insert(start, StringPool.Lookup(-187794214));
			break;
		case 51:
			builder.Insert(start, StringPool.Lookup(-187794263));
			break;
		case 52:
			builder.Insert(start, StringPool.Lookup(-187794241));
			break;
		case 56:
			builder.Insert(start, StringPool.Lookup(-187794291));
			break;
		case 57:
			builder.Insert(start, StringPool.Lookup(-187794281));
			break;
		case 59:
			builder.Insert(start, StringPool.Lookup(-187794279));
			break;
		case 62:
			builder.Insert(start, StringPool.Lookup(-187793566));
			break;
		case 64:
			builder.Insert(start, StringPool.Lookup(-187793545));
			break;
		case 70:
			builder.Insert(start, StringPool.Lookup(-187793542));
			break;
		case 78:
			builder.Insert(start, StringPool.Lookup(-187793589));
			break;
		case 82:
			builder.Insert(start, StringPool.Lookup(-187793575));
			break;
		case 100:
			builder.Insert(start, StringPool.Lookup(-187793617));
			break;
		case 101:
			builder.Insert(start, StringPool.Lookup(-187793603));
			break;
		case 102:
			builder.Insert(start, StringPool.Lookup(-187793662));
			break;
		case 109:
			builder.Insert(start, StringPool.Lookup(-187793645));
			break;
		case 115:
			builder.Insert(start, StringPool.Lookup(-187793436));
			break;
		case 116:
			builder.Insert(start, StringPool.Lookup(-187793432));
			break;
		case 120:
			builder.Insert(start, StringPool.Lookup(-187793409));
			break;
		case 124:
			builder.Insert(start, StringPool.Lookup(-187793463));
			break;
		case 125:
			builder.Insert(start, StringPool.Lookup(-187793443));
			break;
		case 144:
			builder.Insert(start, StringPool.Lookup(-187793503));
			break;
		case 148:
			builder.Insert(start, StringPool.Lookup(-187793494));
			break;
		case 169:
			builder.Insert(start, StringPool.Lookup(-187793478));
			break;
		case 183:
			builder.Insert(start, StringPool.Lookup(-187793528));
			break;
		case 193:
			builder.Insert(start, StringPool.Lookup(-187797811));
			break;
		case 194:
			builder.Insert(start, StringPool.Lookup(-187793511));
			break;
		case 197:
			builder.Insert(start, StringPool.Lookup(-187793811));
			break;
		case 204:
			builder.Insert(start, StringPool.Lookup(-187794370));
			break;
		case 216:
			builder.Insert(start, StringPool.Lookup(-187793808));
			break;
		case 219:
			builder.Insert(start, StringPool.Lookup(-187793852));
			break;
		case 220:
			builder.Insert(start, StringPool.Lookup(-187793835));
			break;
		case 227:
			builder.Insert(start, StringPool.Lookup(-187793830));
			break;
		case 228:
			builder.Insert(start, StringPool.Lookup(-187793880));
			break;
		case 269:
			builder.Insert(start, StringPool.Lookup(-187793862));
			break;
		case 270:
			builder.Insert(start, StringPool.Lookup(-187793912));
			break;
		case 272:
			builder.Insert(start, StringPool.Lookup(-187793896));
			break;
		case 317:
			builder.Insert(start, StringPool.Lookup(-187793687));
			break;
		case 318:
			builder.Insert(start, StringPool.Lookup(-187793667));
			break;
		case 319:
			builder.Insert(start, StringPool.Lookup(-187793728));
			break;
		case 320:
			builder.Insert(start, StringPool.Lookup(-187793711));
			break;
		case 321:
			builder.Insert(start, StringPool.Lookup(-187793754));
			break;
		case 322:
			builder.Insert(start, StringPool.Lookup(-187793739));
			break;
		case 323:
			builder.Insert(start, StringPool.Lookup(-187793735));
			break;
		case 324:
			builder.Insert(start, StringPool.Lookup(-187793779));
			break;
		case 329:
			builder.Insert(start, StringPool.Lookup(-187793776));
			break;
		case 330:
			builder.Insert(start, StringPool.Lookup(-187797139));
			break;
		case 336:
			builder.Insert(start, StringPool.Lookup(-187797135));
			break;
		case 344:
			builder.Insert(start, StringPool.Lookup(-187797182));
			break;
		case 345:
			builder.Insert(start, StringPool.Lookup(-187797166));
			break;
		case 354:
			builder.Insert(start, StringPool.Lookup(-187797215));
			break;
		case 358:
			builder.Insert(start, StringPool.Lookup(-187797196));
			break;
		case 359:
			builder.Insert(start, StringPool.Lookup(-187797248));
			break;
		case 361:
			builder.Insert(start, StringPool.Lookup(-187797229));
			break;
		case 363:
			builder.Insert(start, StringPool.Lookup(-187797021));
			break;
		case 364:
			builder.Insert(start, StringPool.Lookup(-187797001));
			break;
		case 366:
			builder.Insert(start, StringPool.Lookup(-187797052));
			break;
		case 367:
			builder.Insert(start, StringPool.Lookup(-187797046));
			break;
		default:
		{
			// An id that FunctionInfo.sfm does not know leaves the separators in place, pops
			// nothing and appends no ')'. Decoding of the formula continues.
			FunctionInfo info = FunctionInfo.sfm(functionId);
			if (info == null)
			{
				return;
			}
			// Known ids are written as info.seq followed by the same opening text used for custom
			// calls.
			builder.Insert(start, info.seq + StringPool.Lookup(-187749581));
			break;
		}
		}
		// count - 1 entries come off the top, which leaves the first argument's entry to stand for
		// the call.
		if (data[offset] - 1 > 0)
		{
			starts.RemoveRange(starts.Count - data[offset] + 1, data[offset] - 1);
		}
		builder.Append(')');
	}

	/// <summary>
	/// Renders a fixed-argument call from the 16-bit id at offset. Each case knows its argument
	/// count: it joins that many top operands with ';', inserts the function text before the first,
	/// and leaves one entry for the call, after which ')' is appended at the end. Zero-argument ids
	/// push the current end and append their text. Cases with a count check return early, writing
	/// nothing and no ')', when the stack is too short; one-argument cases have no such check.
	/// </summary>
	private void AppendFunction(byte[] data, int offset, ArrayList starts)
	{
		ushort functionId = BitConverter.ToUInt16(data, offset);
		int index;
		switch (functionId)
		{
		// Ids not listed in the outer switch are handled here, and the outer cases follow the same
		// patterns.
		default:
			switch (functionId)
			{
			// One argument: the text goes before the top operand, whose entry is unchanged and now
			// marks the call.
			case 163:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187796838));
				break;
			case 164:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187796117));
				break;
			// Two arguments: ';' goes before the second argument and the text before the first.
			// The second argument's entry is popped, and the top is rewritten with the first
			// argument's offset, which it already holds.
			case 165:
			{
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187796101));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			}
			case 184:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187796146));
				break;
			// Three arguments, removing the two entries below the top. The top entry left behind
			// belongs to the last argument, so the reassignment that follows is what makes the top
			// mark the start of the call. Example: stack [a,b,c] becomes [c] and then [a].
			case 189:
			{
				if (starts.Count < 3)
				{
					return;
				}
				for (int i = 1; i < 3; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 3];
				builder.Insert(index, StringPool.Lookup(-187796142));
				starts.RemoveRange(starts.Count - 3, 2);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			}
			case 190:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187796190));
				break;
			case 195:
			{
				if (starts.Count < 3)
				{
					return;
				}
				for (int i = 1; i < 3; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 3];
				builder.Insert(index, StringPool.Lookup(-187796163));
				starts.RemoveRange(starts.Count - 3, 2);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			}
			case 196:
			{
				if (starts.Count < 3)
				{
					return;
				}
				for (int i = 1; i < 3; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 3];
				builder.Insert(index, StringPool.Lookup(-187796222));
				starts.RemoveRange(starts.Count - 3, 2);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			}
			case 198:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187796207));
				break;
			case 199:
			{
				if (starts.Count < 3)
				{
					return;
				}
				for (int i = 1; i < 3; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 3];
				builder.Insert(index, StringPool.Lookup(-187796000));
				starts.RemoveRange(starts.Count - 3, 2);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			}
			case 212:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187795983));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			case 213:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187796026));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			case 214:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187796015));
				break;
			case 215:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187796006));
				break;
			// No arguments: the current end becomes a new entry and the text is appended there.
			case 221:
				index = builder.Length;
				builder.Append(StringPool.Lookup(-187796054));
				starts.Add(index);
				break;
			case 229:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187796039));
				break;
			case 230:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187796083));
				break;
			case 231:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187796079));
				break;
			case 232:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187796379));
				break;
			case 233:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187796376));
				break;
			case 234:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187796353));
				break;
			case 235:
			{
				if (starts.Count < 3)
				{
					return;
				}
				for (int i = 1; i < 3; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 3];
				builder.Insert(index, StringPool.Lookup(-187796414));
				starts.RemoveRange(starts.Count - 3, 2);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			}
			// Like the two-argument pattern but without rewriting the top. The entry left there
			// belongs to the first argument, so the result is the same.
			case 252:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187796394));
				starts.RemoveAt(starts.Count - 1);
				break;
			// Four arguments: separators go before the top three operands, the text goes before
			// the fourth operand from the top, and the three entries above it are popped.
			case 273:
			{
				if (starts.Count < 4)
				{
					return;
				}
				for (int i = 1; i < 4; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 4];
				builder.Insert(index, StringPool.Lookup(-187796447));
				starts.RemoveRange(starts.Count - 3, 3);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			}
			case 274:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187796432));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			case 275:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187796479));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			case 276:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187796457));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			// Three arguments, popping the top two entries, which already leaves the first
			// argument's entry on top. The rewrite that follows stores the same value.
			case 277:
			{
				if (starts.Count < 3)
				{
					return;
				}
				for (int i = 1; i < 3; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 3];
				builder.Insert(index, StringPool.Lookup(-187796251));
				starts.RemoveRange(starts.Count - 2, 2);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			}
			case 278:
			{
				if (starts.Count < 3)
				{
					return;
				}
				for (int i = 1; i < 3; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 3];
				builder.Insert(index, StringPool.Lookup(-187796233));
				starts.RemoveRange(starts.Count - 2, 2);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			}
			case 279:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187796282));
				break;
			case 280:
			{
				if (starts.Count < 3)
				{
					return;
				}
				for (int i = 1; i < 3; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 3];
				builder.Insert(index, StringPool.Lookup(-187796278));
				starts.RemoveRange(starts.Count - 2, 2);
				break;
			}
			case 281:
			{
				if (starts.Count < 3)
				{
					return;
				}
				for (int i = 1; i < 3; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 3];
				builder.Insert(index, StringPool.Lookup(-187796315));
				starts.RemoveRange(starts.Count - 2, 2);
				break;
			}
			case 282:
			{
				if (starts.Count < 3)
				{
					return;
				}
				for (int i = 1; i < 3; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 3];
				builder.Insert(index, StringPool.Lookup(-187796312));
				starts.RemoveRange(starts.Count - 2, 2);
				break;
			}
			case 283:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187796292));
				break;
			case 284:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187796350));
				break;
			case 286:
			{
				if (starts.Count < 4)
				{
					return;
				}
				for (int i = 1; i < 4; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 4];
				builder.Insert(index, StringPool.Lookup(-187796323));
				starts.RemoveRange(starts.Count - 3, 3);
				break;
			}
			case 287:
			{
				if (starts.Count < 3)
				{
					return;
				}
				for (int i = 1; i < 3; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 3];
				builder.Insert(index, StringPool.Lookup(-187795604));
				starts.RemoveRange(starts.Count - 2, 2);
				break;
			}
			case 285:
			{
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187795588));
				starts.RemoveAt(starts.Count - 1);
				break;
			}
			case 288:
			{
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187795645));
				starts.RemoveAt(starts.Count - 1);
				break;
			}
			case 289:
			{
				if (starts.Count < 4)
				{
					return;
				}
				for (int i = 1; i < 4; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 4];
				builder.Insert(index, StringPool.Lookup(-187795632));
				starts.RemoveRange(starts.Count - 3, 3);
				break;
			}
			case 290:
			{
				if (starts.Count < 3)
				{
					return;
				}
				for (int i = 1; i < 3; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 3];
				builder.Insert(index, StringPool.Lookup(-187795667));
				starts.RemoveRange(starts.Count - 2, 2);
				break;
			}
			case 291:
			{
				if (starts.Count < 3)
				{
					return;
				}
				for (int i = 1; i < 3; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 3];
				builder.Insert(index, StringPool.Lookup(-187795650));
				starts.RemoveRange(starts.Count - 2, 2);
				break;
			}
			case 292:
			{
				if (starts.Count < 3)
				{
					return;
				}
				for (int i = 1; i < 3; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 3];
				builder.Insert(index, StringPool.Lookup(-187795700));
				starts.RemoveRange(starts.Count - 2, 2);
				break;
			}
			case 293:
			{
				if (starts.Count < 4)
				{
					return;
				}
				for (int i = 1; i < 4; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 4];
				builder.Insert(index, StringPool.Lookup(-187795688));
				starts.RemoveRange(starts.Count - 3, 3);
				break;
			}
			case 294:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187795480));
				break;
			case 295:
			{
				if (starts.Count < 3)
				{
					return;
				}
				for (int i = 1; i < 3; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 3];
				builder.Insert(index, StringPool.Lookup(-187795461));
				starts.RemoveRange(starts.Count - 2, 2);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			}
			case 296:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187795512));
				break;
			case 297:
			{
				if (starts.Count < 3)
				{
					return;
				}
				for (int i = 1; i < 3; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 3];
				builder.Insert(index, StringPool.Lookup(-187795496));
				starts.RemoveRange(starts.Count - 2, 2);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			}
			case 298:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187795531));
				break;
			case 299:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187795522));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			case 300:
			{
				if (starts.Count < 3)
				{
					return;
				}
				for (int i = 1; i < 3; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 3];
				builder.Insert(index, StringPool.Lookup(-187795572));
				starts.RemoveRange(starts.Count - 2, 2);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			}
			case 301:
			{
				if (starts.Count < 3)
				{
					return;
				}
				for (int i = 1; i < 3; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 3];
				builder.Insert(index, StringPool.Lookup(-187795555));
				starts.RemoveRange(starts.Count - 2, 2);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			}
			case 302:
			{
				if (starts.Count < 4)
				{
					return;
				}
				for (int i = 1; i < 4; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 4];
				builder.Insert(index, StringPool.Lookup(-187795872));
				starts.RemoveRange(starts.Count - 3, 3);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			}
			case 303:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187795855));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			case 304:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187795898));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			case 305:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187795882));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			case 306:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187795930));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			case 307:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187795913));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			case 308:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187795963));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			case 309:
			{
				if (starts.Count < 3)
				{
					return;
				}
				for (int i = 1; i < 3; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 3];
				builder.Insert(index, StringPool.Lookup(-187795960));
				starts.RemoveRange(starts.Count - 2, 2);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			}
			case 310:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187795944));
				starts.RemoveAt(starts.Count - 1);
				break;
			case 311:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187795729));
				starts.RemoveAt(starts.Count - 1);
				break;
			case 312:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187795714));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			case 313:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187795761));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			case 314:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187795760));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			case 315:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187795801));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			case 316:
			{
				if (starts.Count < 4)
				{
					return;
				}
				for (int i = 1; i < 4; i++)
				{
					index = (int)starts[starts.Count - i];
					builder.Insert(index, ';');
				}
				index = (int)starts[starts.Count - 4];
				builder.Insert(index, StringPool.Lookup(-187795798));
				starts.RemoveRange(starts.Count - 3, 3);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			}
			case 325:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187797597));
				starts.RemoveAt(starts.Count - 1);
				break;
			case 326:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187797578));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			case 327:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187795783));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			case 328:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187795831));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			case 331:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187795813));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			case 332:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187807381));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			case 337:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187807361));
				starts.RemoveAt(starts.Count - 1);
				break;
			case 342:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187807422));
				break;
			case 343:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187807405));
				break;
			case 346:
				if (starts.Count < 2)
				{
					return;
				}
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, ';');
				index = (int)starts[starts.Count - 2];
				builder.Insert(index, StringPool.Lookup(-187797847));
				starts.RemoveAt(starts.Count - 1);
				if (starts.Count > 0)
				{
					starts[starts.Count - 1] = index;
				}
				break;
			case 347:
				index = (int)starts[starts.Count - 1];
				builder.Insert(index, StringPool.Lookup(-187807456));
				break;
			// Ids not covered by the switch use FunctionInfo.sfm. info.ses is taken as the number
			// of stacked operands, and info.seq plus the opening text as the function text. An id
			// that sfm does not know writes nothing and no ')'.
			default:
			{
				FunctionInfo info = FunctionInfo.sfm(functionId);
				if (info != null)
				{
					// When fewer operands are stacked than info.ses, the builder and the stack are
					// left untouched.
					if (starts.Count < info.ses)
					{
						return;
					}
					for (int i = 1; i < info.ses; i++)
					{
						index = (int)starts[starts.Count - i];
						builder.Insert(index, ';');
					}
					// With info.ses 0, the call is written at the end and pushed as a new entry.
					// Otherwise the first argument's offset is used and, after the extra entries
					// are removed, written back on top.
					index = info.ses > 0 ? (int)starts[starts.Count - info.ses] : builder.Length;
					builder.Insert(index, info.seq + StringPool.Lookup(-187749581));
					if (info.ses > 1)
					{
						starts.RemoveRange(starts.Count - info.ses + 1, info.ses - 1);
					}
					if (info.ses > 0)
					{
						starts[starts.Count - 1] = index;
					}
					else
					{
						starts.Add(index);
					}
				}
				else
				{
					return;
				}
				break;
			}
			}
			break;
		// The outer cases cover lower ids with the same one-, two-, three- and four-argument
		// patterns and the zero-argument push.
		case 2:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187797026));
			break;
		case 3:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187797086));
			break;
		case 10:
			starts.Add(builder.Length);
			builder.Append(StringPool.Lookup(-187797069));
			break;
		case 15:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187797115));
			break;
		case 16:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187797106));
			break;
		case 17:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187797101));
			break;
		case 18:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187797404));
			break;
		case 19:
			starts.Add(builder.Length);
			builder.Append(StringPool.Lookup(-187797400));
			break;
		case 20:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187797390));
			break;
		case 21:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187797434));
			break;
		case 22:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187797429));
			break;
		case 23:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187797411));
			break;
		case 24:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187797472));
			break;
		case 25:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187797451));
			break;
		case 26:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187797442));
			break;
		case 27:
		{
			if (starts.Count < 2)
			{
				return;
			}
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, ';');
			index = (int)starts[starts.Count - 2];
			builder.Insert(index, StringPool.Lookup(-187797502));
			starts.RemoveAt(starts.Count - 1);
			if (starts.Count > 0)
			{
				starts[starts.Count - 1] = index;
			}
			break;
		}
		case 30:
		{
			if (starts.Count < 2)
			{
				return;
			}
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, ';');
			index = (int)starts[starts.Count - 2];
			builder.Insert(index, StringPool.Lookup(-187797487));
			starts.RemoveAt(starts.Count - 1);
			if (starts.Count > 0)
			{
				starts[starts.Count - 1] = index;
			}
			break;
		}
		case 31:
		{
			if (starts.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				index = (int)starts[starts.Count - i];
				builder.Insert(index, ';');
			}
			index = (int)starts[starts.Count - 3];
			builder.Insert(index, StringPool.Lookup(-187797275));
			starts.RemoveRange(starts.Count - 2, 2);
			break;
		}
		case 32:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187797266));
			break;
		case 33:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187797261));
			break;
		case 34:
			starts.Add(builder.Length);
			builder.Append(StringPool.Lookup(-187797306));
			break;
		case 35:
			starts.Add(builder.Length);
			builder.Append(StringPool.Lookup(-187797302));
			break;
		case 38:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187797287));
			break;
		case 39:
		{
			if (starts.Count < 2)
			{
				return;
			}
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, ';');
			index = (int)starts[starts.Count - 2];
			builder.Insert(index, StringPool.Lookup(-187797342));
			// Here the entry removed is the first argument's, one below the top, so rewriting the
			// top with the first argument's offset is what keeps the start of the call right.
			starts.RemoveRange(starts.Count - 2, 1);
			if (starts.Count > 0)
			{
				starts[starts.Count - 1] = index;
			}
			break;
		}
		case 40:
		{
			if (starts.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				index = (int)starts[starts.Count - i];
				builder.Insert(index, ';');
			}
			index = (int)starts[starts.Count - 3];
			builder.Insert(index, StringPool.Lookup(-187797321));
			starts.RemoveRange(starts.Count - 3, 2);
			if (starts.Count > 0)
			{
				starts[starts.Count - 1] = index;
			}
			break;
		}
		case 41:
		{
			if (starts.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				index = (int)starts[starts.Count - i];
				builder.Insert(index, ';');
			}
			index = (int)starts[starts.Count - 3];
			builder.Insert(index, StringPool.Lookup(-187797371));
			starts.RemoveRange(starts.Count - 3, 2);
			if (starts.Count > 0)
			{
				starts[starts.Count - 1] = index;
			}
			break;
		}
		case 42:
		{
			if (starts.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				index = (int)starts[starts.Count - i];
				builder.Insert(index, ';');
			}
			index = (int)starts[starts.Count - 3];
			builder.Insert(index, StringPool.Lookup(-187797367));
			starts.RemoveRange(starts.Count - 3, 2);
			if (starts.Count > 0)
			{
				starts[starts.Count - 1] = index;
			}
			break;
		}
		case 43:
		{
			if (starts.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				index = (int)starts[starts.Count - i];
				builder.Insert(index, ';');
			}
			index = (int)starts[starts.Count - 3];
			builder.Insert(index, StringPool.Lookup(-187797351));
			starts.RemoveRange(starts.Count - 2, 2);
			break;
		}
		case 44:
		{
			if (starts.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				index = (int)starts[starts.Count - i];
				builder.Insert(index, ';');
			}
			index = (int)starts[starts.Count - 3];
			builder.Insert(index, StringPool.Lookup(-187796627));
			starts.RemoveRange(starts.Count - 2, 2);
			if (starts.Count > 0)
			{
				starts[starts.Count - 1] = index;
			}
			else
			{
				starts.Add(index);
			}
			break;
		}
		case 45:
		{
			if (starts.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				index = (int)starts[starts.Count - i];
				builder.Insert(index, ';');
			}
			index = (int)starts[starts.Count - 3];
			builder.Insert(index, StringPool.Lookup(-187796623));
			starts.RemoveRange(starts.Count - 3, 2);
			if (starts.Count > 0)
			{
				starts[starts.Count - 1] = index;
			}
			break;
		}
		case 47:
		{
			if (starts.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				index = (int)starts[starts.Count - i];
				builder.Insert(index, ';');
			}
			index = (int)starts[starts.Count - 3];
			builder.Insert(index, StringPool.Lookup(-187796665));
			starts.RemoveRange(starts.Count - 3, 2);
			if (starts.Count > 0)
			{
				starts[starts.Count - 1] = index;
			}
			break;
		}
		case 48:
		{
			if (starts.Count < 2)
			{
				return;
			}
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, ';');
			index = (int)starts[starts.Count - 2];
			builder.Insert(index, StringPool.Lookup(-187796661));
			starts.RemoveAt(starts.Count - 1);
			if (starts.Count > 0)
			{
				starts[starts.Count - 1] = index;
			}
			break;
		}
		case 63:
			starts.Add(builder.Length);
			builder.Append(StringPool.Lookup(-187796641));
			break;
		case 65:
		{
			if (starts.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				index = (int)starts[starts.Count - i];
				builder.Insert(index, ';');
			}
			index = (int)starts[starts.Count - 3];
			builder.Insert(index, StringPool.Lookup(-187796701));
			starts.RemoveRange(starts.Count - 2, 2);
			if (starts.Count > 0)
			{
				starts[starts.Count - 1] = index;
			}
			else
			{
				starts.Add(index);
			}
			break;
		}
		case 66:
		{
			if (starts.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				index = (int)starts[starts.Count - i];
				builder.Insert(index, ';');
			}
			index = (int)starts[starts.Count - 3];
			builder.Insert(index, StringPool.Lookup(-187796681));
			starts.RemoveRange(starts.Count - 3, 2);
			if (starts.Count > 0)
			{
				starts[starts.Count - 1] = index;
			}
			break;
		}
		case 67:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796677));
			break;
		case 68:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796724));
			break;
		case 69:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796717));
			break;
		case 71:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796505));
			break;
		case 72:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796501));
			break;
		case 73:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796487));
			break;
		case 74:
			starts.Add(builder.Length);
			builder.Append(StringPool.Lookup(-187796529));
			break;
		case 75:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796528));
			break;
		case 76:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796569));
			break;
		case 77:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796565));
			break;
		case 83:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796552));
			break;
		case 97:
		{
			if (starts.Count < 2)
			{
				return;
			}
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, ';');
			index = (int)starts[starts.Count - 2];
			builder.Insert(index, StringPool.Lookup(-187796597));
			starts.RemoveAt(starts.Count - 1);
			if (starts.Count > 0)
			{
				starts[starts.Count - 1] = index;
			}
			break;
		}
		case 98:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796578));
			break;
		case 99:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796894));
			break;
		case 105:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796874));
			break;
		case 111:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796923));
			break;
		case 112:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796919));
			break;
		case 113:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796900));
			break;
		case 114:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796957));
			break;
		case 117:
		{
			if (starts.Count < 2)
			{
				return;
			}
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, ';');
			index = (int)starts[starts.Count - 2];
			builder.Insert(index, StringPool.Lookup(-187796943));
			starts.RemoveAt(starts.Count - 1);
			if (starts.Count > 0)
			{
				starts[starts.Count - 1] = index;
			}
			break;
		}
		case 118:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796988));
			break;
		case 119:
		{
			if (starts.Count < 4)
			{
				return;
			}
			for (int i = 1; i < 4; i++)
			{
				index = (int)starts[starts.Count - i];
				builder.Insert(index, ';');
			}
			index = (int)starts[starts.Count - 4];
			builder.Insert(index, StringPool.Lookup(-187796984));
			starts.RemoveRange(starts.Count - 3, 3);
			if (starts.Count > 0)
			{
				starts[starts.Count - 1] = index;
			}
			break;
		}
		case 121:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796967));
			break;
		case 127:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796755));
			break;
		case 128:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796749));
			break;
		case 129:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796797));
			break;
		case 130:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796784));
			break;
		case 131:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796773));
			break;
		case 140:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796830));
			break;
		case 141:
			index = (int)starts[starts.Count - 1];
			builder.Insert(index, StringPool.Lookup(-187796803));
			break;
		case 142:
		{
			if (starts.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				index = (int)starts[starts.Count - i];
				builder.Insert(index, ';');
			}
			index = (int)starts[starts.Count - 3];
			builder.Insert(index, StringPool.Lookup(-187796852));
			starts.RemoveRange(starts.Count - 2, 2);
			if (starts.Count > 0)
			{
				starts[starts.Count - 1] = index;
			}
			break;
		}
		case 143:
		{
			if (starts.Count < 4)
			{
				return;
			}
			for (int i = 1; i < 4; i++)
			{
				index = (int)starts[starts.Count - i];
				builder.Insert(index, ';');
			}
			index = (int)starts[starts.Count - 4];
			builder.Insert(index, StringPool.Lookup(-187796847));
			starts.RemoveRange(starts.Count - 3, 3);
			if (starts.Count > 0)
			{
				starts[starts.Count - 1] = index;
			}
			break;
		}
		}
		// Reached by every case that did not return early, so each rendered call gets exactly one
		// closing ')'.
		builder.Append(')');
	}
}
