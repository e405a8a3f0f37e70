using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;

internal sealed class FormulaWriter2
{
	/// <summary>
	/// Maps a fixed-arity function id to a pair: element 0 is the argument count and element 1 is
	/// the StringPool key of the text inserted before the arguments. WrapArguments consumes the
	/// pair. Ids missing here fall back to FunctionInfo.Find in AppendFunction.
	/// </summary>
	private static readonly Dictionary<int, int[]> FixedFunctions = new Dictionary<int, int[]>
	{
		{ 2, new[] { 1, -187797026 } },
		{ 3, new[] { 1, -187797086 } },
		{ 10, new[] { 0, -187797069 } },
		{ 15, new[] { 1, -187797115 } },
		{ 16, new[] { 1, -187797106 } },
		{ 17, new[] { 1, -187797101 } },
		{ 18, new[] { 1, -187797404 } },
		{ 19, new[] { 0, -187797400 } },
		{ 20, new[] { 1, -187797390 } },
		{ 21, new[] { 1, -187797434 } },
		{ 22, new[] { 1, -187797429 } },
		{ 23, new[] { 1, -187797411 } },
		{ 24, new[] { 1, -187797472 } },
		{ 25, new[] { 1, -187797451 } },
		{ 26, new[] { 1, -187797442 } },
		{ 27, new[] { 2, -187797502 } },
		{ 30, new[] { 2, -187797487 } },
		{ 31, new[] { 3, -187797275 } },
		{ 32, new[] { 1, -187797266 } },
		{ 33, new[] { 1, -187797261 } },
		{ 34, new[] { 0, -187797306 } },
		{ 35, new[] { 0, -187797302 } },
		{ 38, new[] { 1, -187797287 } },
		{ 39, new[] { 2, -187797342 } },
		{ 40, new[] { 3, -187797321 } },
		{ 41, new[] { 3, -187797371 } },
		{ 42, new[] { 3, -187797367 } },
		{ 43, new[] { 3, -187797351 } },
		{ 44, new[] { 3, -187796627 } },
		{ 45, new[] { 3, -187796623 } },
		{ 47, new[] { 3, -187796665 } },
		{ 48, new[] { 2, -187796661 } },
		{ 63, new[] { 0, -187796641 } },
		{ 65, new[] { 3, -187796701 } },
		{ 66, new[] { 3, -187796681 } },
		{ 67, new[] { 1, -187796677 } },
		{ 68, new[] { 1, -187796724 } },
		{ 69, new[] { 1, -187796717 } },
		{ 71, new[] { 1, -187796505 } },
		{ 72, new[] { 1, -187796501 } },
		{ 73, new[] { 1, -187796487 } },
		{ 74, new[] { 0, -187796529 } },
		{ 75, new[] { 1, -187796528 } },
		{ 76, new[] { 1, -187796569 } },
		{ 77, new[] { 1, -187796565 } },
		{ 83, new[] { 1, -187796552 } },
		{ 97, new[] { 2, -187796597 } },
		{ 98, new[] { 1, -187796578 } },
		{ 99, new[] { 1, -187796894 } },
		{ 105, new[] { 1, -187796874 } },
		{ 111, new[] { 1, -187796923 } },
		{ 112, new[] { 1, -187796919 } },
		{ 113, new[] { 1, -187796900 } },
		{ 114, new[] { 1, -187796957 } },
		{ 117, new[] { 2, -187796943 } },
		{ 118, new[] { 1, -187796988 } },
		{ 119, new[] { 4, -187796984 } },
		{ 121, new[] { 1, -187796967 } },
		{ 127, new[] { 1, -187796755 } },
		{ 128, new[] { 1, -187796749 } },
		{ 129, new[] { 1, -187796797 } },
		{ 130, new[] { 1, -187796784 } },
		{ 131, new[] { 1, -187796773 } },
		{ 140, new[] { 1, -187796830 } },
		{ 141, new[] { 1, -187796803 } },
		{ 142, new[] { 3, -187796852 } },
		{ 143, new[] { 4, -187796847 } },
		{ 163, new[] { 1, -187796838 } },
		{ 164, new[] { 1, -187796117 } },
		{ 165, new[] { 2, -187796101 } },
		{ 184, new[] { 1, -187796146 } },
		{ 189, new[] { 3, -187796142 } },
		{ 190, new[] { 1, -187796190 } },
		{ 195, new[] { 3, -187796163 } },
		{ 196, new[] { 3, -187796222 } },
		{ 198, new[] { 1, -187796207 } },
		{ 199, new[] { 3, -187796000 } },
		{ 212, new[] { 2, -187795983 } },
		{ 213, new[] { 2, -187796026 } },
		{ 214, new[] { 1, -187796015 } },
		{ 215, new[] { 1, -187796006 } },
		{ 221, new[] { 0, -187796054 } },
		{ 229, new[] { 1, -187796039 } },
		{ 230, new[] { 1, -187796083 } },
		{ 231, new[] { 1, -187796079 } },
		{ 232, new[] { 1, -187796379 } },
		{ 233, new[] { 1, -187796376 } },
		{ 234, new[] { 1, -187796353 } },
		{ 235, new[] { 3, -187796414 } },
		{ 252, new[] { 2, -187796394 } },
		{ 273, new[] { 4, -187796447 } },
		{ 274, new[] { 2, -187796432 } },
		{ 275, new[] { 2, -187796479 } },
		{ 276, new[] { 2, -187796457 } },
		{ 277, new[] { 3, -187796251 } },
		{ 278, new[] { 3, -187796233 } },
		{ 279, new[] { 1, -187796282 } },
		{ 280, new[] { 3, -187796278 } },
		{ 281, new[] { 3, -187796315 } },
		{ 282, new[] { 3, -187796312 } },
		{ 283, new[] { 1, -187796292 } },
		{ 284, new[] { 1, -187796350 } },
		{ 285, new[] { 2, -187795588 } },
		{ 286, new[] { 4, -187796323 } },
		{ 287, new[] { 3, -187795604 } },
		{ 288, new[] { 2, -187795645 } },
		{ 289, new[] { 4, -187795632 } },
		{ 290, new[] { 3, -187795667 } },
		{ 291, new[] { 3, -187795650 } },
		{ 292, new[] { 3, -187795700 } },
		{ 293, new[] { 4, -187795688 } },
		{ 294, new[] { 1, -187795480 } },
		{ 295, new[] { 3, -187795461 } },
		{ 296, new[] { 1, -187795512 } },
		{ 297, new[] { 3, -187795496 } },
		{ 298, new[] { 1, -187795531 } },
		{ 299, new[] { 2, -187795522 } },
		{ 300, new[] { 3, -187795572 } },
		{ 301, new[] { 3, -187795555 } },
		{ 302, new[] { 4, -187795872 } },
		{ 303, new[] { 2, -187795855 } },
		{ 304, new[] { 2, -187795898 } },
		{ 305, new[] { 2, -187795882 } },
		{ 306, new[] { 2, -187795930 } },
		{ 307, new[] { 2, -187795913 } },
		{ 308, new[] { 2, -187795963 } },
		{ 309, new[] { 3, -187795960 } },
		{ 310, new[] { 2, -187795944 } },
		{ 311, new[] { 2, -187795729 } },
		{ 312, new[] { 2, -187795714 } },
		{ 313, new[] { 2, -187795761 } },
		{ 314, new[] { 2, -187795760 } },
		{ 315, new[] { 2, -187795801 } },
		{ 316, new[] { 4, -187795798 } },
		{ 325, new[] { 2, -187797597 } },
		{ 326, new[] { 2, -187797578 } },
		{ 327, new[] { 2, -187795783 } },
		{ 328, new[] { 2, -187795831 } },
		{ 331, new[] { 2, -187795813 } },
		{ 332, new[] { 2, -187807381 } },
		{ 337, new[] { 2, -187807361 } },
		{ 342, new[] { 1, -187807422 } },
		{ 343, new[] { 1, -187807405 } },
		{ 346, new[] { 2, -187797847 } },
		{ 347, new[] { 1, -187807456 } }
	};

	/// <summary>
	/// Maps a variable-arity function id to the StringPool key of the text inserted before its
	/// arguments. The argument count is not stored here because AppendVarFunction reads it from the
	/// token itself.
	/// </summary>
	private static readonly Dictionary<int, int> VariableFunctions = new Dictionary<int, int>
	{
		{ 0, -187794335 },
		{ 1, -187794316 },
		{ 4, -187794020 },
		{ 5, -187794306 },
		{ 6, -187797918 },
		{ 7, -187797607 },
		{ 8, -187794353 },
		{ 9, -187794352 },
		{ 11, -187794394 },
		{ 12, -187794389 },
		{ 13, -187794370 },
		{ 14, -187794420 },
		{ 28, -187794413 },
		{ 29, -187794207 },
		{ 36, -187794188 },
		{ 37, -187794183 },
		{ 46, -187794237 },
		{ 49, -187794220 },
		{ 50, -187794214 },
		{ 51, -187794263 },
		{ 52, -187794241 },
		{ 56, -187794291 },
		{ 57, -187794281 },
		{ 59, -187794279 },
		{ 62, -187793566 },
		{ 64, -187793545 },
		{ 70, -187793542 },
		{ 78, -187793589 },
		{ 82, -187793575 },
		{ 100, -187793617 },
		{ 101, -187793603 },
		{ 102, -187793662 },
		{ 109, -187793645 },
		{ 115, -187793436 },
		{ 116, -187793432 },
		{ 120, -187793409 },
		{ 124, -187793463 },
		{ 125, -187793443 },
		{ 144, -187793503 },
		{ 148, -187793494 },
		{ 169, -187793478 },
		{ 183, -187793528 },
		{ 193, -187797811 },
		{ 194, -187793511 },
		{ 197, -187793811 },
		{ 204, -187794370 },
		{ 216, -187793808 },
		{ 219, -187793852 },
		{ 220, -187793835 },
		{ 227, -187793830 },
		{ 228, -187793880 },
		{ 269, -187793862 },
		{ 270, -187793912 },
		{ 272, -187793896 },
		{ 317, -187793687 },
		{ 318, -187793667 },
		{ 319, -187793728 },
		{ 320, -187793711 },
		{ 321, -187793754 },
		{ 322, -187793739 },
		{ 323, -187793735 },
		{ 324, -187793779 },
		{ 329, -187793776 },
		{ 330, -187797139 },
		{ 336, -187797135 },
		{ 344, -187797182 },
		{ 345, -187797166 },
		{ 354, -187797215 },
		{ 358, -187797196 },
		{ 359, -187797248 },
		{ 361, -187797229 },
		{ 363, -187797021 },
		{ 364, -187797001 },
		{ 366, -187797052 },
		{ 367, -187797046 }
	};

	private StringBuilder builder;

	[Tracked]
	private Workbook3 workbook;

	/// <summary>
	/// Passed through unchanged to SignatureCodec.DescribeEntry and CellFormula.BuildReference.
	/// Nothing in this class assigns it.
	/// </summary>
	internal int sizeHint;

	private int formulaLength;

	private int dataOffset;

	internal FormulaWriter2(Workbook3 workbook)
	{
		builder = new StringBuilder();
		this.workbook = workbook;
	}

	private void AppendName(byte[] data, int offset)
	{
		// Name indices in the token are 1-based, so 1 selects the first entry of GetNames(). The
		// caller returns null for 0 before this runs.
		int index = BitConverter.ToUInt16(data, offset) - 1;
		builder.Append(workbook.GetNames()[index].GetText());
	}

	private string FormatExtendedToken(byte[] data, ref int offset, int row, int column, bool offsetsStored)
	{
		// The sub-kind byte follows the token byte. Every branch advances offset itself, because
		// the caller does not move past this token.
		byte kind = data[offset + 1];
		switch (kind)
		{
			case 6:
			{
				// A whole-row reference is written as the same row text on both sides of the
				// pooled separator, and the token occupies 6 bytes in total.
				string rowText = DateConverter3.FormatRow((int)BitConverter.ToUInt16(data, offset + 2));
				offset += 6;
				return rowText + StringPool.Lookup(-187745934) + rowText;
			}
			case 7:
			{
				string columnText = DateConverter3.FormatColumn((int)data[offset + 4]);
				offset += 6;
				return columnText + StringPool.Lookup(-187745934) + columnText;
			}
			case 25:
			{
				// DescribeEntry takes the trailing-data cursor by ref, so it is copied through a
				// local and written back. This keeps later array constants reading after whatever
				// the entry consumed.
				int extra = dataOffset;
				string text = SignatureCodec.DescribeEntry(workbook, null, data, offset, row, column, sizeHint, offsetsStored, null, ref extra);
				dataOffset = extra;
				offset += 14;
				return text;
			}
			case 29:
			{
				int index = BitConverter.ToInt32(data, offset + 2);
				offset += 6;
				// The reference text depends on the workbook's current owner. A CellFormula builds
				// a reference from the 32-bit index, an EntryBase supplies a label, and any other
				// owner gets the pooled fallback text.
				object owner = workbook.GetOwner();
				if (owner != null)
				{
					if (owner is CellFormula)
					{
						return ((CellFormula)owner).BuildReference(index, sizeHint);
					}
					if (owner is EntryBase)
					{
						return ((EntryBase)owner).GetLabel(index);
					}
				}
				return StringPool.Lookup(-187722323);
			}
			default:
				// Unknown sub-kinds advance only one byte, onto the sub-kind byte, before
				// returning the fallback text.
				offset += 1;
				return StringPool.Lookup(-187722323);
		}
	}

	/// <summary>
	/// Decodes the formula held by a cell editor. When the third byte is 1, the tokens come from a
	/// defined name found through the cell's owner. Otherwise the editor's own bytes are decoded as
	/// a length-prefixed stream.
	/// </summary>
	internal string FormatRecord(CellEditor editor)
	{
		byte[] bytes = editor.GetFormulaBytes();
		if (bytes[2] == 1)
		{
			DefinedName definedName = ((FormulaCell2)editor.Cell.Owner).GetDefinedName(editor.Context);
			if (definedName != null)
			{
				// The name's tokens are decoded without a length prefix. Relative parts are read
				// as stored offsets unless the name is absolute.
				return DecompileBody(-1, -1, ((FormulaCell4)(object)definedName).GetTokens(), editor.GetRow(), editor.GetColumn(), !definedName.IsAbsolute());
			}
			// A missing defined name yields null, the same as an undecodable formula.
			return null;
		}
		return FormatBytecode(-1, bytes, editor.GetRow(), editor.GetColumn(), false);
	}

	internal string FormatBytecode(int start, byte[] data, int row, int column, bool offsetsStored)
	{
		return DecompileBody(start, -1, data, row, column, offsetsStored);
	}

	internal string DecompileBody(int start, int length, byte[] data, int row, int column, bool offsetsStored)
	{
		// Three modes set the token bounds. An explicit length bounds the stream and puts trailing
		// data right after it. Start -1 reads a little-endian 16-bit length from bytes 0–1 and
		// starts tokens at 2; for example, a prefix of 5 gives tokens at 2..6 and trailing data
		// from 7. Any other start runs to the end of the array with dataOffset 0.
		int offset = start;
		if (length != -1)
		{
			formulaLength = length;
			dataOffset = offset + length;
		}
		else if (offset == -1)
		{
			offset = 2;
			formulaLength = BitConverter.ToUInt16(data, 0);
			dataOffset = offset + formulaLength;
		}
		else
		{
			formulaLength = 0;
			dataOffset = 0;
		}
		// The bound is captured before the loop because dataOffset is then advanced as the
		// trailing-data cursor.
		int end = dataOffset;
		builder = new StringBuilder(256);
		// Stack of builder indices where each pending operand begins. Binary operators pop one
		// entry and functions pop all but one of their arguments.
		ArrayList positions = new ArrayList();
		while (offset < data.Length && (dataOffset == 0 || offset < end))
		{
			byte token = data[offset];
			// Checks only the minimum bytes each token reads up front. Variable-length tokens
			// repeat the check on their payload.
			if (!HasBytes(data, offset, GetTokenReadLength(token)))
			{
				return null;
			}
			// Operators and wrappers insert at the top stack position, so they are rejected when
			// no operand has been produced yet.
			if (((token >= 3 && token <= 19) || token == 21) && positions.Count == 0)
			{
				return null;
			}
			switch (token)
			{
				case 1:
				case 2:
					return null;
				// Binary operators: the operator text goes in at the start of the right operand,
				// and that operand's entry is popped. For example, with "AB" and positions [0,1],
				// '+' gives "A+B" and positions [0], so the left operand's entry now covers the
				// whole expression.
				case 3:
					InsertOperator(positions, "+");
					offset++;
					break;
				case 4:
					InsertOperator(positions, "-");
					offset++;
					break;
				case 5:
					InsertOperator(positions, "*");
					offset++;
					break;
				case 6:
					InsertOperator(positions, "/");
					offset++;
					break;
				case 7:
					InsertOperator(positions, "^");
					offset++;
					break;
				case 8:
					InsertOperator(positions, "&");
					offset++;
					break;
				case 9:
					InsertOperator(positions, "<");
					offset++;
					break;
				case 10:
					InsertOperator(positions, StringPool.Lookup(-187797897));
					offset++;
					break;
				case 11:
					InsertOperator(positions, "=");
					offset++;
					break;
				case 12:
					InsertOperator(positions, StringPool.Lookup(-187797890));
					offset++;
					break;
				case 13:
					InsertOperator(positions, ">");
					offset++;
					break;
				case 14:
					InsertOperator(positions, StringPool.Lookup(-187794871));
					offset++;
					break;
				case 15:
					InsertOperator(positions, StringPool.Lookup(-187746057));
					offset++;
					break;
				case 16:
					InsertOperator(positions, StringPool.Lookup(-187725979));
					offset++;
					break;
				case 17:
					InsertOperator(positions, StringPool.Lookup(-187745934));
					offset++;
					break;
				// Prefix forms insert pooled text before the top operand without popping, so the
				// operand and its prefix stay one subexpression.
				case 18:
					builder.Insert((int)positions[positions.Count - 1], StringPool.Lookup(-187705453));
					offset++;
					break;
				case 19:
					builder.Insert((int)positions[positions.Count - 1], StringPool.Lookup(-187815500));
					offset++;
					break;
				case 20:
					// Postfix '%' appends directly, because the top operand always ends at the
					// current builder end.
					builder.Append('%');
					offset++;
					break;
				case 21:
					// Wraps the top operand: pooled text goes at its start and ')' at the end, and
					// the stack is unchanged.
					builder.Insert((int)positions[positions.Count - 1], StringPool.Lookup(-187749581));
					builder.Append(')');
					offset++;
					break;
				case 22:
					// Pushes a position without emitting text, which gives an empty operand that a
					// later function or operator can consume.
					positions.Add(builder.Length);
					offset++;
					break;
				case 23:
				{
					offset++;
					// Layout is token, character count, flag byte, then characters. Flag 0 means
					// one byte per character, and any other flag means UTF-16 pairs.
					byte charCount = data[offset];
					string text;
					if (data[offset + 1] == 0)
					{
						if (!HasBytes(data, offset + 2, charCount))
						{
							return null;
						}
						// Each single byte becomes the low byte of a UTF-16 code unit with a zero
						// high byte. Zero bytes are emitted as ','.
						byte[] chars = new byte[2 * charCount];
						for (int i = 0; i < charCount; i++)
						{
							byte value = data[offset + 2 + i];
							chars[2 * i] = value != 0 ? value : (byte)',';
						}
						text = Encoding.Unicode.GetString(chars, 0, chars.Length);
						offset += charCount + 2;
					}
					else
					{
						if (!HasBytes(data, offset + 2, 2 * charCount))
						{
							return null;
						}
						text = Encoding.Unicode.GetString(data, offset + 2, 2 * charCount);
						offset += 2 * charCount + 2;
					}
					// The position is pushed before the opening quote so that operators and
					// functions treat the whole quoted literal as one operand.
					positions.Add(builder.Length);
					builder.Append('"');
					if (!string.IsNullOrEmpty(text))
					{
						text = text.Replace(StringPool.Lookup(-187751795), StringPool.Lookup(-187751711));
						builder.Append(text);
					}
					builder.Append('"');
					break;
				}
				case 24:
				{
					// Row, column and kind-29 sub-tokens read 6 bytes, so they need that many
					// present. Other sub-kinds only need the sub-kind byte.
					if (!HasBytes(data, offset, 2) || ((data[offset + 1] == 6 || data[offset + 1] == 7 || data[offset + 1] == 29) && !HasBytes(data, offset, 6)))
					{
						return null;
					}
					string text = FormatExtendedToken(data, ref offset, row, column, false);
					positions.Add(builder.Length);
					builder.Append(text);
					break;
				}
				case 25:
					// Attribute kind 4 reads a skip count 4 bytes in, so it needs 6 bytes. Kind 16
					// wraps the top operand, so it needs one on the stack.
					if (!HasBytes(data, offset, 2) || (data[offset + 1] == 4 && !HasBytes(data, offset, 6)) || (data[offset + 1] == 16 && positions.Count == 0))
					{
						return null;
					}
					offset++;
					HandleAttribute(data, ref offset, positions);
					break;
				case 28:
					positions.Add(builder.Length);
					offset++;
					// Error token: one code byte after the token, and ErrorValue formats it.
					builder.Append(ErrorValue.FormatCode(data[offset]));
					offset++;
					break;
				case 29:
					offset++;
					positions.Add(builder.Length);
					// A zero byte chooses one pooled literal and any other byte chooses the other.
					builder.Append(data[offset] == 0 ? StringPool.Lookup(-187751061) : StringPool.Lookup(-187751066));
					offset++;
					break;
				case 30:
				{
					// 16-bit unsigned integer literal; the token takes 3 bytes.
					ushort value = BitConverter.ToUInt16(data, offset + 1);
					positions.Add(builder.Length);
					builder.Append(StringConverter.IntToText((int)value));
					offset += 3;
					break;
				}
				case 31:
				{
					double number = BitConverter.ToDouble(data, offset + 1);
					positions.Add(builder.Length);
					// 8-byte double literal. Zero and values at or above 1e21 in either tiny or
					// huge magnitude checks use invariant text: 0 and 5e21 take this path, while
					// 2.5 and -1e22 go to NumericText.
					if (number >= 1e+21 || Math.Abs(number) <= 1e-21)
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
				case 32:
				case 64:
				case 96:
					// With an unbounded stream, trailing data is taken to start right after this
					// token byte. The array body is read from dataOffset, while the token itself
					// only advances 8 bytes.
					if (dataOffset == 0)
					{
						dataOffset = offset + 1;
					}
					AppendArrayConstant(data, positions);
					offset += 8;
					break;
				case 33:
				case 65:
				case 97:
					offset++;
					// Fixed-arity call: the 2-byte function id follows the token, and the token
					// takes 3 bytes in total.
					AppendFunction(data, offset, positions);
					offset += 2;
					break;
				case 34:
				case 66:
				case 98:
					offset++;
					// Variable-arity call: an argument-count byte is followed by a 2-byte id, 4
					// bytes in total.
					AppendVarFunction(data, offset, positions);
					offset += 3;
					break;
				case 35:
				case 67:
				case 99:
					positions.Add(builder.Length);
					offset++;
					// A zero name index cannot be mapped to a 1-based entry, so the whole formula
					// fails.
					if (BitConverter.ToUInt16(data, offset) == 0)
					{
						return null;
					}
					AppendName(data, offset);
					offset += 4;
					break;
				case 36:
				case 68:
				case 100:
					positions.Add(builder.Length);
					offset++;
					// Cell reference in 4 bytes: 2-byte row, column byte and flags byte, formatted
					// against the origin row and column.
					builder.Append(FormatCell(data, offset, row, column));
					offset += 4;
					break;
				case 37:
				case 69:
				case 101:
					positions.Add(builder.Length);
					offset++;
					// Area reference in 8 bytes, as laid out in FormatArea.
					builder.Append(FormatArea(data, offset, row, column, offsetsStored));
					offset += 8;
					break;
				case 38:
				case 39:
				case 40:
				case 70:
				case 71:
				case 72:
				case 102:
				case 103:
				case 104:
					// These tokens are consumed without emitting text or pushing a position.
					offset += 7;
					break;
				case 41:
				case 73:
				case 105:
					offset += 3;
					break;
				case 42:
				case 74:
				case 106:
					positions.Add(builder.Length);
					// Placeholder reference tokens emit pooled text as an operand and skip 5 bytes
					// (cell size) or 9 bytes (area size).
					builder.Append(StringPool.Lookup(-187722323));
					offset += 5;
					break;
				case 43:
				case 75:
				case 107:
					positions.Add(builder.Length);
					builder.Append(StringPool.Lookup(-187722323));
					offset += 9;
					break;
				case 44:
				case 76:
				case 108:
					positions.Add(builder.Length);
					offset++;
					// Relative cell: the row is at offset and the column with its flags at
					// offset+2.
					builder.Append(FormatRelativeCell(data, offset, offset + 2, row, column));
					offset += 4;
					break;
				case 45:
				case 77:
				case 109:
					positions.Add(builder.Length);
					offset++;
					builder.Append(FormatRelativeArea(data, offset, row, column));
					offset += 8;
					break;
				case 57:
				case 89:
				case 121:
					positions.Add(builder.Length);
					offset++;
					// An external name that cannot be resolved fails the whole formula.
					if (!AppendExternalName(data, offset))
					{
						return null;
					}
					offset += 6;
					break;
				case 58:
				case 90:
				case 122:
				{
					positions.Add(builder.Length);
					offset++;
					string sheet = AppendSheet(data, offset);
					builder.Append('!');
					// A sheet text starting with '#' means the sheet did not resolve. Then only
					// the sheet text and '!' are written, and the 2-byte sheet index plus 4-byte
					// cell are skipped.
					if (sheet == string.Empty || sheet[0] != '#')
					{
						offset += 2;
						builder.Append(FormatCell(data, offset, row, column));
						offset += 4;
					}
					else
					{
						offset += 6;
					}
					break;
				}
				case 59:
				case 91:
				case 123:
				{
					positions.Add(builder.Length);
					offset++;
					string sheet = AppendSheet(data, offset);
					builder.Append('!');
					if (sheet == string.Empty || sheet[0] != '#')
					{
						offset += 2;
						builder.Append(FormatArea(data, offset, row, column, offsetsStored));
						offset += 8;
					}
					else
					{
						offset += 10;
					}
					break;
				}
				case 60:
				case 92:
				case 124:
					positions.Add(builder.Length);
					offset++;
					// Reference-error forms carry only a sheet; 6 bytes are skipped for the cell
					// variant and 10 for the area variant.
					AppendErrorSheet(data, offset);
					offset += 6;
					break;
				case 61:
				case 93:
				case 125:
					positions.Add(builder.Length);
					offset++;
					AppendErrorSheet(data, offset);
					offset += 10;
					break;
				default:
					return null;
			}
		}
		// The '=' is prepended only after all tokens are decoded, so insertion positions recorded
		// during decoding stay valid.
		builder.Insert(0, '=');
		return builder.ToString();
	}

	/// <summary>
	/// Inserts at the top operand's start and pops that entry, so the previous entry now spans both
	/// operands and the operator.
	/// </summary>
	private void InsertOperator(ArrayList positions, string op)
	{
		builder.Insert((int)positions[positions.Count - 1], op);
		positions.RemoveAt(positions.Count - 1);
	}

	private static bool HasBytes(byte[] data, int offset, int count)
	{
		// Compares against Length - count instead of adding offset + count, which cannot overflow
		// for large counts.
		return offset >= 0 && count >= 0 && offset <= data.Length - count;
	}

	private static int GetTokenReadLength(byte token)
	{
		// Folds the three class variants onto the 32–63 range: 68 (0x44) and 100 (0x64) both
		// become 36. The result is the number of bytes read before any payload check, which is not
		// always the full advance.
		int baseToken = token >= 32 ? (token & 31) | 32 : token;
		switch (baseToken)
		{
			case 28:
			case 29:
				return 2;
			case 23:
			case 30:
			case 33:
			case 35:
			case 60:
			case 61:
				return 3;
			case 34:
				return 4;
			case 36:
			case 44:
			case 57:
				return 5;
			case 58:
				return 7;
			case 31:
			case 37:
			case 45:
				return 9;
			case 59:
				return 11;
			default:
				return 1;
		}
	}

	private string AppendSheet(byte[] data, int offset)
	{
		// Returns the sheet text as well as appending it, so callers can test for a leading '#'.
		string sheet = ReferenceFormatter.FormatSheet((int)BitConverter.ToUInt16(data, offset), workbook, 0, null);
		builder.Append(sheet);
		return sheet;
	}

	private void AppendErrorSheet(byte[] data, int offset)
	{
		string sheet = AppendSheet(data, offset);
		// A resolved sheet gets a pooled suffix, while a '#' text gets only '!'.
		if (sheet[0] != '#')
		{
			builder.Append(StringPool.Lookup(-187807438));
		}
		else
		{
			builder.Append('!');
		}
	}

	private bool AppendExternalName(byte[] data, int offset)
	{
		int externSheet = BitConverter.ToUInt16(data, offset);
		// The extern-sheet index selects a link. Empty links and out-of-range link indices are
		// treated as no link, which falls back to the workbook's own names.
		int linkIndex = workbook.GetExternSheets().GetLinkIndex(externSheet);
		NameDefinition link = null;
		if (workbook.GetExternalLinks() != null && linkIndex >= 0 && linkIndex < workbook.GetExternalLinks().Count)
		{
			link = workbook.GetExternalLinks()[linkIndex];
			if (link.IsEmpty())
			{
				link = null;
			}
		}
		int nameIndex = BitConverter.ToUInt16(data, offset + 2);
		// Name indices are 1-based, so 0 makes the caller fail the formula.
		if (nameIndex == 0)
		{
			return false;
		}
		if (link == null)
		{
			NameEntry entry = workbook.GetNames()[nameIndex - 1];
			// Sheet index 0 marks a workbook-level name, and its text is written alone. Otherwise
			// the 1-based sheet index selects the sheet whose name prefixes it.
			if (entry.GetSheetIndex() == 0)
			{
				builder.Append(entry.GetText());
			}
			else
			{
				string sheetName = workbook[entry.GetSheetIndex() - 1].GetName();
				// The sheet name is wrapped in pooled quote text when it contains a space, '-' or
				// '&', reads as a localized number, or parses as a cell reference.
				if (sheetName.IndexOf(' ') != -1 || sheetName.IndexOf('-') != -1 || sheetName.IndexOf('&') != -1 || NumericText.IsLocalizedNumber(sheetName) || CellReferenceParser.IsValidReference(sheetName))
				{
					sheetName = StringPool.Lookup(-187750150) + sheetName + StringPool.Lookup(-187750150);
				}
				builder.Append(sheetName + StringPool.Lookup(-187751250) + entry.GetText());
			}
		}
		else if (link.IsSelfReference())
		{
			CellReference3 reference = (CellReference3)link.GetReferences()[nameIndex - 1];
			builder.Append(reference.GetText().ToUpper());
		}
		else if (link.GetKind() == LinkKind.External)
		{
			// Output is 'file'!REF, or '[file]sheet'!REF when the extern sheet maps to a known
			// sheet name of the link.
			string sheetName = null;
			if (link.GetSheetNames() != null)
			{
				int sheetIndex = workbook.GetExternSheets().GetSheetIndex(externSheet);
				if (sheetIndex >= 0 && sheetIndex < link.GetSheetNames().Length)
				{
					sheetName = link.GetSheetNames()[sheetIndex];
				}
			}
			builder.Append('\'');
			if (sheetName != null)
			{
				builder.Append('[');
			}
			builder.Append(link.GetFileName());
			if (sheetName != null)
			{
				builder.Append(']');
				builder.Append(sheetName);
			}
			builder.Append('\'');
			builder.Append('!');
			CellReference3 reference = (CellReference3)link.GetReferences()[nameIndex - 1];
			builder.Append(reference.GetText().ToUpper());
		}
		else if (link.GetKind() == LinkKind.DDELink)
		{
			// DDE output is parts[0]|parts[1]!'REF' with the reference uppercased inside quotes.
			string[] parts = link.GetDdeParts();
			builder.Append(parts[0]);
			builder.Append('|');
			builder.Append(parts[1]);
			builder.Append('!');
			CellReference3 reference = (CellReference3)link.GetReferences()[nameIndex - 1];
			builder.Append('\'');
			builder.Append(reference.GetText().ToUpper());
			builder.Append('\'');
		}
		else
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Reads one array constant from the trailing data. The header is a byte holding columns-1 and
	/// a 16-bit value holding rows-1, so bytes 2,1,0 mean 3 columns by 2 rows. Elements are written
	/// row by row with ',' between columns and ';' between rows. A header that is too short yields
	/// "{}".
	/// </summary>
	private void AppendArrayConstant(byte[] data, ArrayList positions)
	{
		positions.Add(builder.Length);
		builder.Append('{');
		if (!HasBytes(data, dataOffset, 3))
		{
			builder.Append('}');
			return;
		}
		int columns = data[dataOffset] + 1;
		dataOffset++;
		int rows = BitConverter.ToUInt16(data, dataOffset) + 1;
		dataOffset += 2;
		bool truncated = false;
		for (int r = 0; r < rows; r++)
		{
			for (int c = 0; c < columns; c++)
			{
				if (!HasBytes(data, dataOffset, 1))
				{
					truncated = true;
					break;
				}
				byte kind = data[dataOffset];
				// Each element starts with a type byte. Numbers read an 8-byte double, strings
				// read a 16-bit length and a flag then characters, and type 0, bools and errors
				// take 9 bytes each.
				switch (kind)
				{
					case 0:
						dataOffset += 9;
						break;
					case 1:
						dataOffset++;
						if (!HasBytes(data, dataOffset, 8))
						{
							truncated = true;
							break;
						}
						builder.Append(BitConverter.ToDouble(data, dataOffset));
						dataOffset += 8;
						break;
					case 2:
					{
						dataOffset++;
						if (!HasBytes(data, dataOffset, 3))
						{
							truncated = true;
							break;
						}
						int length = BitConverter.ToUInt16(data, dataOffset);
						// A non-empty string needs length bytes when the flag is 0, or 2*length
						// bytes otherwise, after the 3-byte header.
						if (length != 0 && !HasBytes(data, dataOffset + 3, data[dataOffset + 2] == 0 ? length : length * 2))
						{
							truncated = true;
							break;
						}
						builder.Append('"');
						if (length != 0)
						{
							string text;
							if (data[dataOffset + 2] == 0)
							{
								// Flag 0 decodes single bytes as ISO-8859-1, one character per
								// byte.
								text = Encoding.GetEncoding("iso-8859-1").GetString(data, dataOffset + 3, length);
								dataOffset += 3 + length;
							}
							else
							{
								text = Encoding.Unicode.GetString(data, dataOffset + 3, length * 2);
								dataOffset += 3 + length * 2;
							}
							if (!string.IsNullOrEmpty(text))
							{
								text = text.Replace(StringPool.Lookup(-187751795), StringPool.Lookup(-187751711));
							}
							builder.Append(text);
						}
						else
						{
							dataOffset += 3;
						}
						builder.Append('"');
						break;
					}
					case 4:
						if (!HasBytes(data, dataOffset, 2))
						{
							truncated = true;
							break;
						}
						builder.Append(data[dataOffset + 1] == 1 ? StringPool.Lookup(-187751066) : StringPool.Lookup(-187751061));
						dataOffset += 9;
						break;
					case 16:
						if (!HasBytes(data, dataOffset, 2))
						{
							truncated = true;
							break;
						}
						builder.Append(ErrorValue.FormatCode(data[dataOffset + 1]));
						dataOffset += 9;
						break;
					default:
						continue;
				}
				// The earlier break only left the switch; this leaves the column loop, and the row
				// check below stops the outer loop. Truncated data keeps the partial text and
				// still gets the closing '}'.
				if (truncated)
				{
					break;
				}
				if (c != columns - 1)
				{
					builder.Append(',');
				}
			}
			if (truncated)
			{
				break;
			}
			if (r != rows - 1)
			{
				builder.Append(';');
			}
		}
		builder.Append('}');
	}

	private void HandleAttribute(byte[] data, ref int offset, ArrayList positions)
	{
		// Offset points at the attribute kind byte, one past the token.
		byte kind = data[offset];
		if (kind == 4)
		{
			// Kind 4 moves 3 bytes past the kind byte, reads a 16-bit count there, and jumps that
			// many bytes from the count's own position.
			offset += 3;
			int skip = BitConverter.ToUInt16(data, offset);
			offset += skip;
			return;
		}
		if (kind == 16)
		{
			// Kind 16 wraps the top operand in pooled prefix text and ')', leaving the stack as it
			// was.
			builder.Insert((int)positions[positions.Count - 1], StringPool.Lookup(-187794020));
			builder.Append(')');
		}
		// All other kinds occupy the kind byte plus 2 bytes and emit nothing.
		offset += 3;
	}

	private static void AppendOffset(StringBuilder text, int value)
	{
		// A relative offset of zero is written as the bare axis letter, which R1C1 reads as the
		// origin row or column.
		if (value != 0)
		{
			text.Append('[');
			text.Append(value);
			text.Append(']');
		}
	}

	/// <summary>
	/// Absolute parts are written 1-based, so stored row 4 becomes R5. Relative parts are written
	/// as a bracketed offset: the stored value itself when offsetsStored is set, otherwise value
	/// minus origin, so stored row 4 at origin 2 becomes R[2].
	/// </summary>
	private static void AppendPart(StringBuilder text, char axis, bool isAbsolute, int value, int origin, bool offsetsStored)
	{
		text.Append(axis);
		if (isAbsolute)
		{
			text.Append(value + 1);
		}
		else
		{
			AppendOffset(text, offsetsStored ? value : value - origin);
		}
	}

	private string FormatArea(byte[] data, int offset, int row, int column, bool offsetsStored)
	{
		int firstRow = BitConverter.ToUInt16(data, offset);
		int lastRow = BitConverter.ToUInt16(data, offset + 2);
		int firstColumn = data[offset + 4];
		int lastColumn = data[offset + 6];
		// A set 0x80 bit marks the row as relative and a set 0x40 bit marks the column as
		// relative; clear bits mean absolute.
		bool firstRowAbsolute = (data[offset + 5] & 128) == 0;
		bool firstColumnAbsolute = (data[offset + 5] & 64) == 0;
		bool lastRowAbsolute = (data[offset + 7] & 128) == 0;
		bool lastColumnAbsolute = (data[offset + 7] & 64) == 0;
		StringBuilder text = new StringBuilder();
		// Rows 0..65535 form a whole-column range written as C…:C…, for example absolute columns
		// 1..2 as C2:C3. Columns 0..255 form a whole-row range written as R…:R….
		if (firstRow == 0 && lastRow == 65535)
		{
			AppendPart(text, 'C', firstColumnAbsolute, firstColumn, column, offsetsStored);
			text.Append(':');
			AppendPart(text, 'C', lastColumnAbsolute, lastColumn, column, offsetsStored);
		}
		else if (firstColumn == 0 && lastColumn == 255)
		{
			AppendPart(text, 'R', firstRowAbsolute, firstRow, row, offsetsStored);
			text.Append(':');
			AppendPart(text, 'R', lastRowAbsolute, lastRow, row, offsetsStored);
		}
		else
		{
			AppendPart(text, 'R', firstRowAbsolute, firstRow, row, offsetsStored);
			AppendPart(text, 'C', firstColumnAbsolute, firstColumn, column, offsetsStored);
			text.Append(':');
			AppendPart(text, 'R', lastRowAbsolute, lastRow, row, offsetsStored);
			AppendPart(text, 'C', lastColumnAbsolute, lastColumn, column, offsetsStored);
		}
		return text.ToString();
	}

	private string FormatRelativeCell(byte[] data, int rowOffset, int columnOffset, int row, int column)
	{
		StringBuilder text = new StringBuilder();
		text.Append('R');
		// Both axes use the flags byte after the column byte. Absolute values are written 1-based,
		// and relative values are treated as stored offsets.
		if ((data[columnOffset + 1] & 128) == 0)
		{
			text.Append(BitConverter.ToUInt16(data, rowOffset) + 1);
		}
		else
		{
			int rowValue = BitConverter.ToUInt16(data, rowOffset);
			// An offset that would pass row 65535 from this origin is taken as negative: stored
			// 65535 at row 3 gives 65538, which becomes -1 and is written R[-1].
			if (rowValue + row > 65535)
			{
				rowValue = rowValue - 65535 - 1;
			}
			AppendOffset(text, rowValue);
		}
		text.Append('C');
		if ((data[columnOffset + 1] & 64) == 0)
		{
			text.Append(data[columnOffset] + 1);
		}
		else
		{
			int columnValue = data[columnOffset];
			if (columnValue + column > 255)
			{
				// Columns wrap the same way at 256: stored 255 at column 5 gives -1 and is written
				// C[-1].
				columnValue = columnValue - 255 - 1;
			}
			AppendOffset(text, columnValue);
		}
		return text.ToString();
	}

	private string FormatRelativeArea(byte[] data, int offset, int row, int column)
	{
		int firstRow = BitConverter.ToUInt16(data, offset);
		int lastRow = BitConverter.ToUInt16(data, offset + 2);
		int firstColumn = data[offset + 4];
		int lastColumn = data[offset + 6];
		bool firstRowAbsolute = (data[offset + 5] & 128) == 0;
		bool firstColumnAbsolute = (data[offset + 5] & 64) == 0;
		bool lastRowAbsolute = (data[offset + 7] & 128) == 0;
		bool lastColumnAbsolute = (data[offset + 7] & 64) == 0;
		StringBuilder text = new StringBuilder();
		// With both columns absolute and spanning 0..255, only rows are written, and relative rows
		// are shown as signed 16-bit offsets. Absolute columns with a narrower span fall through
		// to the corner-by-corner form.
		if (firstColumnAbsolute && lastColumnAbsolute)
		{
			if (firstColumn == 0 && lastColumn == 255)
			{
				text.Append('R');
				if (firstRowAbsolute)
				{
					text.Append(firstRow);
				}
				else
				{
					text.Append('[');
					text.Append(BitConverter.ToInt16(data, offset));
					text.Append(']');
				}
				text.Append(':');
				text.Append('R');
				if (lastRowAbsolute)
				{
					text.Append(lastRow);
				}
				else
				{
					text.Append('[');
					text.Append(BitConverter.ToInt16(data, offset + 2));
					text.Append(']');
				}
				return text.ToString();
			}
		}
		else if (firstRowAbsolute && lastRowAbsolute && firstRow == 0 && lastRow == 65535)
		{
			// Whole-height column ranges write only columns. Relative column bytes of 127 or more
			// are made negative by subtracting 256, so 254 is written as C[-2].
			text.Append('C');
			if (firstColumnAbsolute)
			{
				text.Append(firstColumn);
			}
			else
			{
				int first = data[offset + 4];
				if (first >= 127)
				{
					first = first - 255 - 1;
				}
				text.Append('[');
				text.Append(first);
				text.Append(']');
			}
			text.Append(':');
			text.Append('C');
			if (lastColumnAbsolute)
			{
				text.Append(lastColumn);
			}
			else
			{
				int last = data[offset + 6];
				if (last >= 127)
				{
					last = last - 255 - 1;
				}
				text.Append('[');
				text.Append(last);
				text.Append(']');
			}
			return text.ToString();
		}
		// Otherwise both corners are written with FormatRelativeCell, pairing the first row with
		// the first column's flags byte and the last row with the last column's.
		text.Append(FormatRelativeCell(data, offset, offset + 4, row, column));
		text.Append(':');
		text.Append(FormatRelativeCell(data, offset + 2, offset + 6, row, column));
		return text.ToString();
	}

	private string FormatCell(byte[] data, int offset, int row, int column)
	{
		ushort rowValue = BitConverter.ToUInt16(data, offset);
		byte columnValue = data[offset + 2];
		byte flags = data[offset + 3];
		bool columnAbsolute = (flags & 64) == 0;
		bool rowAbsolute = (flags & 128) == 0;
		StringBuilder text = new StringBuilder();
		// offsetsStored is false here, so relative parts are always written as the difference from
		// the origin.
		AppendPart(text, 'R', rowAbsolute, rowValue, row, false);
		AppendPart(text, 'C', columnAbsolute, columnValue, column, false);
		return text.ToString();
	}

	private int GetArgumentStart(ArrayList positions, int argCount)
	{
		// When argCount is 0 the index equals Count, so no stored position exists; the current
		// builder end is pushed and used as the start of the call.
		int index = positions.Count - argCount;
		if (index < positions.Count)
		{
			return (int)positions[index];
		}
		int start = builder.Length;
		positions.Add(start);
		return start;
	}

	/// <summary>
	/// Variable-arity call whose first operand holds the function name. The count byte includes
	/// that operand, so argCount excludes it. The pooled text goes between the name and the first
	/// argument, and all argument positions are popped so the name's position covers the whole
	/// call. For example, "Fx,y" with positions [0,1,2] becomes positions [0].
	/// </summary>
	private void AppendUserFunction(byte[] data, int offset, ArrayList positions)
	{
		int argCount = data[offset] - 1;
		if (argCount > positions.Count)
		{
			return;
		}
		// Commas are inserted from the last argument backwards, so each insertion only shifts text
		// after positions that are still to be used.
		for (int i = 1; i < argCount; i++)
		{
			builder.Insert((int)positions[positions.Count - i], ',');
		}
		int start = GetArgumentStart(positions, argCount);
		builder.Insert(start, StringPool.Lookup(-187749581));
		// Removes the argCount argument entries, keeping the name operand's entry on top.
		if (data[offset] - 1 > 0)
		{
			positions.RemoveRange(positions.Count - data[offset] + 1, data[offset] - 1);
		}
		builder.Append(')');
	}

	private void AppendVarFunction(byte[] data, int offset, ArrayList positions)
	{
		ushort id = BitConverter.ToUInt16(data, offset + 1);
		if (id == 255)
		{
			AppendUserFunction(data, offset, positions);
			return;
		}
		int argCount = data[offset];
		if (argCount > positions.Count)
		{
			return;
		}
		// Walking backwards from the last argument keeps earlier stored positions valid while
		// commas are inserted after them.
		for (int i = 1; i < argCount; i++)
		{
			builder.Insert((int)positions[positions.Count - i], ',');
		}
		int start = GetArgumentStart(positions, argCount);
		int key;
		if (VariableFunctions.TryGetValue(id, out key))
		{
			builder.Insert(start, StringPool.Lookup(key));
		}
		else
		{
			FunctionInfo info = FunctionInfo.Find((int)id);
			if (info == null)
			{
				return;
			}
			builder.Insert(start, info.Name + StringPool.Lookup(-187749581));
		}
		// Keeps the first argument's entry, which now marks the start of the whole call text.
		if (argCount - 1 > 0)
		{
			positions.RemoveRange(positions.Count - argCount + 1, argCount - 1);
		}
		builder.Append(')');
	}

	/// <summary>
	/// Builds a fixed-arity call from the top argCount operands. With 0 arguments the name becomes
	/// a new operand at the builder end. With too few operands it returns false without changing
	/// the text. Otherwise "AB" at positions [0,1] with 2 arguments becomes NAME + "A,B" with
	/// positions [0].
	/// </summary>
	private bool WrapArguments(ArrayList positions, int argCount, string name)
	{
		if (argCount == 0)
		{
			positions.Add(builder.Length);
			builder.Append(name);
			return true;
		}
		if (positions.Count < argCount)
		{
			return false;
		}
		for (int i = 1; i < argCount; i++)
		{
			builder.Insert((int)positions[positions.Count - i], ',');
		}
		int start = (int)positions[positions.Count - argCount];
		builder.Insert(start, name);
		if (argCount > 1)
		{
			positions.RemoveRange(positions.Count - argCount + 1, argCount - 1);
		}
		return true;
	}

	private void AppendFunction(byte[] data, int offset, ArrayList positions)
	{
		// The argument count comes from FixedFunctions, or from FunctionInfo for ids not in that
		// table. An unknown id or too few operands leaves the builder unchanged and returns before
		// ')' is appended.
		ushort id = BitConverter.ToUInt16(data, offset);
		int[] entry;
		if (FixedFunctions.TryGetValue(id, out entry))
		{
			if (!WrapArguments(positions, entry[0], StringPool.Lookup(entry[1])))
			{
				return;
			}
		}
		else
		{
			FunctionInfo info = FunctionInfo.Find((int)id);
			if (info == null)
			{
				return;
			}
			// Checked before any comma is inserted, so a rejected call leaves the text untouched.
			if (positions.Count < info.ArgumentCount)
			{
				return;
			}
			for (int i = 1; i < info.ArgumentCount; i++)
			{
				builder.Insert((int)positions[positions.Count - i], ',');
			}
			int start = (int)positions[positions.Count - info.ArgumentCount];
			builder.Insert(start, info.Name + StringPool.Lookup(-187749581));
			if (info.ArgumentCount > 1)
			{
				positions.RemoveRange(positions.Count - info.ArgumentCount + 1, info.ArgumentCount - 1);
			}
		}
		builder.Append(')');
	}
}
