/*
 * Turns a byte stream of formula tokens into formula text, using the workbook for names and sheet
 * names. The main loop reads the tokens left to right and builds the text in one shared
 * StringBuilder. A stack of start indices marks where each finished operand begins. Operator and
 * function tokens insert their text at those recorded starts and pop the entries they consume, so
 * one entry stands for each completed expression. Array constants come from a second cursor,
 * extraOffset, that moves through data placed after the token bytes. The builder and both cursors
 * are instance fields reset per call, so an instance handles one formula at a time, and an
 * unrecognised token byte in the main loop makes the result null.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;

namespace Aspose.Cells.GridDesktop
{
///<summary>
///FormulaUtility
///</summary>
internal sealed class SecondaryDecoder
{
#region "private data members"
	/// <summary>
	/// Output buffer used by the main loop and by the helpers that insert into it. It is emptied at
	/// the start of each range call and gets '=' in front at the end, so between calls it holds the
	/// text of the last formula processed.
	/// </summary>
	private StringBuilder formula;
	/// <summary>
	/// Supplies the name entries, sheet names and external-book lists that name tokens and
	/// sheet-qualified reference tokens read.
	/// </summary>
	[TrackedAttribute]
	private readonly Workbook3 workbook;

	/// <summary>
	/// Token byte count for the current call, taken from the length argument or from the stream's
	/// 4-byte prefix. It is 0 when the tokens run to the end of data.
	/// </summary>
	private int formulaLength;
	/// <summary>
	/// Read cursor for array constant data placed after the token bytes. ProcessArray moves it past
	/// each array it reads, so several array tokens consume consecutive blocks. A value of 0 means
	/// the block position is not known yet; the first array token then sets it.
	/// </summary>
	private int extraOffset;
#endregion



#region Constructor

	///<summary>
	///Constructor
	///</summary>
	internal SecondaryDecoder(Workbook3 book)
	{
		// A single builder is created here and reused for every formula, which is why the range
		// call empties it before reading tokens.
		formula = new StringBuilder();
		workbook = book;
	}

#endregion

	///<summary>
	///process name reference
	///</summary>
	private void ProcessName(byte[] data, int offset)
	{
		// The stored index is 1-based, so 1 selects element 0 of workbook.bcvx(). A pooled prefix
		// is written first and the entry's bjed() text after it. The caller has already pushed the
		// operand start and skips 4 bytes after the token, of which only the first two are read
		// here.
		int vs = BitConverter.ToUInt16(data, offset) - 1;
		formula.Append(StringPool.Lookup(-187807913));
		formula.Append(workbook.bcvx()[vs].bjed());
	}

	///<summary>
	///process formula pattern
	///</summary>
	internal string Decompile(int offset, byte[] data, int row, int column, bool flag)
	{
		// Passing -1 as the length lets the range method choose the bounds. An offset of -1 makes
		// it read a 4-byte length prefix at the start of data. Any other offset reads from that
		// point to the end of the array.
		return DecompileRange(offset, -1, data, row, column, flag);
	}

	///<summary>
	///process formula pattern
	///</summary>
	internal string DecompileRange(int offset, int length, byte[] data, int row, int column, bool flag)
	{
		int i = offset;

		int endPos = data.Length;
		// There are three ways to set the bounds. With an explicit length the tokens span [offset,
		// offset+length) and array data starts 4 bytes after them. With length -1 and offset -1,
		// the first Int32 of data is the token length and tokens start at byte 4, so a prefix of
		// 10 puts the tokens in bytes 4..13 and array data at 18. Otherwise tokens run to the end
		// of data and the first array token locates the array data.
		if (length != -1)
		{
			formulaLength = length;
			extraOffset = i + length + 4;
			endPos = i + length;
		}
		else if (i == -1)
		{
			i = 4;
			formulaLength = BitConverter.ToInt32(data, 0);
			extraOffset = i + formulaLength + 4;
			endPos = i + formulaLength;
		}
		else
		{
			formulaLength = 0;
			extraOffset = 0;
		}

		// Removes text left over from the previous call on this shared builder.
		formula.Remove(0, formula.Length);

		string tmpString = null;
		bool skipRef = false;

		// Stack of indices into formula where each pending operand starts. Pushing before an
		// operand is written, and later inserting at stored indices, lets prefix text go in front
		// of operands that were emitted earlier. The indices stay ascending. An insert shifts all
		// text after its index, so the code pops or rewrites any entry above an insertion point.
		ArrayList tokenPos = new ArrayList();

		while (i < endPos)
		{
			int testPos;
			byte token = data[i];
			switch (token)
			{
				// Tokens 0x01 and 0x02 end processing with a null result, as does any byte that
				// matches no case below.
				case 0x01:
				case 0x02:
					return null;
				// Binary operators 0x03 to 0x11 insert the operator text at the start of the right
				// operand, then pop that operand's entry so the left operand's start stands for
				// the whole expression. Trace: 0x1E 1, 0x1E 2, 0x03 first gives "12" with entries
				// [0,1]. The '+' goes in at 1, giving "1+2", and the stack becomes [0].
				case 0x03:
					testPos = (int)tokenPos[tokenPos.Count - 1];
					formula.Insert(testPos, '+');
					tokenPos.RemoveAt(tokenPos.Count - 1);
					i++;
					break;
				case 0x04:
					testPos = (int)tokenPos[tokenPos.Count - 1];
					formula.Insert(testPos, '-');
					tokenPos.RemoveAt(tokenPos.Count - 1);
					i++;
					break;
				case 0x05:
					testPos = (int)tokenPos[tokenPos.Count - 1];
					formula.Insert(testPos, '*');
					tokenPos.RemoveAt(tokenPos.Count - 1);
					i++;
					break;
				case 0x06:
					testPos = (int)tokenPos[tokenPos.Count - 1];
					formula.Insert(testPos, '/');
					tokenPos.RemoveAt(tokenPos.Count - 1);
					i++;
					break;
				case 0x07:
					testPos = (int)tokenPos[tokenPos.Count - 1];
					formula.Insert(testPos, '^');
					tokenPos.RemoveAt(tokenPos.Count - 1);
					i++;
					break;
				case 0x08:
					testPos = (int)tokenPos[tokenPos.Count - 1];
					formula.Insert(testPos, '&');
					tokenPos.RemoveAt(tokenPos.Count - 1);
					i++;
					break;
				case 0x09:
					testPos = (int)tokenPos[tokenPos.Count - 1];
					formula.Insert(testPos, '<');
					tokenPos.RemoveAt(tokenPos.Count - 1);
					i++;
					break;
				case 0x0a:
					testPos = (int)tokenPos[tokenPos.Count - 1];
					// Same pattern as the single-character operators, with the operator text taken
					// from the string pool.
					formula.Insert(testPos, StringPool.Lookup(-187797897));
					tokenPos.RemoveAt(tokenPos.Count - 1);
					i++;
					break;
				case 0x0b:
					testPos = (int)tokenPos[tokenPos.Count - 1];
					formula.Insert(testPos, '=');
					tokenPos.RemoveAt(tokenPos.Count - 1);
					i++;
					break;
				case 0x0c:
					testPos = (int)tokenPos[tokenPos.Count - 1];
					formula.Insert(testPos, StringPool.Lookup(-187797890));
					tokenPos.RemoveAt(tokenPos.Count - 1);
					i++;
					break;
				case 0x0d:
					testPos = (int)tokenPos[tokenPos.Count - 1];
					formula.Insert(testPos, '>');
					tokenPos.RemoveAt(tokenPos.Count - 1);
					i++;
					break;
				case 0x0e:
					testPos = (int)tokenPos[tokenPos.Count - 1];
					formula.Insert(testPos, StringPool.Lookup(-187794871));
					tokenPos.RemoveAt(tokenPos.Count - 1);
					i++;
					break;
				case 0x0f:
					testPos = (int)tokenPos[tokenPos.Count - 1];
					formula.Insert(testPos, StringPool.Lookup(-187746057));
					tokenPos.RemoveAt(tokenPos.Count - 1);
					i++;
					break;
				case 0x10:
					testPos = (int)tokenPos[tokenPos.Count - 1];
					formula.Insert(testPos, StringPool.Lookup(-187793979));
					tokenPos.RemoveAt(tokenPos.Count - 1);
					i++;
					break;
				case 0x11:
					testPos = (int)tokenPos[tokenPos.Count - 1];
					formula.Insert(testPos, StringPool.Lookup(-187745934));
					tokenPos.RemoveAt(tokenPos.Count - 1);
					i++;
					break;
				// 0x12 and 0x13 insert a pooled prefix before the top operand without popping it.
				// The top entry then marks the prefix, and operand plus prefix count as one
				// expression.
				case 0x12:
					testPos = (int)tokenPos[tokenPos.Count - 1];
					formula.Insert(testPos, StringPool.Lookup(-187705453));
					i++;
					break;
				case 0x13:
					testPos = (int)tokenPos[tokenPos.Count - 1];
					formula.Insert(testPos, StringPool.Lookup(-187815500));
					i++;
					break;
				// 0x14 is a postfix: the text is appended after the top operand, so no stored
				// index moves.
				case 0x14:
					formula.Append('%');
					i++;
					break;
				// 0x15 wraps the top operand. The pooled string that also follows function names
				// goes before it and ')' goes after it. The entry is kept as the start of the
				// wrapped text.
				case 0x15:
					testPos = (int)tokenPos[tokenPos.Count - 1];
					formula.Insert(testPos, StringPool.Lookup(-187749581));
					formula.Append(')');
					i++;
					break;
				// 0x16 records an operand start without writing any text, so later inserts can
				// target the current end.
				case 0x16:
					tokenPos.Add(formula.Length);
					i++;
					break;
				// String literal: a 2-byte character count follows the token, then that many
				// UTF-16 code units. A count of 3 moves i by 1 + 2 + 6 = 9 bytes in all. The text
				// has one pooled substring replaced by another before it is quoted. With a count
				// of 0, only the two quotes are written and nothing past the count is read.
				case 0x17:
					i++;
					int len = BitConverter.ToUInt16(data, i);
					if (len != 0)
					{
						tmpString = Encoding.Unicode.GetString(data, i + 2, len * 2);
						tmpString = tmpString.Replace(StringPool.Lookup(-187751795), StringPool.Lookup(-187751711));
					}
					i += 2*len + 2;
					tokenPos.Add(formula.Length);
					formula.Append('\"');
					if (len != 0)
						formula.Append(tmpString);
					formula.Append('\"');
					break;
				// Attribute tokens go to ProcessAttribute, which moves i by reference because the
				// size depends on the attribute kind.
				case 0x19:
					i++;
					ProcessAttribute(data, ref i, tokenPos);
					break;
				// Error constant: one code byte after the token, formatted by
				// ErrorValue.FormatCode; 2 bytes in all.
				case 0x1C:
					tokenPos.Add(formula.Length);
					i++;
					formula.Append(ErrorValue.FormatCode(data[i]));
					i++;
					break;
				// Boolean constant: a zero byte selects the first pooled string and any other
				// value the second; 2 bytes in all.
				case 0x1D:
					i++;
					tokenPos.Add(formula.Length);
					if (data[i] == 0)
						formula.Append(StringPool.Lookup(-187751061));
					else
						formula.Append(StringPool.Lookup(-187751066));
					i++;
					break;
				// Integer constant: an unsigned 16-bit value after the token, so 0 to 65535, with
				// the token taking 3 bytes.
				case 0x1E:
					ushort uintValue = BitConverter.ToUInt16(data, i + 1);
					tokenPos.Add(formula.Length);
					formula.Append(StringConverter.IntToText(uintValue));
					i += 3;
					break;
				// Number constant: an 8-byte double after the token, 9 bytes in all.
				case 0x1F:
					double dblValue = BitConverter.ToDouble(data, i + 1);
					tokenPos.Add(formula.Length);
					// Values at or above 1E+21, and values whose magnitude is at most 1E-21
					// (including zero), use the invariant formatter. Everything else uses
					// NumericText.ToText, including large negative values such as -1E+22, because
					// only the magnitude test uses Math.Abs.
					if (dblValue >= 1E+21 || Math.Abs(dblValue) <= 1E-21)
						formula.Append(StringConverter.DoubleToInvariantText(dblValue));
                    else
                        formula.Append(NumericText.ToText(dblValue));

					i += 9;
					break;
				// Array token: its values are not inline but in the block at extraOffset. When
				// extraOffset is still 0, it is set to i + 4 before reading. The token itself
				// takes 8 bytes.
				case 0x20:
				case 0x40:
				case 0x60:
					if (extraOffset == 0)
					{
						extraOffset = i + 4;
					}
					ProcessArray(data, tokenPos);
					i += 8;
					break;
				// Fixed-arity function: the 2-byte function id follows the token, and
				// ProcessFunction builds the call from operands already on the stack; 3 bytes in
				// all.
				case 0x21:
				case 0x41:
				case 0x61:
					i++;
					ProcessFunction(data, i, tokenPos);
					i += 2;
					break;
				// Variable-arity function: an argument-count byte and then a 2-byte id follow the
				// token; 4 bytes in all.
				case 0x22:
				case 0x42:
				case 0x62:
					i++;
					ProcessFunctionVar(data, i, tokenPos);
					i += 3;
					break;
				case 0x23:
				case 0x43:
				case 0x63:
					{
						// The operand start is pushed before ProcessName appends, so the name
						// counts as one operand; 5 bytes in all.
						tokenPos.Add(formula.Length);
						i++;
						ProcessName(data, i);
						i += 4;
						break;
					}
				case 0x24:
				case 0x44:
				case 0x64:
					// Cell reference: 6 bytes after the token (Int32 row, then a column field
					// whose high byte holds flags). ProcessCell writes these as stored, without
					// the formula's own row and column.
					tokenPos.Add(formula.Length);
					i++;
					if (useBrackets)
					{
						// The same pair of pooled strings also wraps area and relative references
						// when useBrackets is set.
						formula.Append(StringPool.Lookup(-187793957) + ProcessCell(data, i) + StringPool.Lookup(-187794014));
					}
					else
					{
						formula.Append(ProcessCell(data, i));
					}
					i += 6;
					break;
				case 0x25:
				case 0x45:
				case 0x65:
					// Area reference: 12 bytes after the token, written by ProcessAreaReference
					// with the stored rows and columns.
					tokenPos.Add(formula.Length);
					i++;
					if (useBrackets)
					{
						formula.Append(StringPool.Lookup(-187793957) + ProcessAreaReference(data, i, row, column) + StringPool.Lookup(-187794014));
					}
					else
					{
						formula.Append(ProcessAreaReference(data, i, row, column));
					}
					i += 12;
					break;
				case 0x26:
				case 0x27:
				case 0x28:
				case 0x46:
				case 0x47:
				case 0x48:
				case 0x66:
				case 0x67:
				case 0x68:
					// These tokens are stepped over with no text and no stack entry, 7 bytes each.
					i += 7;
					break;
				case 0x29:
				case 0x49:
				case 0x69:
					// Stepped over: 3 bytes, no output.
					i += 3;
					break;
				case 0x2a:
				case 0x4a:
				case 0x6a:
					// Writes fixed pooled text chosen by useBrackets and reads nothing from the
					// data bytes. i is not advanced for the token byte first, so 7 covers the
					// token plus 6 data bytes, the size of a cell token.
					tokenPos.Add(formula.Length);
					if (useBrackets)
					{
						formula.Append(StringPool.Lookup(-187794033));
					}
					else
					{
						formula.Append(StringPool.Lookup(-187793992));
					}
					i += 7;
					break;

				case 0x2b:
				case 0x4b:
				case 0x6b:
					// Area-sized counterpart of the case above: 1 + 12 bytes, with the same text.
					tokenPos.Add(formula.Length);
					if (useBrackets)
					{
						formula.Append(StringPool.Lookup(-187794033));
					}
					else
					{
						formula.Append(StringPool.Lookup(-187793992));
					}
					i += 13;
					break;

				case 0x2c:
				case 0x4c:
				case 0x6c:
					// Cell reference resolved against the formula's own row and column by
					// ProcessRelativeCell; same 6-byte layout as the plain cell token.
					tokenPos.Add(formula.Length);
					i++;
					if (useBrackets)
					{
						formula.Append(StringPool.Lookup(-187793957) + ProcessRelativeCell(data, i, row, column) + StringPool.Lookup(-187794014));
					}
					else
					{
						formula.Append(ProcessRelativeCell(data, i, row, column));
					}
					i += 6;
					break;
				case 0x2d:
				case 0x4d:
				case 0x6d:
					// Area resolved against row and column by ProcessArea; 12 data bytes.
					tokenPos.Add(formula.Length);
					i++;

					if (useBrackets)
						formula.Append(StringPool.Lookup(-187793957) + ProcessArea(data, i, row, column) + StringPool.Lookup(-187794014));
					else
						formula.Append(ProcessArea(data, i, row, column));
					i += 12;
					break;
				case 0x39:
				case 0x59:
				case 0x79:
					// Name qualified by a book. A 2-byte index is resolved through
					// workbook.bcwl().bzow to an entry of workbook.bcwu(). Then comes a 2-byte,
					// 1-based sheet index and 2 unread bytes; 7 bytes in all.
					tokenPos.Add(formula.Length);
					i++;

					ushort xtiInd = BitConverter.ToUInt16(data, i);
					int externalBookIndex = workbook.bcwl().bzow(xtiInd);
					NameDefinition currentSupBook = null; 
					// The book entry is used only when the list exists, the index is below its
					// Count, and aofx() is false. Otherwise the text comes from the workbook's own
					// bcvx() list.
					if(workbook.bcwu() != null && externalBookIndex < workbook.bcwu().Count)
					{
						currentSupBook = workbook.bcwu()[externalBookIndex];

						if (currentSupBook.aofx())
							currentSupBook  = null;
					}

					i += 2;

					int sheetIndex = BitConverter.ToUInt16(data, i);

					if (currentSupBook  == null)
					{
						// 1-based, as in ProcessName: a sheetIndex of 1 reads element 0.
						NameEntry sheet = workbook.bcvx()[sheetIndex - 1];

						formula.Append(sheet.bjed());
					}
					else
					{
						// An entry whose aofy() is false cannot be written, and the whole formula
						// becomes null.
						if (currentSupBook.aofy())
						{
							// The name taken from aofu() is written in upper case.
							CellReference3 externalWorksheet =(CellReference3) currentSupBook.aofu()[sheetIndex - 1];
							formula.Append(externalWorksheet.GetName().ToUpper());
						}
						else
							return null;
					}

					i += 4;
					break;
				case 0x3A:
				case 0x5A:
				case 0x7A:
					{
						// Cell on another sheet: a 2-byte sheet index, then the 6-byte cell
						// layout, 9 bytes in all. Sheet text and cell are joined by '.'. The
						// brackets here are literal characters, not the pooled pair used for
						// same-sheet references.
						tokenPos.Add(formula.Length);
						i++;
						if (useBrackets)
							formula.Append('[');
						string str = ProcessExternalSheet(data, i, out skipRef);
						// When ProcessExternalSheet flags the index, its returned string is
						// dropped and fixed pooled text is written. i still moves past the cell
						// bytes, so the stream stays aligned.
						if (skipRef)
						{
							i += 2;
							formula.Append(StringPool.Lookup(-187793992));
						}
						else
						{
							formula.Append(str);
							formula.Append('.');

							i += 2;
							formula.Append(ProcessCell(data, i));
						}

						if (useBrackets)
							formula.Append(']');

						i += 6;
						break;
					}
				case 0x3B:
				case 0x5B:
				case 0x7B:
					{
						// Area on another sheet: a 2-byte sheet index plus a 12-byte area, 15
						// bytes. Coordinates are written as stored.
						tokenPos.Add(formula.Length);
						i++;

						if (useBrackets)
							formula.Append('[');

						string str = ProcessExternalSheet(data, i, out skipRef);
						if (skipRef)
						{
							i += 2;
							formula.Append(StringPool.Lookup(-187793992));
						}
						else
						{

							formula.Append(str);
							formula.Append('.');
							i += 2;
							formula.Append(ProcessAreaReference(data, i, row, column));
						}

						if (useBrackets)
							formula.Append(']');

						i += 12;
						break;
					}
				case 0x3C:
				case 0x5C:
				case 0x7C:
					// These two tokens write the fixed pooled text regardless of their data. They
					// take 9 and 15 bytes, matching the sheet-cell and sheet-area tokens.
					tokenPos.Add(formula.Length);
					i++;
					if (useBrackets)
						formula.Append('[');

					formula.Append(StringPool.Lookup(-187793992));

					if (useBrackets)
						formula.Append(']');

					i += 8;
					break;
				case 0x3D:
				case 0x5D:
				case 0x7D:
					tokenPos.Add(formula.Length);
					i++;
					if (useBrackets)
						formula.Append('[');

					formula.Append(StringPool.Lookup(-187793992));

					if (useBrackets)
						formula.Append(']');

					i += 14;
					break;
				default:
					return null;
			}
		}

		// Prefixed last, so the stored indices, which start at 0 for the first operand, stay valid
		// while tokens are processed.
		formula.Insert(0, '=');

		tokenPos = null;

		return formula.ToString();
	}

	///<summary>
	///process array
	///</summary>
	private void ProcessArray(byte[] data, ArrayList positions)
	{
		// The array counts as a single operand, so its start is pushed before '{' is written.
		positions.Add(formula.Length);
		formula.Append('{');

		int col;
		// Block layout: an Int32 rowCount that bounds the inner loop, then an Int32 row_count that
		// bounds the outer one, then one tagged value per element in row order. Elements are
		// separated by ',' and rows by ';', so counts of 2 and 2 with values 1, 2, 3, 4 give
		// {1,2;3,4}.
		int rowCount = BitConverter.ToInt32(data, extraOffset);
		extraOffset += 4;
		int row;
		int row_count = BitConverter.ToInt32(data, extraOffset);
		extraOffset += 4;
		for (row = 0; row < row_count; row++)
		{
			for (col = 0; col < rowCount; col++)
			{
				switch (data[extraOffset])
				{
					// Tag 0x00: an 8-byte double, 9 bytes with the tag.
					case 0x00:
						extraOffset++;
						formula.Append(BitConverter.ToDouble(data, extraOffset));
						extraOffset += 8;

						if (col != rowCount - 1)
						{
							formula.Append(',');
						}
						break;
					// Tag 0x01: a 2-byte character count and UTF-16 text, written in quotes. An
					// empty string writes no quotes at all, only the separator, and uses 3 bytes.
					case 0x01:
						extraOffset++;
						int len = BitConverter.ToUInt16(data, extraOffset);
						if (len != 0)
						{
							formula.Append('\"');
							string tmpStr = Encoding.Unicode.GetString(data, extraOffset + 2, len * 2);
							extraOffset += 2 + len*2;
							formula.Append(tmpStr);
							formula.Append('\"');
						}
						else
						{
							extraOffset += 2;
						}

						if (col != rowCount - 1)
						{
							formula.Append(',');
						}
						break;

					// Tag 0x02: the byte after the tag is 0x01 for true and anything else for
					// false. Append(bool) writes the .NET texts True and False; 2 bytes.
					case 0x02:
						if (data[extraOffset + 1] == 0x01)
						{
							formula.Append(true);
						}
						else
						{
							formula.Append(false);
						}
						if (col != rowCount - 1)
						{
							formula.Append(',');
						}
						extraOffset += 2;
						break;
					case 0x04:
						// Tag 0x04: the error code is in the byte after the tag, followed by 3
						// more bytes, 5 in all.
						formula.Append(ErrorValue.FormatCode(data[extraOffset + 1]));
						if (col != rowCount - 1)
						{
							formula.Append(',');
						}
						extraOffset += 5;
						break;
				} //switch
			} //for

			if (row != row_count - 1)
			{
				formula.Append(';');
			}
		} //for

		formula.Append('}');
	}

	///<summary>
	///process attribute token
	///</summary>
	///
	private void ProcessAttribute(byte[] data, ref int offset, ArrayList positions)
	{
		// offset points at the kind byte after the 0x19 token. Most kinds take 3 bytes including
		// the kind byte, making the attribute token 4 bytes with its id.
		byte ptg = data[offset];

		switch (ptg)
		{
			case 0x04:

				// Kind 0x04 moves past 3 bytes, then by the 16-bit value read at that point.
				offset += 3;
				int len = BitConverter.ToUInt16(data, offset);
				offset += len;
				break;

			case 0x10:
				// Kind 0x10 wraps the top operand: a pooled prefix goes at its start (the same
				// string function id 4 uses in ProcessFunctionVar) and ')' goes at the end. The
				// entry is kept.
				int testPos = (int)positions[positions.Count - 1];
				formula.Insert(testPos, StringPool.Lookup(-187794020));
				formula.Append(')');
				offset += 3;
				break;
			default:
				offset += 3;
				break;
		}
	}

	///<summary>
	///Convert int to letter format - A, B, C, ..., AA, AB, ...
	///</summary>
	private void AppendColumnLetters(byte column, StringBuilder builder)
	{
		// Base-26 split with at most two letters. A quotient of 0 gives the single letter 'A' plus
		// the remainder. Otherwise the first letter is 0x40 plus the quotient and the second is
		// 'A' plus the remainder. So 0 gives A, 25 gives Z, 26 gives AA, 27 gives AB, and the byte
		// maximum 255 gives IV.
		byte Max = (byte) (column/26);
		byte min = (byte) (column%26);

		if (Max > 0)
		{
			char max = (char) (Max + 0x40);
			char mi = (char) (min + 0x41);
			builder.Append(max);
			builder.Append(mi);
		}
		else
		{
			builder.Append((char) (min + 0x41));
		}
	}

	///<summary>
	///process the unknown 3d cell reference -- external reference parts
	///</summary>
	private string ProcessExternalSheet(byte[] data, int offset, out bool skip)
	{
		// skip starts false so that every path assigns the out value.
		skip = false;
		ushort cindex = BitConverter.ToUInt16(data, offset);

		// The 2-byte index is mapped through workbook.bcwl().bzox to a worksheet position. A
		// negative position, or one at or above workbook.Count, sets skip and returns a pooled
		// string that the callers discard. A valid index is passed unmapped to
		// ReferenceFormatter.bhpd together with the workbook.
		int wsindex = workbook.bcwl().bzox(cindex);

		if (wsindex < 0 || wsindex >= workbook.Count)
		{
			skip = true;
			return StringPool.Lookup(-187722323);
		}
		else
		{
			return ReferenceFormatter.bhpd(cindex, workbook, 0, null);
		}
	}


	///<summary>
	///process area reference
	///</summary>
	private string ProcessArea(byte[] data, int offset, int row, int column)
	{
		// Resolves an area against the formula's row and column. Layout from offset: Int32 first
		// row, Int32 last row, then a 2-byte field each for the first and last column, read by
		// BinaryFieldCodec.ReadUInt14. The high byte of each column field carries flags.
		StringBuilder area;

		int firstRow = BitConverter.ToInt32(data, offset);
		int firstCol = BinaryFieldCodec.ReadUInt14(data, offset + 8);
		int lastRow = BitConverter.ToInt32(data, offset + 4);
		int lastCol = BinaryFieldCodec.ReadUInt14(data, offset + 10);

		area = new StringBuilder();

		bool firstRowRel = true;
		bool firstColRel = true;
		bool lastRowRel = true;
		bool lastColRel = true;

		// Bit 0x80 of a column field's high byte clears the matching row's Rel variable, and bit
		// 0x40 clears the column's. A '$' is written only while the variable stays true; the base
		// row or column is added only when it is false.
		if ((data[offset + 9] & 0x80) != 0)
		{
			firstRowRel = false;
		}

		if ((data[offset + 9] & 0x40) != 0)
		{
			firstColRel = false;
		}

		if ((data[offset + 11] & 0x80) != 0)
		{
			lastRowRel = false;
		}

		if ((data[offset + 11] & 0x40) != 0)
		{
			lastColRel = false;
		}

		// A row span from 0 to 0xFFFFF is written as a column-only range, with ':' and '.' between
		// the two columns and no base offset added.
		if (firstRow == 0 && lastRow == 0x000FFFFF)
		{
			if (firstColRel)
			{
				area.Append('$');
			}

			DateConverter3.bbyy(area, firstCol);
			area.Append(':');
			area.Append('.');

			if (lastColRel)
			{
				area.Append('$');
			}

			DateConverter3.bbyy(area, lastCol);
			return area.ToString();
		}
		else if (firstCol == 0 && lastCol == 0x3FFF)
		{
			// A column span from 0 to 0x3FFF is written as a row-only range, with rows shown one
			// higher than stored and no base offset added.
			if (firstRowRel)
			{
				area.Append('$');
			}
			area.Append(firstRow + 1);
			area.Append(':');
			area.Append('.');

			if (lastRowRel)
			{
				area.Append('$');
			}
			area.Append(lastRow + 1);

			return area.ToString();
		}

		// Column with offset: the base column is added and the sum wraps at 0x4000. A firstCol of
		// 0x3FFE with column 3 gives 0x4001, which is over 0x3FFF, so the result is 0x4001 -
		// 0x3FFF - 1 = 1.
		if (firstColRel)
		{
			area.Append('$');
		}
		else
			if (firstCol + column > 0x3FFF)
			{
				firstCol = firstCol + column - 0x3FFF - 1;
			}
			else
			{
				firstCol = firstCol + column;
			}
		DateConverter3.bbyy(area, firstCol);

		// Rows wrap the same way at 0x100000: a firstRow of 0xFFFFF with row 2 gives 1, which is
		// then shown as 2.
		if (firstRowRel)
		{
			area.Append('$');
		}
		else
			if (firstRow + row > 0xFFFFF)
			{
				firstRow = firstRow + row - 0xFFFFF - 1;
			}
			else
			{
				firstRow = firstRow + row;
			}
		// Stored rows are 0-based and the text is 1-based, so row 0 appears as 1.
		area.Append(firstRow + 1);
		area.Append(':');
		area.Append('.');

		// The last corner follows the same column and row rules as the first.
		if (lastColRel)
		{
			area.Append('$');
		}
		else
			if (lastCol + column > 0x3FFF)
			{
				lastCol = lastCol + column - 0x3FFF - 1;
			}
			else
			{
				lastCol = lastCol + column;
			}

		DateConverter3.bbyy(area, lastCol);

		if (lastRowRel)
		{
			area.Append('$');
		}
		else
			if (lastRow + row > 0xFFFFF)
			{
				lastRow = lastRow + row - 0xFFFFF - 1;
			}
			else
			{
				lastRow = lastRow + row;
			}
		area.Append(lastRow + 1);

		return area.ToString();
	}

	private string ProcessAreaReference(byte[] data, int offset, int row, int column)
	{
		StringBuilder refer;
		// Same byte layout and flag bits as ProcessArea, but rows and columns are written as
		// stored, with no base offset added.
		int firstRow = BitConverter.ToInt32(data, offset);
		int lastRow = BitConverter.ToInt32(data, offset + 4);
		int firstCol = BinaryFieldCodec.ReadUInt14(data, offset + 8);
		int lastCol = BinaryFieldCodec.ReadUInt14(data, offset + 10);

		refer = new StringBuilder();

		bool firstRowRel = true;
		bool firstColRel = true;
		bool lastRowRel = true;
		bool lastColRel = true;

		if ((data[offset + 9] & 0x80) != 0)
		{
			firstRowRel = false;
		}

		if ((data[offset + 9] & 0x40) != 0)
		{
			firstColRel = false;
		}

		if ((data[offset + 11] & 0x80) != 0)
		{
			lastRowRel = false;
		}

		if ((data[offset + 11] & 0x40) != 0)
		{
			lastColRel = false;
		}

		// The whole-column and whole-row shortcuts match ProcessArea's.
		if ((firstRow == 0 && lastRow == 0x000FFFFF))
		{
			if (firstColRel)
			{
				refer.Append('$');
			}

			DateConverter3.bbyy(refer, firstCol);
			refer.Append(':');
			refer.Append('.');

			if (lastColRel)
			{
				refer.Append('$');
			}

			DateConverter3.bbyy(refer, lastCol);

			return refer.ToString();
		}
		else if (firstCol == 0 && lastCol == 0x3FFF)
		{
			if (firstRowRel)
			{
				refer.Append('$');
			}
			refer.Append(firstRow + 1);
			refer.Append(':');
			refer.Append('.');

			if (lastRowRel)
			{
				refer.Append('$');
			}
			refer.Append(lastRow + 1);

			return refer.ToString();
		}

		if (firstColRel)
		{
			refer.Append('$');
		}

		DateConverter3.bbyy(refer, firstCol);

		if (firstRowRel)
		{
			refer.Append('$');
		}
		refer.Append(firstRow + 1);
		refer.Append(':');
		refer.Append('.');

		if (lastColRel)
		{
			refer.Append('$');
		}

		DateConverter3.bbyy(refer, lastCol);

		if (lastRowRel)
		{
			refer.Append('$');
		}
		refer.Append(lastRow + 1);

		return refer.ToString();
	}

	///<summary>
	///process relative cell reference
	///</summary>
	private string ProcessRelativeCell(byte[] data, int offset, int row, int column)
	{
		// BinaryFieldCodec computes row and column from the stored fields, the base row or column,
		// and the flag byte at offset + 5. The same byte then decides the '$' marks: bit 0x40
		// clear marks the column and bit 0x80 clear marks the row.
		int cellRow = BinaryFieldCodec.ReadRelative20(data, offset, row, data[offset + 5]);
		int cellCol = BinaryFieldCodec.ReadRelative14(data, offset + 4, column, data[offset + 5]);
		byte flags = data[offset + 5];
		StringBuilder refer = new StringBuilder();

		if ((flags & 0x40) == 0)
		{
			refer.Append('$');
		}
		DateConverter3.bbyy(refer, cellCol);

		if ((flags & 0x80) == 0)
		{
			refer.Append('$');
		}
		refer.Append(DateConverter3.bbza(cellRow));

		return refer.ToString();
	}


	///<summary>
	///process cell reference
	///</summary>
	private string ProcessCell(byte[] data, int offset)
	{
		// Layout: an Int32 row, then the column field at offset + 4, whose high byte at offset + 5
		// holds flags. rowFlag and columnFlag are true when bits 0x80 and 0x40 are clear. Both go
		// with the raw coordinates to DateConverter3.bbyy, with no base row or column involved.
		int row = BitConverter.ToInt32(data, offset);
		int col = BinaryFieldCodec.ReadUInt14(data, offset + 4);

		bool rowFlag = true;
		bool columnFlag = true;
		byte flags = data[offset + 5];

		if ((flags & 0x40) != 0)
		{
			columnFlag = false;
		}

		if ((flags & 0x80) != 0)
		{
			rowFlag = false;
		}

		return DateConverter3.bbyy(row, col, rowFlag, columnFlag);
	}




	///<summary>
	///function
	///</summary>
	private void ProcessUserFunction(byte[] data, int offset, ArrayList positions)
	{
		// offset is the argument-count byte. numOfArg is one less than that count, and separators
		// go before the top numOfArg - 1 operands. The inserts work downward, so each one only
		// shifts text above indices already used.
		int numOfArg = data[offset] - 1;
		int i = 1;
		int pos;
		while (i < numOfArg)
		{
			pos = (int)positions[positions.Count - i];
			formula.Insert(pos, ';');
			i++;
		}

		// The pooled string goes at the start of the operand numOfArg below the top. If that index
		// reaches Count, the end of the text is used and pushed. Trace with a count of 3 and
		// operands a, b, c: ';' goes before c and the pooled string before b. Then b and c are
		// popped, leaving a's start on top, and ')' closes the text.
		int index = positions.Count - numOfArg;
		if (index < positions.Count)
		{
			pos = (int)positions[index];
		}
		else
		{
			pos = formula.Length;
			positions.Add(pos);
		}

		formula.Insert(pos, StringPool.Lookup(-187749581));
		if (data[offset] - 1 > 0)
		{
			positions.RemoveRange(positions.Count - data[offset] + 1, data[offset] - 1);
		}

		formula.Append(')');
	}

	private void ProcessFunctionVar(byte[] data, int offset, ArrayList positions)
	{
		// offset is the argument-count byte, and the 2-byte function id follows it. Id 0xFF goes
		// to ProcessUserFunction.
		ushort funcIndex = BitConverter.ToUInt16(data, offset + 1);

		if (funcIndex == 0xFF)
		{
			ProcessUserFunction(data, offset, positions);
			return;
		}

		int i;
		int pos;
		// Separators go before the top count - 1 operands from the top down, so each insert shifts
		// only text above the indices still to be used.
		for (i = 1; i < data[offset]; i++)
		{
			pos = (int)positions[positions.Count - i];
			formula.Insert(pos, ';');
		}

		// This is the start of the first argument. With a count of 0 there is none, so the current
		// end is used and pushed, and that new entry stays as the call's operand.
		int index = positions.Count - data[offset];
		if (index < positions.Count)
		{
			pos = (int)positions[index];
		}
		else
		{
			pos = formula.Length;
			positions.Add(pos);
		}

		// Each listed id inserts a pooled string of its own at the first argument's start. Ids
		// 0x0D and 0xCC share one string.
		switch (funcIndex)
		{
			case 0:
				formula.Insert(pos, StringPool.Lookup(-187794335));
				break;
			case 1:
				formula.Insert(pos, StringPool.Lookup(-187794316));
				break;
			case 4:
				formula.Insert(pos, StringPool.Lookup(-187794020));
				break;
			case 5:
				formula.Insert(pos, StringPool.Lookup(-187794306));
				break;
			case 6:
				formula.Insert(pos, StringPool.Lookup(-187797918));
				break;
			case 7:
				formula.Insert(pos, StringPool.Lookup(-187797607));
				break;
			case 8:
				formula.Insert(pos, StringPool.Lookup(-187794353));
				break;
			case 9:
				formula.Insert(pos, StringPool.Lookup(-187794352));
				break;
			case 11:
				formula.Insert(pos, StringPool.Lookup(-187794394));
				break;
			case 0Xc:
				formula.Insert(pos, StringPool.Lookup(-187794389));
				break;
			case 0Xd:
				formula.Insert(pos, StringPool.Lookup(-187794370));
				break;
			case 0Xe:
				formula.Insert(pos, StringPool.Lookup(-187794420));
				break;
			case 0X1c:
				formula.Insert(pos, StringPool.Lookup(-187794413));
				break;
			case 0X1d:
				formula.Insert(pos, StringPool.Lookup(-187794207));
				break;
			case 0X24:
				formula.Insert(pos, StringPool.Lookup(-187794188));
				break;
			case 0X25:
				formula.Insert(pos, StringPool.Lookup(-187794183));
				break;
			case 0X2e:
				formula.Insert(pos, StringPool.Lookup(-187794237));
				break;
			case 0X31:
				formula.Insert(pos, StringPool.Lookup(-187794220));
				break;
			case 0X32:
				formula.Insert(pos, StringPool.Lookup(-187794214));
				break;
			case 0X33:
				formula.Insert(pos, StringPool.Lookup(-187794263));
				break;
			case 0X34:
				formula.Insert(pos, StringPool.Lookup(-187794241));
				break;
			case 0X38:
				formula.Insert(pos, StringPool.Lookup(-187794291));
				break;
			case 0X39:
				formula.Insert(pos, StringPool.Lookup(-187794281));
				break;
			case 0X3B:
				formula.Insert(pos, StringPool.Lookup(-187794279));
				break;
			case 0X3E:
				formula.Insert(pos, StringPool.Lookup(-187793566));
				break;
			case 0X40:
				formula.Insert(pos, StringPool.Lookup(-187793545));
				break;
			case 0X46:
				formula.Insert(pos, StringPool.Lookup(-187793542));
				break;
			case 0X4e:
				formula.Insert(pos, StringPool.Lookup(-187793589));
				break;
			case 0X52:
				formula.Insert(pos, StringPool.Lookup(-187793575));
				break;
			case 0X64:
				formula.Insert(pos, StringPool.Lookup(-187793617));
				break;
			case 0X65:
				formula.Insert(pos, StringPool.Lookup(-187793603));
				break;
			case 0X66:
				formula.Insert(pos, StringPool.Lookup(-187793662));
				break;
			case 0X6d:
				formula.Insert(pos, StringPool.Lookup(-187793645));
				break;
			case 0X73:
				formula.Insert(pos, StringPool.Lookup(-187793436));
				break;
			case 0X74:
				formula.Insert(pos, StringPool.Lookup(-187793432));
				break;
			case 0X78:
				formula.Insert(pos, StringPool.Lookup(-187793409));
				break;
			case 0X7c:
				formula.Insert(pos, StringPool.Lookup(-187793463));
				break;
			case 0X7d:
				formula.Insert(pos, StringPool.Lookup(-187793443));
				break;
			case 0X090:
				formula.Insert(pos, StringPool.Lookup(-187793503));
				break;
			case 0X94:
				formula.Insert(pos, StringPool.Lookup(-187793494));
				break;
			case 0Xa9:
				formula.Insert(pos, StringPool.Lookup(-187793478));
				break;
			case 0Xb7:
				formula.Insert(pos, StringPool.Lookup(-187793528));
				break;
			case 0Xc1:
				formula.Insert(pos, StringPool.Lookup(-187797811));
				break;
			case 0Xc2:
				formula.Insert(pos, StringPool.Lookup(-187793511));
				break;
			case 0Xc5:
				formula.Insert(pos, StringPool.Lookup(-187793811));
				break;
			case 0Xcc:
				formula.Insert(pos, StringPool.Lookup(-187794370));
				break;
			case 0Xd8:
				formula.Insert(pos, StringPool.Lookup(-187793808));
				break;
			case 0Xdb:
				formula.Insert(pos, StringPool.Lookup(-187793852));
				break;
			case 0Xdc:
				formula.Insert(pos, StringPool.Lookup(-187793835));
				break;
			case 0Xe3:
				formula.Insert(pos, StringPool.Lookup(-187793830));
				break;
			case 0Xe4:
				formula.Insert(pos, StringPool.Lookup(-187793880));
				break;
			case 0X10d:
				formula.Insert(pos, StringPool.Lookup(-187793862));
				break;
			case 0X10e:
				formula.Insert(pos, StringPool.Lookup(-187793912));
				break;
			case 0X110:
				formula.Insert(pos, StringPool.Lookup(-187793896));
				break;
			case 0X13d:
				formula.Insert(pos, StringPool.Lookup(-187793687));
				break;
			case 0X13e:
				formula.Insert(pos, StringPool.Lookup(-187793667));
				break;
			case 0X13f:
				formula.Insert(pos, StringPool.Lookup(-187793728));
				break;
			case 0X140:
				formula.Insert(pos, StringPool.Lookup(-187793711));
				break;
			case 0X141:
				formula.Insert(pos, StringPool.Lookup(-187793754));
				break;
			case 0X142:
				formula.Insert(pos, StringPool.Lookup(-187793739));
				break;
			case 0X143:
				formula.Insert(pos, StringPool.Lookup(-187793735));
				break;
			case 0X144:
				formula.Insert(pos, StringPool.Lookup(-187793779));
				break;
			case 0X149:
				formula.Insert(pos, StringPool.Lookup(-187793776));
				break;
			case 0X14a:
				formula.Insert(pos, StringPool.Lookup(-187797139));
				break;
			case 0X150:
				formula.Insert(pos, StringPool.Lookup(-187797135));
				break;
			case 0X158:
				formula.Insert(pos, StringPool.Lookup(-187797182));
				break;
			case 0X159:
				formula.Insert(pos, StringPool.Lookup(-187797166));
				break;
			case 0X162:
				formula.Insert(pos, StringPool.Lookup(-187797215));
				break;
			case 0X166:
				formula.Insert(pos, StringPool.Lookup(-187797196));
				break;
			case 0X167:
				formula.Insert(pos, StringPool.Lookup(-187797248));
				break;
			case 0X169:
				formula.Insert(pos, StringPool.Lookup(-187797229));
				break;
			case 0X16b:
				formula.Insert(pos, StringPool.Lookup(-187797021));
				break;
			case 0X16c:
				formula.Insert(pos, StringPool.Lookup(-187797001));
				break;
			case 0X16e:
				formula.Insert(pos, StringPool.Lookup(-187797052));
				break;
			case 0X16f:
				formula.Insert(pos, StringPool.Lookup(-187797046));
				break;
			default:
				// Ids without a case are looked up through FunctionInfo.sfm, and the seq text is
				// followed by the pooled string used after function names. If the lookup gives
				// null, the method returns with the separators already in place and no function
				// text or ')' added.
				FunctionInfo function = FunctionInfo.sfm(funcIndex);

				if (function != null)
				{
					formula.Insert(pos, function.seq + StringPool.Lookup(-187749581));
				}
				else
				{
					return;
				}
				break;
		}

		// Pops the entries of every argument except the first, whose start now marks the function
		// text. With two arguments, [p0, p1] becomes [p0].
		if (data[offset] - 1 > 0)
		{
			positions.RemoveRange(positions.Count - data[offset] + 1, data[offset] - 1);
		}

		formula.Append(')');
	}



	private void ProcessFunction(byte[] data, int offset, ArrayList positions)
	{
		int pos;
		// offset is the 2-byte function id, and the argument count is fixed per id rather than
		// stored. Three shapes recur. One argument inserts the function text at the top operand's
		// start and leaves the stack as it is. No argument pushes the current end and appends. Two
		// to four arguments need that many entries; otherwise the method returns before writing
		// anything, including the closing ')'.
		ushort ptg = BitConverter.ToUInt16(data, offset);
		switch (ptg)
		{
			case 0x02:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187797026));
				break;
			case 0x03:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187797086));
				break;
			case 0x0a:
				// No-argument shape: a new operand start is pushed before the text is appended, so
				// a following operator treats it as one operand.
				positions.Add(formula.Length);
				formula.Append(StringPool.Lookup(-187797069));
				break;
			case 0x0f:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187797115));
				break;
			case 0x10:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187797106));
				break;
			case 0x11:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187797101));
				break;
			case 0x12:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187797404));
				break;
			case 0x13:
				positions.Add(formula.Length);
				formula.Append(StringPool.Lookup(-187797400));
				break;
			case 0x14:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187797390));
				break;
			case 0x15:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187797434));
				break;
			case 0x16:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187797429));
				break;
			case 0x17:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187797411));
				break;
			case 0x18:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187797472));
				break;
			case 0x19:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187797451));
				break;
			case 0x1a:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187797442));
				break;
			// Two-argument shape: ';' goes before the second argument first, because it sits at
			// the higher index, and then the function text goes before the first. The second entry
			// is popped, and pos, now the text's start, is written back as top. Trace: "xy" with
			// [0,1] becomes "x;y", the text is inserted at 0, and the stack is [0].
			case 0x1b:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187797502));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x1e:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187797487));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			// Three-argument shape: separators go before the third and second arguments, the
			// function text before the first, and then the two upper entries are removed, leaving
			// the first argument's start on top.
			case 0x1f:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187797275));
				positions.RemoveRange(positions.Count - 2, 2);
				break;
			case 0x20:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187797266));
				break;
			case 0x21:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187797261));
				break;
			case 0x22:
				positions.Add(formula.Length);
				formula.Append(StringPool.Lookup(-187797306));
				break;
			case 0x23:
				positions.Add(formula.Length);
				formula.Append(StringPool.Lookup(-187797302));
				break;
			case 0x26:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187797287));
				break;
			case 0x27:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187797342));
				// RemoveRange(Count - 2, 1) drops the first argument's entry and keeps the
				// second's. The write-back of pos below restores the text's start, so the stack
				// ends as in the other two-argument cases.
				positions.RemoveRange(positions.Count - 2, 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x28:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187797321));
				// Removing the entries at Count - 3 and Count - 2, instead of the top two, leaves
				// the third argument's entry. The next lines overwrite it with the text's start,
				// and one entry always remains because three were required.
				positions.RemoveRange(positions.Count - 3, 2);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x29:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187797371));
				positions.RemoveRange(positions.Count - 3, 2);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x2a:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187797367));
				positions.RemoveRange(positions.Count - 3, 2);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x2b:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187797351));
				positions.RemoveRange(positions.Count - 2, 2);
				break;
			case 0x2c:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187796627));
				positions.RemoveRange(positions.Count - 2, 2);
				if (positions.Count > 0)
				{
					positions[positions.Count - 1] = pos;
					break;
				}
				positions.Add(pos);
				break;
			case 0x2d:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187796623));
				positions.RemoveRange(positions.Count - 3, 2);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x2f:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187796665));
				positions.RemoveRange(positions.Count - 3, 2);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x30:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187796661));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x3f:
				positions.Add(formula.Length);
				formula.Append(StringPool.Lookup(-187796641));
				break;
			case 0x41:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187796701));
				positions.RemoveRange(positions.Count - 2, 2);
				if (positions.Count > 0)
				{
					positions[positions.Count - 1] = pos;
					break;
				}
				positions.Add(pos);
				break;
			case 0x42:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187796681));
				positions.RemoveRange(positions.Count - 3, 2);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x43:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796677));
				break;
			case 0x44:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796724));
				break;
			case 0x45:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796717));
				break;
			case 0x47:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796505));
				break;
			case 0x48:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796501));
				break;
			case 0x49:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796487));
				break;
			case 0x4a:
				positions.Add(formula.Length);
				formula.Append(StringPool.Lookup(-187796529));
				break;
			case 0x4b:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796528));
				break;
			case 0x4c:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796569));
				break;
			case 0x4d:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796565));
				break;
			case 0x53:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796552));
				break;
			case 0x0061:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187796597));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x62:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796578));
				break;
			case 0x63:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796894));
				break;
			case 0x69:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796874));
				break;
			case 0x6f:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796923));
				break;
			case 0x70:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796919));
				break;
			case 0x71:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796900));
				break;
			case 0x72:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796957));
				break;
			case 0x75:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187796943));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x76:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796988));
				break;
			case 0x77:
				// Four-argument shape: three separators from the top down, the function text
				// before the first argument, and three entries popped.
				if (positions.Count < 4)
					return;
				for (int index = 1; index < 4; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 4];
				formula.Insert(pos, StringPool.Lookup(-187796984));
				positions.RemoveRange(positions.Count - 3, 3);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x79:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796967));
				break;
			case 0x7f:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796755));
				break;
			case 0x80:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796749));
				break;
			case 0x81:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796797));
				break;
			case 0x82:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796784));
				break;
			case 0x83:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796773));
				break;
			case 0x8c:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796830));
				break;
			case 0x8d:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796803));
				break;
			case 0x8e:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187796852));
				positions.RemoveRange(positions.Count - 2, 2);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x8f:
				if (positions.Count < 4)
					return;
				for (int index = 1; index < 4; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 4];
				formula.Insert(pos, StringPool.Lookup(-187796847));
				positions.RemoveRange(positions.Count - 3, 3);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0xa3:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796838));
				break;
			case 0xa4:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796117));
				break;
			case 0xa5:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187796101));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0xb8:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796146));
				break;
			case 0xbd:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187796142));
				positions.RemoveRange(positions.Count - 3, 2);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0xbe:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796190));
				break;
			case 0xc3:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187796163));
				positions.RemoveRange(positions.Count - 3, 2);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0xc4:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187796222));
				positions.RemoveRange(positions.Count - 3, 2);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0xc6:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796207));
				break;
			case 0xc7:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187796000));
				positions.RemoveRange(positions.Count - 3, 2);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0xd4:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187795983));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0xd5:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187796026));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0xd6:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796015));
				break;
			case 0xd7:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796006));
				break;
			case 0xdd:
				positions.Add(formula.Length);
				formula.Append(StringPool.Lookup(-187796054));
				break;
			case 0xe5:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796039));
				break;
			case 0xe6:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796083));
				break;
			case 0xe7:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796079));
				break;
			case 0xe8:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796379));
				break;
			case 0xe9:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796376));
				break;
			case 0xea:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796353));
				break;
			case 0xeb:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187796414));
				positions.RemoveRange(positions.Count - 3, 2);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			// Some two- and three-argument cases skip the write-back. The top entry is then the
			// first argument's start, which is the value pos was read from, so the stack ends the
			// same.
			case 0xfc:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187796394));
				positions.RemoveAt(positions.Count - 1);
				break;
			case 0x111:
				if (positions.Count < 4)
					return;
				for (int index = 1; index < 4; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 4];
				formula.Insert(pos, StringPool.Lookup(-187796447));
				positions.RemoveRange(positions.Count - 3, 3);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x112:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187796432));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x113:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187796479));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x114:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187796457));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x115:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187796251));
				positions.RemoveRange(positions.Count - 2, 2);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x116:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187796233));
				positions.RemoveRange(positions.Count - 2, 2);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x117:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796282));
				break;
			case 0x118:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187796278));
				positions.RemoveRange(positions.Count - 2, 2);
				break;
			case 0x119:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187796315));
				positions.RemoveRange(positions.Count - 2, 2);
				break;
			case 0x11a:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187796312));
				positions.RemoveRange(positions.Count - 2, 2);
				break;
			case 0x11b:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796292));
				break;
			case 0x11c:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187796350));
				break;
			// Four-argument case without the write-back; the top again holds the first argument's
			// start, which equals pos.
			case 0x11e:
				if (positions.Count < 4)
					return;
				for (int index = 1; index < 4; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 4];
				formula.Insert(pos, StringPool.Lookup(-187796323));
				positions.RemoveRange(positions.Count - 3, 3);
				break;
			case 0x11f:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187795604));
				positions.RemoveRange(positions.Count - 2, 2);
				break;
			case 0x11d:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187795588));
				positions.RemoveAt(positions.Count - 1);
				break;
			case 0x120:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187795645));
				positions.RemoveAt(positions.Count - 1);
				break;
			case 0x121:
				if (positions.Count < 4)
					return;
				for (int index = 1; index < 4; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 4];
				formula.Insert(pos, StringPool.Lookup(-187795632));
				positions.RemoveRange(positions.Count - 3, 3);
				break;
			case 0x122:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187795667));
				positions.RemoveRange(positions.Count - 2, 2);
				break;
			case 0x123:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187795650));
				positions.RemoveRange(positions.Count - 2, 2);
				break;
			case 0x124:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187795700));
				positions.RemoveRange(positions.Count - 2, 2);
				break;
			case 0x125:
				if (positions.Count < 4)
					return;
				for (int index = 1; index < 4; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 4];
				formula.Insert(pos, StringPool.Lookup(-187795688));
				positions.RemoveRange(positions.Count - 3, 3);
				break;
			case 0x126:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187795480));
				break;
			case 0x127:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187795461));
				positions.RemoveRange(positions.Count - 2, 2);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x128:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187795512));
				break;
			case 0x129:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187795496));
				positions.RemoveRange(positions.Count - 2, 2);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x12a:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187795531));
				break;
			case 0x12b:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187795522));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x12c:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187795572));
				positions.RemoveRange(positions.Count - 2, 2);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x12d:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187795555));
				positions.RemoveRange(positions.Count - 2, 2);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x12e:
				if (positions.Count < 4)
					return;
				for (int index = 1; index < 4; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 4];
				formula.Insert(pos, StringPool.Lookup(-187795872));
				positions.RemoveRange(positions.Count - 3, 3);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x12f:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187795855));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x130:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187795898));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x131:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187795882));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x132:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187795930));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x133:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187795913));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x134:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187795963));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x135:
				if (positions.Count < 3)
					return;
				for (int index = 1; index < 3; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 3];
				formula.Insert(pos, StringPool.Lookup(-187795960));
				positions.RemoveRange(positions.Count - 2, 2);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x136:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187795944));
				positions.RemoveAt(positions.Count - 1);
				break;
			case 0x137:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187795729));
				positions.RemoveAt(positions.Count - 1);
				break;
			case 0x138:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187795714));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x139:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187795761));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x13a:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187795760));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x13b:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187795801));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x13c:
				if (positions.Count < 4)
					return;
				for (int index = 1; index < 4; ++index)
				{
					pos = (int)positions[positions.Count - index];
					formula.Insert(pos, ';');
				}
				pos = (int)positions[positions.Count - 4];
				formula.Insert(pos, StringPool.Lookup(-187795798));
				positions.RemoveRange(positions.Count - 3, 3);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x145:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187797597));
				positions.RemoveAt(positions.Count - 1);
				break;
			case 0x146:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187797578));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x147:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187795783));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x148:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187795831));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x14b:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187795813));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x14c:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187807381));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x151:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187807361));
				positions.RemoveAt(positions.Count - 1);
				break;
			case 0x156:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187807422));
				break;
			case 0x157:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187807405));
				break;
			case 0x15a:
				if (positions.Count < 2)
					return;
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, ';');
				pos = (int)positions[positions.Count - 2];
				formula.Insert(pos, StringPool.Lookup(-187797847));
				positions.RemoveAt(positions.Count - 1);
				if (positions.Count <= 0)
					break;
				positions[positions.Count - 1] = pos;
				break;
			case 0x15b:
				pos = (int)positions[positions.Count - 1];
				formula.Insert(pos, StringPool.Lookup(-187807456));
				break;
			default:
				// Ids without a case use FunctionInfo.sfm, whose ses value sets how many entries
				// are consumed. ses - 1 separators go in, then the seq text plus the pooled string
				// at the first argument, then ses - 1 entries are popped. With ses at 0 or below,
				// the text goes at the end and its start is pushed. A null lookup, or fewer
				// entries than ses, returns with nothing written.
				FunctionInfo func = FunctionInfo.sfm(ptg);
				if (func != null)
				{
					if (positions.Count < func.ses)
						return;
					for (int index = 1; index < func.ses; ++index)
					{
						pos = (int)positions[positions.Count - index];
						formula.Insert(pos, ';');
					}
					pos = func.ses > 0 ? (int)positions[positions.Count - func.ses] : formula.Length;
					formula.Insert(pos, func.seq + StringPool.Lookup(-187749581));
					if (func.ses > 1)
						positions.RemoveRange(positions.Count - func.ses + 1, func.ses - 1);
					if (func.ses <= 0)
					{
						positions.Add(pos);
						break;
					}
					positions[positions.Count - 1] = pos;
					break;
				}
				return;
		}
		// Each case that did not return gets its closing ')' here, after the last argument.
		formula.Append(')');
	}
	/// <summary>
	/// When true, same-sheet cell and area references are wrapped in the pair of pooled strings and
	/// sheet references in '[' and ']', and the fixed-text reference tokens pick their bracketed
	/// form. It is read on each token, so it can be changed between calls.
	/// </summary>
	internal bool useBrackets = true;
}
}
