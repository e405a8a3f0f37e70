using System;
using System.Collections;
using System.Text;


/// <summary>
/// Resolves name, sheet, link and reference indices found in tokens through the workbook it holds;
/// sheetIndex is set from outside and handed on to helpers that build reference text for extended
/// tokens.
/// </summary>
internal sealed class FormulaDecompiler2
{
	private StringBuilder builder;

	/// <summary>
	/// Workbook consulted whenever a token carries an index: name lists through bcvx(), reference
	/// and link tables through bcwl() and bcwu(), sheets through its indexer, and the bcvt() object
	/// for extended tokens.
	/// </summary>
	[Tracked]
	private readonly Workbook3 workbook;

	/// <summary>
	/// Byte count of the token section for the current decode; set to 0 when a start offset is
	/// given without a length.
	/// </summary>
	private int tokenLength;

	/// <summary>
	/// Read cursor into the data block that follows the tokens, where array constant contents are
	/// stored. AppendArrayConstant and the subtype-25 extended token advance it. A value of 0 means
	/// the block has not been located yet.
	/// </summary>
	private int extraOffset;

	/// <summary>
	/// Passed unchanged to SignatureCodec.DescribeEntry and CellFormula.BuildReference when
	/// extended tokens are rendered; no method in this class assigns it.
	/// </summary>
	internal int sheetIndex;

	internal FormulaDecompiler2(Workbook3 workbook)
	{
		builder = new StringBuilder();
		this.workbook = workbook;
	}

	/// <summary>
	/// Writes the text of a defined name. The token stores a 16-bit, one-based index into the
	/// bcvx() list, so the value read is decremented: a stored 3 selects element 2. The caller
	/// pushes the operand position beforehand and skips the 4 bytes after the opcode afterwards.
	/// </summary>
	private void AppendNameReference(byte[] tokens, int offset)
	{
		int nameIndex = BitConverter.ToUInt16(tokens, offset) - 1;
		builder.Append(workbook.bcvx()[nameIndex].bjed());
	}

	internal string DecompileFormula(CellEditor editor)
	{
		byte[] bytes = editor.GetFormulaBytes();
		if (bytes[4] == 1)
		{
			FormulaCell2 formulaCell = ((FormulaCell2)editor.Cell.aktt).aurc(editor.Context);
			if (formulaCell != null)
			{
				// Start and length of -1 select the length-prefixed layout for the fetched tokens,
				// and rawOffsets is the negation of auqt(), so relative parts are then printed as
				// stored.
				return DecompileTokenStream(-1, -1, ((FormulaCell4)(object)formulaCell).GetTokens(), editor.GetRow(), editor.GetColumn(), !formulaCell.auqt());
			}
			return null;
		}
		// Start -1 makes the decoder read the 4-byte length prefix itself, and relative references
		// are measured from the editor's cell.
		return DecompileTokens(-1, bytes, editor.GetRow(), editor.GetColumn(), false);
	}

	/// <summary>
	/// Entry point without an explicit length. Start -1 means the array begins with a 32-bit token
	/// count. Any other start decodes from that offset to the end of the array, with no trailing
	/// data block known in advance.
	/// </summary>
	internal string DecompileTokens(int start, byte[] tokens, int row, int column, bool rawOffsets)
	{
		return DecompileTokenStream(start, -1, tokens, row, column, rawOffsets);
	}

	/// <summary>
	/// Core decode loop. Each token handler moves offset past exactly the bytes it used, so the
	/// loop stays aligned; one wrong skip would misread every later token. Operand handlers record
	/// builder.Length in positions before they write, and operator and function handlers depend on
	/// those entries. When the loop ends, '=' is put in front. It returns null for opcodes 1 and 2,
	/// for unlisted opcodes, and for names whose link kind is not supported.
	/// </summary>
	internal string DecompileTokenStream(int start, int length, byte[] tokens, int row, int column, bool rawOffsets)
	{
		int offset = start;
		int end = tokens.Length;
		// Explicit length: the tokens occupy [start, start + length), and the data block is taken
		// to begin 4 bytes after them.
		if (length != -1)
		{
			tokenLength = length;
			extraOffset = offset + length + 4;
			end = offset + length;
		}
		else if (offset == -1)
		{
			// Length-prefixed layout: a 32-bit count at byte 0, with tokens from byte 4. Example:
			// a count of 10 gives tokens at bytes 4 through 13, end 14 and extraOffset 18.
			offset = 4;
			tokenLength = BitConverter.ToInt32(tokens, 0);
			end = offset + tokenLength;
			extraOffset = offset + tokenLength + 4;
		}
		else
		{
			// Decoding runs to the end of the array. An extraOffset of 0 tells the array-constant
			// case to locate the data block itself when it first needs it.
			tokenLength = 0;
			extraOffset = 0;
		}
		builder = new StringBuilder(256);
		string text = null;
		// Stack of builder offsets where the text of each pending operand begins; the last entry
		// is the most recent operand.
		ArrayList positions = new ArrayList();
		while (offset < end)
		{
			int position;
			switch (tokens[offset])
			{
			// Opcodes 1 and 2 are not decoded here; the caller gets null rather than partial text.
			case 1:
			case 2:
				return null;
			// Binary operators: the top entry marks where the right operand starts, so inserting
			// the symbol there puts it between the two operands. Popping leaves the left operand's
			// entry, which now covers the whole "left op right" text. Example: stack [0,1] over
			// "AB" with opcode 3 gives "A+B" and stack [0].
			case 3:
				position = (int)positions[positions.Count - 1];
				builder.Insert(position, '+');
				positions.RemoveAt(positions.Count - 1);
				offset++;
				break;
			case 4:
				position = (int)positions[positions.Count - 1];
				builder.Insert(position, '-');
				positions.RemoveAt(positions.Count - 1);
				offset++;
				break;
			case 5:
				position = (int)positions[positions.Count - 1];
				builder.Insert(position, '*');
				positions.RemoveAt(positions.Count - 1);
				offset++;
				break;
			case 6:
				position = (int)positions[positions.Count - 1];
				builder.Insert(position, '/');
				positions.RemoveAt(positions.Count - 1);
				offset++;
				break;
			case 7:
				position = (int)positions[positions.Count - 1];
				builder.Insert(position, '^');
				positions.RemoveAt(positions.Count - 1);
				offset++;
				break;
			case 8:
				position = (int)positions[positions.Count - 1];
				builder.Insert(position, '&');
				positions.RemoveAt(positions.Count - 1);
				offset++;
				break;
			case 9:
				position = (int)positions[positions.Count - 1];
				builder.Insert(position, '<');
				positions.RemoveAt(positions.Count - 1);
				offset++;
				break;
			// Same binary pattern with multi-character pooled text; cases 10, 12 and 14 through 17
			// differ only in the text inserted.
			case 10:
				position = (int)positions[positions.Count - 1];
				builder.Insert(position, StringPool.Lookup(-187797897));
				positions.RemoveAt(positions.Count - 1);
				offset++;
				break;
			case 11:
				position = (int)positions[positions.Count - 1];
				builder.Insert(position, '=');
				positions.RemoveAt(positions.Count - 1);
				offset++;
				break;
			case 12:
				position = (int)positions[positions.Count - 1];
				builder.Insert(position, StringPool.Lookup(-187797890));
				positions.RemoveAt(positions.Count - 1);
				offset++;
				break;
			case 13:
				position = (int)positions[positions.Count - 1];
				builder.Insert(position, '>');
				positions.RemoveAt(positions.Count - 1);
				offset++;
				break;
			case 14:
				position = (int)positions[positions.Count - 1];
				builder.Insert(position, StringPool.Lookup(-187794871));
				positions.RemoveAt(positions.Count - 1);
				offset++;
				break;
			case 15:
				position = (int)positions[positions.Count - 1];
				builder.Insert(position, StringPool.Lookup(-187746057));
				positions.RemoveAt(positions.Count - 1);
				offset++;
				break;
			case 16:
				position = (int)positions[positions.Count - 1];
				builder.Insert(position, StringPool.Lookup(-187725979));
				positions.RemoveAt(positions.Count - 1);
				offset++;
				break;
			case 17:
				position = (int)positions[positions.Count - 1];
				builder.Insert(position, StringPool.Lookup(-187745934));
				positions.RemoveAt(positions.Count - 1);
				offset++;
				break;
			// Prefix operators: text goes in front of the top operand, and the entry is kept
			// because the number of operands does not change.
			case 18:
				position = (int)positions[positions.Count - 1];
				builder.Insert(position, StringPool.Lookup(-187705453));
				offset++;
				break;
			case 19:
				position = (int)positions[positions.Count - 1];
				builder.Insert(position, StringPool.Lookup(-187815500));
				offset++;
				break;
			// Postfix '%' is appended: the top operand's text always runs to the builder's end, so
			// no stack change is needed.
			case 20:
				builder.Append('%');
				offset++;
				break;
			// Wraps the top operand: pooled text goes in front and ')' after it, and the entry
			// still marks the start of the wrapped text.
			case 21:
				position = (int)positions[positions.Count - 1];
				builder.Insert(position, StringPool.Lookup(-187749581));
				builder.Append(')');
				offset++;
				break;
			// Pushes an entry without writing any text, giving an empty operand that later commas
			// and function names still count as an argument.
			case 22:
				positions.Add(builder.Length);
				offset++;
				break;
			// String literal: a 16-bit character count followed by UTF-16 text, so the token takes
			// 3 + 2n bytes. Example: n = 2 moves offset by 1 and then by 6. An empty literal
			// writes only the two quotes.
			case 23:
			{
				offset++;
				int textLength = BitConverter.ToUInt16(tokens, offset);
				if (textLength != 0)
				{
					text = Encoding.Unicode.GetString(tokens, offset + 2, 2 * textLength);
					// The replacement runs on the decoded text only, so the quotes added below are
					// never affected by it.
					text = text.Replace(StringPool.Lookup(-187751795), StringPool.Lookup(-187751711));
				}
				offset += 2 * textLength + 2;
				positions.Add(builder.Length);
				builder.Append('"');
				if (textLength != 0)
				{
					builder.Append(text);
				}
				builder.Append('"');
				break;
			}
			// Extended token: ReadExtendedToken moves offset itself, by an amount that depends on
			// the subtype byte.
			case 24:
			{
				string value = ReadExtendedToken(tokens, ref offset, row, column, false);
				positions.Add(builder.Length);
				builder.Append(value);
				break;
			}
			// Attribute token: ProcessAttribute uses up its bytes and may wrap the top operand or
			// skip a block, but it never pushes an entry.
			case 25:
				offset++;
				ProcessAttribute(tokens, ref offset, positions);
				break;
			// Error literal: one code byte formatted by ErrorValue.FormatCode, two bytes in all.
			case 28:
				positions.Add(builder.Length);
				offset++;
				builder.Append(ErrorValue.FormatCode(tokens[offset]));
				offset++;
				break;
			// Boolean literal: a zero byte selects the first pooled string and any other value
			// selects the second.
			case 29:
				offset++;
				positions.Add(builder.Length);
				if (tokens[offset] == 0)
				{
					builder.Append(StringPool.Lookup(-187751061));
				}
				else
				{
					builder.Append(StringPool.Lookup(-187751066));
				}
				offset++;
				break;
			// Integer literal: an unsigned 16-bit value, so 0 through 65535; three bytes including
			// the opcode.
			case 30:
			{
				ushort integerValue = BitConverter.ToUInt16(tokens, offset + 1);
				positions.Add(builder.Length);
				builder.Append(StringConverter.IntToText(integerValue));
				offset += 3;
				break;
			}
			// Number literal: an 8-byte double, 9 bytes with the opcode. Values at or above 1E+21,
			// and values whose magnitude is at most 1E-21 (which includes 0), use invariant
			// formatting. Everything else goes through NumericText, including negatives below
			// -1E+21, because the upper test is not applied to the magnitude.
			case 31:
			{
				double number = BitConverter.ToDouble(tokens, offset + 1);
				positions.Add(builder.Length);
				if (number >= 1E+21 || Math.Abs(number) <= 1E-21)
				{
					builder.Append(StringConverter.DoubleToInvariantText(number));
				}
				else
				{
					builder.Append(NumericText.ToText(number));
				}
				offset += 9;
				break;
			}
			// Array constant. The three opcodes are decoded the same way, and so are the operand
			// groups below them, whose opcodes also differ by 32. The elements come from the data
			// block. If no block has been located yet, it is set to start 4 bytes past this token.
			// The token itself takes 15 bytes.
			case 32:
			case 64:
			case 96:
				if (extraOffset == 0)
				{
					extraOffset = offset + 4;
				}
				AppendArrayConstant(tokens, positions);
				offset += 15;
				break;
			// Fixed-argument function: a 16-bit function index follows the opcode, 3 bytes in all.
			case 33:
			case 65:
			case 97:
				offset++;
				AppendFixedFunction(tokens, offset, positions);
				offset += 2;
				break;
			// Variable-argument function: an argument-count byte and a 16-bit index follow the
			// opcode, 4 bytes in all. The helper receives the offset of the count byte.
			case 34:
			case 66:
			case 98:
				offset++;
				AppendVariableFunction(tokens, offset, positions);
				offset += 3;
				break;
			// Name: 4 bytes follow the opcode, and the first 2 hold the one-based name index.
			case 35:
			case 67:
			case 99:
				positions.Add(builder.Length);
				offset++;
				AppendNameReference(tokens, offset);
				offset += 4;
				break;
			// Cell reference: 6 bytes (32-bit row, then a 14-bit column sharing two bytes with its
			// flag bits), rendered relative to the given row and column.
			case 36:
			case 68:
			case 100:
				positions.Add(builder.Length);
				offset++;
				builder.Append(FormatCell(tokens, offset, row, column));
				offset += 6;
				break;
			// Area reference: 12 bytes. rawOffsets decides whether relative parts are printed as
			// stored or measured from the given cell.
			case 37:
			case 69:
			case 101:
				positions.Add(builder.Length);
				offset++;
				builder.Append(FormatArea(tokens, offset, row, column, rawOffsets));
				offset += 12;
				break;
			// These tokens are skipped without output and push no entry, so they add no operand to
			// the stack.
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
				offset += 7;
				break;
			case 41:
			case 73:
			case 105:
				offset += 3;
				break;
			// Reference error tokens write the same pooled text for cells (7 bytes) and areas (13
			// bytes), and each counts as one operand.
			case 42:
			case 74:
			case 106:
				positions.Add(builder.Length);
				builder.Append(StringPool.Lookup(-187722323));
				offset += 7;
				break;
			case 43:
			case 75:
			case 107:
				positions.Add(builder.Length);
				builder.Append(StringPool.Lookup(-187722323));
				offset += 13;
				break;
			// Relative cell: the row at offset and the column at offset + 4 are stored as deltas,
			// so FormatRelativeCell does not subtract the current cell.
			case 44:
			case 76:
			case 108:
				positions.Add(builder.Length);
				offset++;
				builder.Append(FormatRelativeCell(tokens, offset, offset + 4, row, column));
				offset += 6;
				break;
			// Relative area, 12 bytes, rendered by FormatRelativeArea.
			case 45:
			case 77:
			case 109:
				positions.Add(builder.Length);
				offset++;
				builder.Append(FormatRelativeArea(tokens, offset, row, column));
				offset += 12;
				break;
			// Name reached through a reference table. Two bytes index workbook.bcwl(), and that
			// entry's ModuleIndex selects a link from bcwu() when it is in range and aofx() is
			// false. Two more bytes hold the one-based name index, and the final 4 bytes are
			// skipped. With no usable link the name is treated as local; otherwise the link's kind
			// decides the prefix.
			case 57:
			case 89:
			case 121:
			{
				positions.Add(builder.Length);
				offset++;
				int referenceIndex = BitConverter.ToUInt16(tokens, offset);
				CellRef reference = workbook.bcwl()[referenceIndex];
				int moduleIndex = reference.ModuleIndex;
				NameDefinition link = null;
				if (workbook.bcwu() != null && moduleIndex < workbook.bcwu().Count)
				{
					link = workbook.bcwu()[moduleIndex];
					if (link.aofx())
					{
						link = null;
					}
				}
				offset += 2;
				int nameIndex = BitConverter.ToUInt16(tokens, offset);
				// Local name. When bjep() is 0, the name gets a prefix of the workbook file name
				// and '!' if bcwg().apog() is set, and the file name is quoted when
				// IsNameCandidate accepts it. Otherwise bjep() - 1 is a sheet index. That sheet's
				// name is wrapped in pooled text when it contains a space, '-' or '&', or reads as
				// a localized number or a cell address.
				if (link == null)
				{
					NameEntry name = workbook.bcvx()[nameIndex - 1];
					if (name.bjep() == 0)
					{
						if (workbook.bcwg().apog() != null)
						{
							string fileName = PathUtil.GetFileName(workbook.bcwg().apog());
							if (FormatUtilities.IsNameCandidate(fileName))
							{
								builder.Append('\'');
								builder.Append(fileName);
								builder.Append('\'');
							}
							else
							{
								builder.Append(fileName);
							}
							builder.Append('!');
						}
						builder.Append(name.bjed());
					}
					else
					{
						string sheetName = workbook[name.bjep() - 1].opo();
						if (sheetName.IndexOf(' ') != -1 || sheetName.IndexOf('-') != -1 || sheetName.IndexOf('&') != -1 || NumericText.IsLocalizedNumber(sheetName) || FormulaReferenceParser.IsValidAddress(sheetName))
						{
							sheetName = StringPool.Lookup(-187750150) + sheetName + StringPool.Lookup(-187750150);
						}
						builder.Append(sheetName + StringPool.Lookup(-187751250) + name.bjed());
					}
				}
				else if (link.aofy())
				{
					// When aofy() is true, the name comes from the link's aofu() list in upper
					// case, with no prefix.
					CellReference3 linkedName = (CellReference3)link.aofu()[nameIndex - 1];
					builder.Append(linkedName.GetName().ToUpper());
				}
				else if (link.aofs() == LinkKind.External)
				{
					// External link: the prefix is aogg() in single quotes, then '!'. When aofv()
					// has an entry at the reference's TableIndex, the quoted part becomes '[' +
					// aogg() + ']' + that entry.
					string tableName = null;
					if (link.aofv() != null)
					{
						int tableIndex = reference.TableIndex;
						if (tableIndex >= 0 && tableIndex < link.aofv().Length)
						{
							tableName = link.aofv()[tableIndex];
						}
					}
					builder.Append('\'');
					if (tableName != null)
					{
						builder.Append('[');
					}
					builder.Append(link.aogg());
					if (tableName != null)
					{
						builder.Append(']');
						builder.Append(tableName);
					}
					builder.Append('\'');
					builder.Append('!');
					CellReference3 externalName = (CellReference3)link.aofu()[nameIndex - 1];
					builder.Append(externalName.GetName().ToUpper());
				}
				else if (link.aofs() == LinkKind.DDELink)
				{
					// DDE link: aogf() must hold at least two parts, written as first|second!,
					// followed by the quoted, upper-cased name.
					string[] ddeParts = link.aogf();
					builder.Append(ddeParts[0]);
					builder.Append('|');
					builder.Append(ddeParts[1]);
					builder.Append('!');
					CellReference3 ddeName = (CellReference3)link.aofu()[nameIndex - 1];
					builder.Append('\'');
					builder.Append(ddeName.GetName().ToUpper());
					builder.Append('\'');
				}
				else
				{
					// Any other link kind abandons the whole decode.
					return null;
				}
				// Skips the last 4 of the 8 bytes that follow the opcode.
				offset += 4;
				break;
			}
			// Cell on another sheet: a 16-bit sheet index, then the 6 cell bytes. A sheet name
			// starting with '#' counts as unresolved: only the name and '!' are written and the
			// cell bytes are skipped. Both branches use 8 bytes, so alignment holds either way.
			case 58:
			case 90:
			case 122:
			{
				positions.Add(builder.Length);
				offset++;
				string sheet = GetSheetName(tokens, offset);
				builder.Append(sheet);
				builder.Append('!');
				if (sheet[0] != '#')
				{
					offset += 2;
					builder.Append(FormatCell(tokens, offset, row, column));
					offset += 6;
				}
				else
				{
					offset += 8;
				}
				break;
			}
			// Area on another sheet: same rule with the 12 area bytes; both branches use 14 bytes.
			case 59:
			case 91:
			case 123:
			{
				positions.Add(builder.Length);
				offset++;
				string sheet = GetSheetName(tokens, offset);
				builder.Append(sheet);
				builder.Append('!');
				if (sheet[0] != '#')
				{
					offset += 2;
					builder.Append(FormatArea(tokens, offset, row, column, rawOffsets));
					offset += 12;
				}
				else
				{
					offset += 14;
				}
				break;
			}
			// Reference error on another sheet: a resolved sheet is followed by pooled text, an
			// unresolved one only by '!'. It takes 8 bytes either way.
			case 60:
			case 92:
			case 124:
			{
				positions.Add(builder.Length);
				offset++;
				string sheet = GetSheetName(tokens, offset);
				builder.Append(sheet);
				if (sheet[0] != '#')
				{
					builder.Append(StringPool.Lookup(-187807438));
				}
				else
				{
					builder.Append('!');
				}
				offset += 8;
				break;
			}
			// Area form of the previous case, 14 bytes.
			case 61:
			case 93:
			case 125:
			{
				positions.Add(builder.Length);
				offset++;
				string sheet = GetSheetName(tokens, offset);
				builder.Append(sheet);
				if (sheet[0] != '#')
				{
					builder.Append(StringPool.Lookup(-187807438));
				}
				else
				{
					builder.Append('!');
				}
				offset += 14;
				break;
			}
			// Unknown opcodes return null, because the loop has no size by which to skip them and
			// could not stay aligned.
			default:
				return null;
			}
		}
		// '=' goes in front only after all insertions, so no stored position ever needs shifting.
		builder.Insert(0, '=');
		positions = null;
		return builder.ToString();
	}

	/// <summary>
	/// Decodes the extended token at offset using its subtype byte at offset + 1, returns its text
	/// and moves offset past the token. Subtypes 7 and 6 convert a 1-byte or 16-bit value through
	/// DateConverter3 and return it twice, joined by pooled text. Subtype 25 hands off to
	/// SignatureCodec together with the data-block cursor. Subtype 29 resolves a 32-bit index
	/// through bcvt(). Any other subtype yields fallback pooled text and moves offset by one byte.
	/// </summary>
	private string ReadExtendedToken(byte[] tokens, ref int offset, int row, int column, bool rawOffsets)
	{
		switch (tokens[offset + 1])
		{
		case 7:
		{
			offset += 6;
			// After the advance, offset - 2 is the byte at the token's offset + 4.
			string text = DateConverter3.bbyz(tokens[offset - 2]);
			return text + StringPool.Lookup(-187745934) + text;
		}
		case 6:
		{
			offset += 6;
			// After the advance, offset - 4 is the 16-bit value at the token's offset + 2.
			string text = DateConverter3.bbza(BitConverter.ToUInt16(tokens, offset - 4));
			return text + StringPool.Lookup(-187745934) + text;
		}
		case 25:
		{
			// The helper may read from the data block, so the cursor is passed in and written
			// back. This keeps later array constants reading from the right place.
			int arrayOffset = extraOffset;
			string text = SignatureCodec.DescribeEntry(workbook, null, tokens, offset, row, column, sheetIndex, rawOffsets, null, ref arrayOffset);
			extraOffset = arrayOffset;
			offset += 14;
			return text;
		}
		case 29:
		{
			int index = BitConverter.ToInt32(tokens, offset + 2);
			offset += 6;
			if (workbook.bcvt() != null)
			{
				if (workbook.bcvt() is CellFormula)
				{
					// A CellFormula builds reference text from the index and the sheetIndex field;
					// an EntryBase maps the index to a label.
					return ((CellFormula)workbook.bcvt()).BuildReference(index, sheetIndex);
				}
				if (workbook.bcvt() is EntryBase)
				{
					return ((EntryBase)workbook.bcvt()).GetLabel(index);
				}
			}
			// Reached when bcvt() is null or neither type; it gives the same fallback text as an
			// unknown subtype.
			return StringPool.Lookup(-187722323);
		}
		default:
			offset++;
			return StringPool.Lookup(-187722323);
		}
	}

	/// <summary>
	/// Writes an array constant as {a,b;c,d} from the data block: a 32-bit column count, a 32-bit
	/// row count, then elements in row order, each starting with a type byte. Example: 2 columns
	/// and 2 rows holding 1, 2, 3, 4 give {1,2;3,4}. The whole constant is one operand, and
	/// extraOffset ends just past the last element, where the next array constant's data is read
	/// from.
	/// </summary>
	private void AppendArrayConstant(byte[] tokens, ArrayList positions)
	{
		positions.Add(builder.Length);
		builder.Append('{');
		int columnCount = BitConverter.ToInt32(tokens, extraOffset);
		extraOffset += 4;
		int rowCount = BitConverter.ToInt32(tokens, extraOffset);
		extraOffset += 4;
		int textLength;
		for (int i = 0; i < rowCount; i++)
		{
			for (int j = 0; j < columnCount; j++)
			{
				switch (tokens[extraOffset])
				{
				// Number: the type byte plus an 8-byte double, 9 bytes;
				// StringBuilder.Append(double) formats it with the current culture.
				case 0:
					extraOffset++;
					builder.Append(BitConverter.ToDouble(tokens, extraOffset));
					extraOffset += 8;
					if (j != columnCount - 1)
					{
						builder.Append(',');
					}
					break;
				// Text: a 16-bit length and UTF-16 characters. An empty string takes 3 bytes and
				// writes nothing, not even quotes.
				case 1:
					extraOffset++;
					textLength = BitConverter.ToUInt16(tokens, extraOffset);
					if (textLength != 0)
					{
						builder.Append('"');
						string value = Encoding.Unicode.GetString(tokens, extraOffset + 2, textLength * 2);
						extraOffset += 2 + textLength * 2;
						builder.Append(value);
						builder.Append('"');
					}
					else
					{
						extraOffset += 2;
					}
					if (j != columnCount - 1)
					{
						builder.Append(',');
					}
					break;
				// Boolean: a value byte of 1 means true, and Append(bool) writes True or False; 2
				// bytes in all.
				case 2:
					builder.Append(tokens[extraOffset + 1] == 1);
					if (j != columnCount - 1)
					{
						builder.Append(',');
					}
					extraOffset += 2;
					break;
				// Error: the code byte is formatted by ErrorValue.FormatCode. The element takes 5
				// bytes, so the 3 bytes after the code are skipped.
				case 4:
					builder.Append(ErrorValue.FormatCode(tokens[extraOffset + 1]));
					if (j != columnCount - 1)
					{
						builder.Append(',');
					}
					extraOffset += 5;
					break;
				default:
					continue;
				}
			}
			// Columns are separated by ',' and rows by ';', with no separator after the last item
			// in either case.
			if (i != rowCount - 1)
			{
				builder.Append(';');
			}
		}
		builder.Append('}');
	}

	/// <summary>
	/// Handles an attribute token; offset arrives at its kind byte. Kind 4 reads a 16-bit count
	/// three bytes further on and skips that many more bytes. Kind 16 wraps the top operand in the
	/// same pooled text as variable function index 4 and a ')', leaving the stack as it is. Every
	/// other kind is 3 bytes long and produces no text.
	/// </summary>
	private void ProcessAttribute(byte[] tokens, ref int offset, ArrayList positions)
	{
		byte kind = tokens[offset];
		if (kind != 4)
		{
			if (kind == 16)
			{
				int position = (int)positions[positions.Count - 1];
				builder.Insert(position, StringPool.Lookup(-187794020));
				builder.Append(')');
				offset += 3;
				return;
			}
		}
		else
		{
			offset += 3;
			int skip = BitConverter.ToUInt16(tokens, offset);
			// Example: with the kind byte at 10 and a stored count of 6, the count is read at 13
			// and offset ends at 19.
			offset += skip;
			return;
		}
		offset += 3;
	}

	/// <summary>
	/// Turns the 16-bit sheet index at offset into display text through ReferenceFormatter.bhpd;
	/// callers treat a leading '#' as an unresolved sheet.
	/// </summary>
	private string GetSheetName(byte[] tokens, int offset)
	{
		return ReferenceFormatter.bhpd(BitConverter.ToUInt16(tokens, offset), workbook, 0, null);
	}

	/// <summary>
	/// Renders a 12-byte area in R1C1 form. Rows are 32-bit values at 0 and 4 and columns are
	/// 14-bit values at 8 and 10. Bit 0x80 of bytes 9 and 11 marks a relative row and 0x40 a
	/// relative column. Absolute parts print the index plus 1. Relative parts print in brackets,
	/// and nothing follows the letter when the offset is 0. With rawOffsets the stored value is
	/// itself the offset; otherwise the current row or column is subtracted. Example: absolute rows
	/// 0 and 4 with relative columns 1 and 2 at column 0 give R1C[1]:R5C[2].
	/// </summary>
	private string FormatArea(byte[] tokens, int offset, int row, int column, bool rawOffsets)
	{
		int firstRow = BitConverter.ToInt32(tokens, offset);
		int lastRow = BitConverter.ToInt32(tokens, offset + 4);
		int firstColumn = BinaryFieldCodec.ReadUInt14(tokens, offset + 8);
		int lastColumn = BinaryFieldCodec.ReadUInt14(tokens, offset + 10);
		StringBuilder stringBuilder = new StringBuilder();
		bool firstRowAbsolute = true;
		bool firstColumnAbsolute = true;
		bool lastRowAbsolute = true;
		bool lastColumnAbsolute = true;
		if ((tokens[offset + 9] & 128) != 0)
		{
			firstRowAbsolute = false;
		}
		if ((tokens[offset + 9] & 64) != 0)
		{
			firstColumnAbsolute = false;
		}
		if ((tokens[offset + 11] & 128) != 0)
		{
			lastRowAbsolute = false;
		}
		if ((tokens[offset + 11] & 0x40) != 0)
		{
			lastColumnAbsolute = false;
		}
		// Rows 0 through 1048575 form a whole-column area, written with column parts only. This
		// test comes first, so an area that also spans every column is written in this form.
		if (firstRow == 0 && lastRow == 1048575)
		{
			// Example: relative columns 3 and 5 at current column 4, without rawOffsets, give
			// C[-1]:C[1].
			stringBuilder.Append('C');
			if (firstColumnAbsolute)
			{
				stringBuilder.Append(firstColumn + 1);
			}
			else if (rawOffsets)
			{
				if (firstColumn != 0)
				{
					stringBuilder.Append('[');
					stringBuilder.Append(firstColumn);
					stringBuilder.Append(']');
				}
			}
			else if (firstColumn - column != 0)
			{
				stringBuilder.Append('[');
				stringBuilder.Append(firstColumn - column);
				stringBuilder.Append(']');
			}
			stringBuilder.Append(':');
			stringBuilder.Append('C');
			if (lastColumnAbsolute)
			{
				stringBuilder.Append(lastColumn + 1);
			}
			else if (rawOffsets)
			{
				if (lastColumn != 0)
				{
					stringBuilder.Append('[');
					stringBuilder.Append(lastColumn);
					stringBuilder.Append(']');
				}
			}
			else if (lastColumn - column != 0)
			{
				stringBuilder.Append('[');
				stringBuilder.Append(lastColumn - column);
				stringBuilder.Append(']');
			}
		}
		else if (firstColumn == 0 && lastColumn == 16383)
		{
			// Columns 0 through 16383 form a whole-row area, written with row parts only, using
			// the same absolute and relative rules.
			stringBuilder.Append('R');
			if (firstRowAbsolute)
			{
				stringBuilder.Append(firstRow + 1);
			}
			else if (rawOffsets)
			{
				if (firstRow != 0)
				{
					stringBuilder.Append('[');
					stringBuilder.Append(firstRow);
					stringBuilder.Append(']');
				}
			}
			else if (firstRow - row != 0)
			{
				stringBuilder.Append('[');
				stringBuilder.Append(firstRow - row);
				stringBuilder.Append(']');
			}
			stringBuilder.Append(':');
			stringBuilder.Append('R');
			if (lastRowAbsolute)
			{
				stringBuilder.Append(lastRow + 1);
			}
			else if (rawOffsets)
			{
				if (lastRow != 0)
				{
					stringBuilder.Append('[');
					stringBuilder.Append(lastRow);
					stringBuilder.Append(']');
				}
			}
			else if (lastRow - row != 0)
			{
				stringBuilder.Append('[');
				stringBuilder.Append(lastRow - row);
				stringBuilder.Append(']');
			}
		}
		else
		{
			// General area: both corners get full row and column parts.
			stringBuilder.Append('R');
			if (firstRowAbsolute)
			{
				stringBuilder.Append(firstRow + 1);
			}
			else
			{
				// Only the local copy changes. With rawOffsets the stored value is printed
				// unchanged as the offset.
				if (!rawOffsets)
				{
					firstRow -= row;
				}
				if (firstRow != 0)
				{
					stringBuilder.Append('[');
					stringBuilder.Append(firstRow);
					stringBuilder.Append(']');
				}
			}
			stringBuilder.Append('C');
			if (firstColumnAbsolute)
			{
				stringBuilder.Append(firstColumn + 1);
			}
			else
			{
				if (!rawOffsets)
				{
					firstColumn -= column;
				}
				if (firstColumn != 0)
				{
					stringBuilder.Append('[');
					stringBuilder.Append(firstColumn);
					stringBuilder.Append(']');
				}
			}
			stringBuilder.Append(':');
			stringBuilder.Append('R');
			if (lastRowAbsolute)
			{
				stringBuilder.Append(lastRow + 1);
			}
			else
			{
				if (!rawOffsets)
				{
					lastRow -= row;
				}
				if (lastRow != 0)
				{
					stringBuilder.Append('[');
					stringBuilder.Append(lastRow);
					stringBuilder.Append(']');
				}
			}
			stringBuilder.Append('C');
			if (lastColumnAbsolute)
			{
				stringBuilder.Append(lastColumn + 1);
			}
			else
			{
				if (!rawOffsets)
				{
					lastColumn -= column;
				}
				if (lastColumn != 0)
				{
					stringBuilder.Append('[');
					stringBuilder.Append(lastColumn);
					stringBuilder.Append(']');
				}
			}
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Renders one corner whose relative row and column are stored as deltas. The row and column
	/// offsets are passed separately so FormatRelativeArea can reuse this for both corners. The
	/// flags are in the byte after the column's first byte. A delta whose sum with the current
	/// index goes past the last row or column is taken as a wrapped negative. Example: stored row
	/// 1048575 at row 10 sums to 1048585, becomes -1 and prints R[-1].
	/// </summary>
	private string FormatRelativeCell(byte[] tokens, int rowOffset, int columnOffset, int row, int column)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append('R');
		if ((tokens[columnOffset + 1] & 0x80u) == 0)
		{
			stringBuilder.Append(BitConverter.ToInt32(tokens, rowOffset) + 1);
		}
		else
		{
			int rowDelta = BitConverter.ToInt32(tokens, rowOffset);
			if (rowDelta + row > 1048575)
			{
				rowDelta = rowDelta - 1048575 - 1;
			}
			if (rowDelta != 0)
			{
				stringBuilder.Append('[');
				stringBuilder.Append(rowDelta);
				stringBuilder.Append(']');
			}
		}
		stringBuilder.Append('C');
		if ((tokens[columnOffset + 1] & 0x40u) == 0)
		{
			stringBuilder.Append(BinaryFieldCodec.ReadUInt14(tokens, columnOffset) + 1);
		}
		else
		{
			int columnDelta = BinaryFieldCodec.ReadUInt14(tokens, columnOffset);
			// Column example: stored 16382 at column 5 sums past 16383, becomes 16382 - 16384 = -2
			// and prints C[-2].
			if (columnDelta + column > 16383)
			{
				columnDelta = columnDelta - 16383 - 1;
			}
			if (columnDelta != 0)
			{
				stringBuilder.Append('[');
				stringBuilder.Append(columnDelta);
				stringBuilder.Append(']');
			}
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Renders a 12-byte area whose relative parts are stored as deltas, with the same layout and
	/// flag bits as FormatArea. Unlike FormatArea, it tests the whole-row form (columns 0 through
	/// 16383) before the whole-column form. The general case is two FormatRelativeCell corners
	/// joined by ':'.
	/// </summary>
	private string FormatRelativeArea(byte[] tokens, int offset, int row, int column)
	{
		StringBuilder stringBuilder;
		int firstColumnDelta;
		int lastColumnDelta;
		int firstRow = BitConverter.ToInt32(tokens, offset);
		int lastRow = BitConverter.ToInt32(tokens, offset + 4);
		int firstColumn = BinaryFieldCodec.ReadUInt14(tokens, offset + 8);
		int lastColumn = BinaryFieldCodec.ReadUInt14(tokens, offset + 10);
		stringBuilder = new StringBuilder();
		bool firstRowAbsolute = true;
		bool firstColumnAbsolute = true;
		bool lastRowAbsolute = true;
		bool lastColumnAbsolute = true;
		if ((tokens[offset + 9] & 128) != 0)
		{
			firstRowAbsolute = false;
		}
		if ((tokens[offset + 9] & 64) != 0)
		{
			firstColumnAbsolute = false;
		}
		if ((tokens[offset + 11] & 128) != 0)
		{
			lastRowAbsolute = false;
		}
		if ((tokens[offset + 11] & 0x40) != 0)
		{
			lastColumnAbsolute = false;
		}
		if (firstColumn == 0 && lastColumn == 16383)
		{
			stringBuilder.Append('R');
			if (firstRowAbsolute)
			{
				stringBuilder.Append(firstRow + 1);
			}
			else
			{
				// Relative rows in the whole-row form are the low 16 bits of the stored row read
				// as signed, so a stored 65535 prints R[-1]. The current row is not used here.
				stringBuilder.Append('[');
				stringBuilder.Append(BitConverter.ToInt16(tokens, offset));
				stringBuilder.Append(']');
			}
			stringBuilder.Append(':');
			stringBuilder.Append('R');
			if (lastRowAbsolute)
			{
				stringBuilder.Append(lastRow + 1);
			}
			else
			{
				stringBuilder.Append('[');
				stringBuilder.Append(BitConverter.ToInt16(tokens, offset + 4));
				stringBuilder.Append(']');
			}
			return stringBuilder.ToString();
		}
		if (firstRow == 0 && lastRow == 1048575)
		{
			stringBuilder.Append('C');
			if (firstColumnAbsolute)
			{
				stringBuilder.Append(firstColumn + 1);
			}
			else
			{
				// Column deltas wrap past 16383 the same way as in FormatRelativeCell.
				firstColumnDelta = BinaryFieldCodec.ReadUInt14(tokens, offset + 8);
				if (firstColumnDelta + column > 16383)
				{
					firstColumnDelta = firstColumnDelta - 16383 - 1;
				}
				// Unlike FormatRelativeCell, a zero delta still prints brackets here, giving C[0].
				stringBuilder.Append('[');
				stringBuilder.Append(firstColumnDelta);
				stringBuilder.Append(']');
			}
			// The second column part is left out when both ends have the same flag and stored
			// value, so one relative column prints as C[1] rather than C[1]:C[1].
			if (lastColumnAbsolute != firstColumnAbsolute || firstColumn != lastColumn)
			{
				stringBuilder.Append(':');
				stringBuilder.Append('C');
				if (lastColumnAbsolute)
				{
					stringBuilder.Append(lastColumn + 1);
				}
				else
				{
					lastColumnDelta = BinaryFieldCodec.ReadUInt14(tokens, offset + 10);
					if (lastColumnDelta + column > 16383)
					{
						lastColumnDelta = lastColumnDelta - 16383 - 1;
					}
					stringBuilder.Append('[');
					stringBuilder.Append(lastColumnDelta);
					stringBuilder.Append(']');
				}
			}
			return stringBuilder.ToString();
		}
		// First corner: row at offset, column and flags at offset + 8. Second corner: row at
		// offset + 4, column and flags at offset + 10.
		stringBuilder.Append(FormatRelativeCell(tokens, offset, offset + 8, row, column));
		stringBuilder.Append(':');
		stringBuilder.Append(FormatRelativeCell(tokens, offset + 4, offset + 10, row, column));
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Renders a 6-byte cell reference: a 32-bit row, a 14-bit column at offset + 4, and flags in
	/// byte offset + 5. A relative part is always the stored index minus the given row or column,
	/// with no rawOffsets choice. Example: a relative stored row 7 at row 5 with an absolute column
	/// 2 gives R[2]C3.
	/// </summary>
	private string FormatCell(byte[] tokens, int offset, int row, int column)
	{
		StringBuilder stringBuilder;
		int cellRow = BitConverter.ToInt32(tokens, offset);
		int cellColumn = BinaryFieldCodec.ReadUInt14(tokens, offset + 4);
		bool rowAbsolute = true;
		bool columnAbsolute = true;
		byte flags = tokens[offset + 5];
		if ((flags & 0x40u) != 0)
		{
			columnAbsolute = false;
		}
		if ((flags & 0x80u) != 0)
		{
			rowAbsolute = false;
		}
		stringBuilder = new StringBuilder();
		stringBuilder.Append('R');
		if (rowAbsolute)
		{
			stringBuilder.Append(cellRow + 1);
		}
		else if (cellRow - row != 0)
		{
			stringBuilder.Append('[');
			stringBuilder.Append(cellRow - row);
			stringBuilder.Append(']');
		}
		stringBuilder.Append('C');
		if (columnAbsolute)
		{
			stringBuilder.Append(cellColumn + 1);
		}
		else if (cellColumn - column != 0)
		{
			stringBuilder.Append('[');
			stringBuilder.Append(cellColumn - column);
			stringBuilder.Append(']');
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Builds a call whose function name is itself an operand already on the stack. The count byte
	/// includes that name, so the real argument count is one less. Commas go between the arguments
	/// and pooled text goes between the name and the first argument. The argument entries are then
	/// popped, leaving the name's entry to cover the whole call, which ')' closes.
	/// </summary>
	private void AppendUserFunction(byte[] tokens, int offset, ArrayList positions)
	{
		int argumentCount = tokens[offset] - 1;
		int position;
		// Commas are inserted from the top of the stack downward. Each insertion lands after every
		// offset still to be used, so those offsets are not shifted. Example: "pelvilia" with entries
		// [0,1,2] becomes "xy,z" after inserting at 2, then "x,y,z" after inserting at 1.
		for (int i = 1; i < argumentCount; i++)
		{
			position = (int)positions[positions.Count - i];
			builder.Insert(position, ',');
		}
		// Example: name at 0, arguments at 1 and 2, count byte 3. After the comma at 2, the pooled
		// text goes in at 1, the entries for 1 and 2 are removed, and the stack is [0].
		int first = positions.Count - argumentCount;
		// With no arguments there is no entry to use, so the text goes at the current end and a
		// new entry is pushed for it.
		if (first < positions.Count)
		{
			position = (int)positions[first];
		}
		else
		{
			position = builder.Length;
			positions.Add(position);
		}
		builder.Insert(position, StringPool.Lookup(-187749581));
		if (tokens[offset] - 1 > 0)
		{
			// Starting at Count - count + 1 removes the top count - 1 entries, all the arguments,
			// and keeps the name's entry.
			positions.RemoveRange(positions.Count - tokens[offset] + 1, tokens[offset] - 1);
		}
		builder.Append(')');
	}

	/// <summary>
	/// Builds a call from the argument count in the token; offset is at the count byte and the
	/// 16-bit index follows it. Index 255 means the name comes from an operand, handled by
	/// AppendUserFunction. For other indices, commas separate the top count entries, the function's
	/// text goes in at the first argument, count - 1 entries are popped so the first becomes the
	/// call's entry, and ')' is appended. Example: arguments at 0 and 1 with count 2 leave stack
	/// [0].
	/// </summary>
	private void AppendVariableFunction(byte[] tokens, int offset, ArrayList positions)
	{
		ushort functionIndex = BitConverter.ToUInt16(tokens, offset + 1);
		if (functionIndex == 255)
		{
			AppendUserFunction(tokens, offset, positions);
			return;
		}
		int position;
		for (int i = 1; i < tokens[offset]; i++)
		{
			position = (int)positions[positions.Count - i];
			builder.Insert(position, ',');
		}
		int first = positions.Count - tokens[offset];
		// Zero arguments: the call's text starts at the current end and a new entry is pushed, so
		// the call still counts as one operand.
		if (first < positions.Count)
		{
			position = (int)positions[first];
		}
		else
		{
			position = builder.Length;
			positions.Add(position);
		}
		// Known indices map to pooled text, and indices 13 and 204 share one string. Any other
		// index falls back to FunctionInfo.
		switch (functionIndex)
		{
		case 0:
			builder.Insert(position, StringPool.Lookup(-187794335));
			break;
		case 1:
			builder.Insert(position, StringPool.Lookup(-187794316));
			break;
		case 4:
			builder.Insert(position, StringPool.Lookup(-187794020));
			break;
		case 5:
			builder.Insert(position, StringPool.Lookup(-187794306));
			break;
		case 6:
			builder.Insert(position, StringPool.Lookup(-187797918));
			break;
		case 7:
			builder.Insert(position, StringPool.Lookup(-187797607));
			break;
		case 8:
			builder.Insert(position, StringPool.Lookup(-187794353));
			break;
		case 9:
			builder.Insert(position, StringPool.Lookup(-187794352));
			break;
		case 11:
			builder.Insert(position, StringPool.Lookup(-187794394));
			break;
		case 12:
			builder.Insert(position, StringPool.Lookup(-187794389));
			break;
		case 13:
			builder.Insert(position, StringPool.Lookup(-187794370));
			break;
		case 14:
			builder.Insert(position, StringPool.Lookup(-187794420));
			break;
		case 28:
			builder.Insert(position, StringPool.Lookup(-187794413));
			break;
		case 29:
			builder.Insert(position, StringPool.Lookup(-187794207));
			break;
		case 36:
			builder.Insert(position, StringPool.Lookup(-187794188));
			break;
		case 37:
			builder.Insert(position, StringPool.Lookup(-187794183));
			break;
		case 46:
			builder.Insert(position, StringPool.Lookup(-187794237));
			break;
		case 49:
			builder.Insert(position, StringPool.Lookup(-187794220));
			break;
		case 50:
			builder.Insert(position, StringPool.Lookup(-187794214));
			break;
		case 51:
			builder.Insert(position, StringPool.Lookup(-187794263));
			break;
		case 52:
			builder.Insert(position, StringPool.Lookup(-187794241));
			break;
		case 56:
			builder.Insert(position, StringPool.Lookup(-187794291));
			break;
		case 57:
			builder.Insert(position, StringPool.Lookup(-187794281));
			break;
		case 59:
			builder.Insert(position, StringPool.Lookup(-187794279));
			break;
		case 62:
			builder.Insert(position, StringPool.Lookup(-187793566));
			break;
		case 64:
			builder.Insert(position, StringPool.Lookup(-187793545));
			break;
		case 70:
			builder.Insert(position, StringPool.Lookup(-187793542));
			break;
		case 78:
			builder.Insert(position, StringPool.Lookup(-187793589));
			break;
		case 82:
			builder.Insert(position, StringPool.Lookup(-187793575));
			break;
		case 100:
			builder.Insert(position, StringPool.Lookup(-187793617));
			break;
		case 101:
			builder.Insert(position, StringPool.Lookup(-187793603));
			break;
		case 102:
			builder.Insert(position, StringPool.Lookup(-187793662));
			break;
		case 109:
			builder.Insert(position, StringPool.Lookup(-187793645));
			break;
		case 115:
			builder.Insert(position, StringPool.Lookup(-187793436));
			break;
		case 116:
			builder.Insert(position, StringPool.Lookup(-187793432));
			break;
		case 120:
			builder.Insert(position, StringPool.Lookup(-187793409));
			break;
		case 124:
			builder.Insert(position, StringPool.Lookup(-187793463));
			break;
		case 125:
			builder.Insert(position, StringPool.Lookup(-187793443));
			break;
		case 144:
			builder.Insert(position, StringPool.Lookup(-187793503));
			break;
		case 148:
			builder.Insert(position, StringPool.Lookup(-187793494));
			break;
		case 169:
			builder.Insert(position, StringPool.Lookup(-187793478));
			break;
		case 183:
			builder.Insert(position, StringPool.Lookup(-187793528));
			break;
		case 193:
			builder.Insert(position, StringPool.Lookup(-187797811));
			break;
		case 194:
			builder.Insert(position, StringPool.Lookup(-187793511));
			break;
		case 197:
			builder.Insert(position, StringPool.Lookup(-187793811));
			break;
		case 204:
			builder.Insert(position, StringPool.Lookup(-187794370));
			break;
		case 216:
			builder.Insert(position, StringPool.Lookup(-187793808));
			break;
		case 219:
			builder.Insert(position, StringPool.Lookup(-187793852));
			break;
		case 220:
			builder.Insert(position, StringPool.Lookup(-187793835));
			break;
		case 227:
			builder.Insert(position, StringPool.Lookup(-187793830));
			break;
		case 228:
			builder.Insert(position, StringPool.Lookup(-187793880));
			break;
		case 269:
			builder.Insert(position, StringPool.Lookup(-187793862));
			break;
		case 270:
			builder.Insert(position, StringPool.Lookup(-187793912));
			break;
		case 272:
			builder.Insert(position, StringPool.Lookup(-187793896));
			break;
		case 317:
			builder.Insert(position, StringPool.Lookup(-187793687));
			break;
		case 318:
			builder.Insert(position, StringPool.Lookup(-187793667));
			break;
		case 319:
			builder.Insert(position, StringPool.Lookup(-187793728));
			break;
		case 320:
			builder.Insert(position, StringPool.Lookup(-187793711));
			break;
		case 321:
			builder.Insert(position, StringPool.Lookup(-187793754));
			break;
		case 322:
			builder.Insert(position, StringPool.Lookup(-187793739));
			break;
		case 323:
			builder.Insert(position, StringPool.Lookup(-187793735));
			break;
		case 324:
			builder.Insert(position, StringPool.Lookup(-187793779));
			break;
		case 329:
			builder.Insert(position, StringPool.Lookup(-187793776));
			break;
		case 330:
			builder.Insert(position, StringPool.Lookup(-187797139));
			break;
		case 336:
			builder.Insert(position, StringPool.Lookup(-187797135));
			break;
		case 344:
			builder.Insert(position, StringPool.Lookup(-187797182));
			break;
		case 345:
			builder.Insert(position, StringPool.Lookup(-187797166));
			break;
		case 354:
			builder.Insert(position, StringPool.Lookup(-187797215));
			break;
		case 358:
			builder.Insert(position, StringPool.Lookup(-187797196));
			break;
		case 359:
			builder.Insert(position, StringPool.Lookup(-187797248));
			break;
		case 361:
			builder.Insert(position, StringPool.Lookup(-187797229));
			break;
		case 363:
			builder.Insert(position, StringPool.Lookup(-187797021));
			break;
		case 364:
			builder.Insert(position, StringPool.Lookup(-187797001));
			break;
		case 366:
			builder.Insert(position, StringPool.Lookup(-187797052));
			break;
		case 367:
			builder.Insert(position, StringPool.Lookup(-187797046));
			break;
		default:
		{
			// Fallback: FunctionInfo.sfm supplies the name in seq, followed by the same pooled
			// text used after user-defined function names. With no entry, the method returns
			// before popping entries or appending ')'.
			FunctionInfo info = FunctionInfo.sfm(functionIndex);
			if (info != null)
			{
				builder.Insert(position, info.seq + StringPool.Lookup(-187749581));
				break;
			}
			return;
		}
		}
		// Pops every argument entry except the first, which now marks the start of the call's
		// text.
		if (tokens[offset] - 1 > 0)
		{
			positions.RemoveRange(positions.Count - tokens[offset] + 1, tokens[offset] - 1);
		}
		builder.Append(')');
	}

	/// <summary>
	/// Builds a call whose argument count is fixed by the 16-bit function index read at offset.
	/// Zero-argument functions push a new entry and append their text. One-argument functions
	/// insert their text at the top entry and leave the stack as it is. n-argument functions insert
	/// n - 1 commas, put their text at the nth entry from the top and pop the rest. Cases that need
	/// several arguments return without writing anything when the stack is too short. Every case
	/// that does not return early ends with ')'.
	/// </summary>
	private void AppendFixedFunction(byte[] tokens, int offset, ArrayList positions)
	{
		int position;
		ushort functionIndex = BitConverter.ToUInt16(tokens, offset);
		switch (functionIndex)
		{
		// One-argument pattern: the top operand becomes the call's argument in place.
		case 2:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187797026));
			break;
		case 3:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187797086));
			break;
		// Zero-argument pattern: a new operand starts at the current end.
		case 10:
			positions.Add(builder.Length);
			builder.Append(StringPool.Lookup(-187797069));
			break;
		case 15:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187797115));
			break;
		case 16:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187797106));
			break;
		case 17:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187797101));
			break;
		case 18:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187797404));
			break;
		case 19:
			positions.Add(builder.Length);
			builder.Append(StringPool.Lookup(-187797400));
			break;
		case 20:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187797390));
			break;
		case 21:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187797434));
			break;
		case 22:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187797429));
			break;
		case 23:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187797411));
			break;
		case 24:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187797472));
			break;
		case 25:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187797451));
			break;
		case 26:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187797442));
			break;
		// Two-argument pattern. Example: stack [0,1] over "AB": ',' at 1 gives "A,B", the text
		// goes in at 0, the top is popped, and the remaining entry is set to the call's start, the
		// value it already holds.
		case 27:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187797502));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 30:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187797487));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		// Three-argument pattern: commas at the top two entries, the text at the third, and the
		// top two popped; the surviving entry already marks the call's start.
		case 31:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187797275));
			positions.RemoveRange(positions.Count - 2, 2);
			break;
		case 32:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187797266));
			break;
		case 33:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187797261));
			break;
		case 34:
			positions.Add(builder.Length);
			builder.Append(StringPool.Lookup(-187797306));
			break;
		case 35:
			positions.Add(builder.Length);
			builder.Append(StringPool.Lookup(-187797302));
			break;
		case 38:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187797287));
			break;
		case 39:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187797342));
			// Removing the second entry from the top and then overwriting the new top with
			// position leaves the same stack as popping the top.
			positions.RemoveRange(positions.Count - 2, 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 40:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187797321));
			positions.RemoveRange(positions.Count - 2, 2);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 41:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187797371));
			// Removing the two entries below the top and then overwriting the top with position
			// also leaves only the first argument's start.
			positions.RemoveRange(positions.Count - 3, 2);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 42:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187797367));
			positions.RemoveRange(positions.Count - 2, 2);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 43:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187797351));
			positions.RemoveRange(positions.Count - 2, 2);
			break;
		case 44:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187796627));
			positions.RemoveRange(positions.Count - 2, 2);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			else
			{
				positions.Add(position);
			}
			break;
		case 45:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187796623));
			positions.RemoveRange(positions.Count - 2, 2);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 47:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187796665));
			positions.RemoveRange(positions.Count - 2, 2);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 48:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187796661));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 63:
			positions.Add(builder.Length);
			builder.Append(StringPool.Lookup(-187796641));
			break;
		case 65:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187796701));
			positions.RemoveRange(positions.Count - 2, 2);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			else
			{
				positions.Add(position);
			}
			break;
		case 66:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187796681));
			positions.RemoveRange(positions.Count - 2, 2);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 67:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796677));
			break;
		case 68:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796724));
			break;
		case 69:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796717));
			break;
		case 71:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796505));
			break;
		case 72:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796501));
			break;
		case 73:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796487));
			break;
		case 74:
			positions.Add(builder.Length);
			builder.Append(StringPool.Lookup(-187796529));
			break;
		case 75:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796528));
			break;
		case 76:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796569));
			break;
		case 77:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796565));
			break;
		case 83:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796552));
			break;
		case 97:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187796597));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 98:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796578));
			break;
		case 99:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796894));
			break;
		case 105:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796874));
			break;
		case 111:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796923));
			break;
		case 112:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796919));
			break;
		case 113:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796900));
			break;
		case 114:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796957));
			break;
		case 117:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187796943));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 118:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796988));
			break;
		// Four-argument pattern: three commas, the text at the fourth entry from the top, and
		// three entries popped.
		case 119:
			if (positions.Count < 4)
			{
				return;
			}
			for (int i = 1; i < 4; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 4];
			builder.Insert(position, StringPool.Lookup(-187796984));
			positions.RemoveRange(positions.Count - 3, 3);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 121:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796967));
			break;
		case 127:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796755));
			break;
		case 128:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796749));
			break;
		case 129:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796797));
			break;
		case 130:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796784));
			break;
		case 131:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796773));
			break;
		case 140:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796830));
			break;
		case 141:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796803));
			break;
		case 142:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187796852));
			positions.RemoveRange(positions.Count - 2, 2);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 143:
			if (positions.Count < 4)
			{
				return;
			}
			for (int i = 1; i < 4; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 4];
			builder.Insert(position, StringPool.Lookup(-187796847));
			positions.RemoveRange(positions.Count - 3, 3);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 163:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796838));
			break;
		case 164:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796117));
			break;
		case 165:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187796101));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 184:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796146));
			break;
		case 189:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187796142));
			positions.RemoveRange(positions.Count - 2, 2);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 190:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796190));
			break;
		case 195:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187796163));
			positions.RemoveRange(positions.Count - 2, 2);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 196:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187796222));
			positions.RemoveRange(positions.Count - 2, 2);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 198:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796207));
			break;
		case 199:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187796000));
			positions.RemoveRange(positions.Count - 2, 2);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 212:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187795983));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 213:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187796026));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 214:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796015));
			break;
		case 215:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796006));
			break;
		// Here position is taken before the append, which gives the same result as the other
		// zero-argument cases.
		case 221:
			position = builder.Length;
			builder.Append(StringPool.Lookup(-187796054));
			positions.Add(position);
			break;
		case 229:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796039));
			break;
		case 230:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796083));
			break;
		case 231:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796079));
			break;
		case 232:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796379));
			break;
		case 233:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796376));
			break;
		case 234:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796353));
			break;
		case 235:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187796414));
			positions.RemoveRange(positions.Count - 2, 2);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 252:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187796394));
			positions.RemoveAt(positions.Count - 1);
			break;
		case 273:
			if (positions.Count < 4)
			{
				return;
			}
			for (int i = 1; i < 4; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 4];
			builder.Insert(position, StringPool.Lookup(-187796447));
			positions.RemoveRange(positions.Count - 3, 3);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 274:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187796432));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 275:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187796479));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 276:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187796457));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 277:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187796251));
			positions.RemoveRange(positions.Count - 2, 2);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 278:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187796233));
			positions.RemoveRange(positions.Count - 2, 2);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 279:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796282));
			break;
		case 280:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187796278));
			positions.RemoveRange(positions.Count - 2, 2);
			break;
		case 281:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187796315));
			positions.RemoveRange(positions.Count - 2, 2);
			break;
		case 282:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187796312));
			positions.RemoveRange(positions.Count - 2, 2);
			break;
		case 283:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796292));
			break;
		case 284:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187796350));
			break;
		case 286:
			if (positions.Count < 4)
			{
				return;
			}
			for (int i = 1; i < 4; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 4];
			builder.Insert(position, StringPool.Lookup(-187796323));
			positions.RemoveRange(positions.Count - 3, 3);
			break;
		case 287:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187795604));
			positions.RemoveRange(positions.Count - 2, 2);
			break;
		case 285:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187795588));
			positions.RemoveAt(positions.Count - 1);
			break;
		case 288:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187795645));
			positions.RemoveAt(positions.Count - 1);
			break;
		case 289:
			if (positions.Count < 4)
			{
				return;
			}
			for (int i = 1; i < 4; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 4];
			builder.Insert(position, StringPool.Lookup(-187795632));
			positions.RemoveRange(positions.Count - 3, 3);
			break;
		case 290:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187795667));
			positions.RemoveRange(positions.Count - 2, 2);
			break;
		case 291:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187795650));
			positions.RemoveRange(positions.Count - 2, 2);
			break;
		case 292:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187795700));
			positions.RemoveRange(positions.Count - 2, 2);
			break;
		case 293:
			if (positions.Count < 4)
			{
				return;
			}
			for (int i = 1; i < 4; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 4];
			builder.Insert(position, StringPool.Lookup(-187795688));
			positions.RemoveRange(positions.Count - 3, 3);
			break;
		case 294:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187795480));
			break;
		case 295:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187795461));
			positions.RemoveRange(positions.Count - 2, 2);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 296:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187795512));
			break;
		case 297:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187795496));
			positions.RemoveRange(positions.Count - 2, 2);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 298:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187795531));
			break;
		case 299:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187795522));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 300:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187795572));
			positions.RemoveRange(positions.Count - 2, 2);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 301:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187795555));
			positions.RemoveRange(positions.Count - 2, 2);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 302:
			if (positions.Count < 4)
			{
				return;
			}
			for (int i = 1; i < 4; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 4];
			builder.Insert(position, StringPool.Lookup(-187795872));
			positions.RemoveRange(positions.Count - 3, 3);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 303:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187795855));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 304:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187795898));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 305:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187795882));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 306:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187795930));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 307:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187795913));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 308:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187795963));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 309:
			if (positions.Count < 3)
			{
				return;
			}
			for (int i = 1; i < 3; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 3];
			builder.Insert(position, StringPool.Lookup(-187795960));
			positions.RemoveRange(positions.Count - 2, 2);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 310:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187795944));
			positions.RemoveAt(positions.Count - 1);
			break;
		case 311:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187795729));
			positions.RemoveAt(positions.Count - 1);
			break;
		case 312:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187795714));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 313:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187795761));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 314:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187795760));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 315:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187795801));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 316:
			if (positions.Count < 4)
			{
				return;
			}
			for (int i = 1; i < 4; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			position = (int)positions[positions.Count - 4];
			builder.Insert(position, StringPool.Lookup(-187795798));
			positions.RemoveRange(positions.Count - 3, 3);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 325:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187797597));
			positions.RemoveAt(positions.Count - 1);
			break;
		case 326:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187797578));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 327:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187795783));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 328:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187795831));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 331:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187795813));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 332:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187807381));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 337:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187807361));
			positions.RemoveAt(positions.Count - 1);
			break;
		case 342:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187807422));
			break;
		case 343:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187807405));
			break;
		case 346:
			if (positions.Count < 2)
			{
				return;
			}
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, ',');
			position = (int)positions[positions.Count - 2];
			builder.Insert(position, StringPool.Lookup(-187797847));
			positions.RemoveAt(positions.Count - 1);
			if (positions.Count > 0)
			{
				positions[positions.Count - 1] = position;
			}
			break;
		case 347:
			position = (int)positions[positions.Count - 1];
			builder.Insert(position, StringPool.Lookup(-187807456));
			break;
		// Other indices: FunctionInfo.sfm gives the argument count in ses and the name in seq.
		// With ses 0 the call starts at the end and is pushed. Otherwise ses - 1 commas are
		// inserted, the name and pooled text go in at the first argument, ses - 1 entries are
		// popped and the survivor is set to the call's start. It returns without output when there
		// is no info or too few entries.
		default:
		{
			FunctionInfo info = FunctionInfo.sfm(functionIndex);
			if (info == null)
			{
				return;
			}
			if (positions.Count < info.ses)
			{
				return;
			}
			for (int i = 1; i < info.ses; i++)
			{
				position = (int)positions[positions.Count - i];
				builder.Insert(position, ',');
			}
			// Example: ses 3 over entries [0,2,4] puts commas at 4 and then 2, the name at 0, and
			// leaves [0].
			position = info.ses > 0 ? (int)positions[positions.Count - info.ses] : builder.Length;
			builder.Insert(position, info.seq + StringPool.Lookup(-187749581));
			if (info.ses > 1)
			{
				positions.RemoveRange(positions.Count - info.ses + 1, info.ses - 1);
			}
			if (info.ses > 0)
			{
				positions[positions.Count - 1] = position;
			}
			else
			{
				positions.Add(position);
			}
			break;
		}
		}
		// The arguments' text always runs to the builder's end, so appending here closes the call.
		builder.Append(')');
	}
}
