/*
 * Reads and edits byte records packed into token arrays; each record's first byte is a code that
 * fixes its length and layout. Nearly every method repeats one walk: start == -1 means a two-byte
 * length header with records from offset 2, else records run from start to end, and each step
 * switches on the code, handles its fields, advances by its size and stops at an unlisted code.
 * The editors shift, clamp, remap or drop row, column, sheet and names indexes, mostly in place,
 * and drop a reference by changing its code to a same-length sibling they only skip.
 * SerializeValue and DeserializeValue handle standalone value records.
 */
using System;
using System.Collections;
using System.Text;

internal sealed class InstructionCodec {
	/// <summary>
	/// Builds a standalone record with a two-byte length header for a short, int, double, DateTime
	/// or string. Any other type leaves buffer null, so the method returns null, and a null value
	/// throws at GetType. Numbers and dates all take one 11-byte shape: header 9 in bytes 0-1, code
	/// 31 at byte 2, then the value widened to an eight-byte double in bytes 3-10. That matches the
	/// 9-byte code 31 record the walkers step over.
	/// </summary>
	internal static byte[] SerializeValue(object value) {
		byte[] buffer = null;
		switch (Type.GetTypeCode(value.GetType()))
		{
		case TypeCode.Int16:
		{
			buffer = new byte[11];
			// Byte 1 stays zero from allocation, so bytes 0-1 read back as length 9: the code byte
			// plus the eight data bytes.
			buffer[0] = 9;
			buffer[2] = 31;
			Array.Copy(BitConverter.GetBytes((double)(short)value), 0, buffer, 3, 8);
			break;
		}
		case TypeCode.Int32:
		{
			buffer = new byte[11];
			buffer[0] = 9;
			buffer[2] = 31;
			Array.Copy(BitConverter.GetBytes((double)(int)value), 0, buffer, 3, 8);
			break;
		}
		case TypeCode.Double:
		{
			buffer = new byte[11];
			buffer[0] = 9;
			buffer[2] = 31;
			Array.Copy(BitConverter.GetBytes((double)value), 0, buffer, 3, 8);
			break;
		}
		case TypeCode.DateTime:
		{
			buffer = new byte[11];
			buffer[0] = 9;
			buffer[2] = 31;
			// The DateTime goes through DateConverter3.bbyy with false to get the double that is
			// stored. The layout is otherwise the same as in the numeric cases.
			Array.Copy(BitConverter.GetBytes(DateConverter3.bbyy((DateTime)value, false)), 0, buffer, 3, 8);
			break;
		}
		case TypeCode.String:
		{
			string str = (string)value;
			// A string record is the header, code 23, one count byte, a width flag byte, then two
			// bytes per char. Example: "ab" gives 5 + 4 = 9 bytes, header 7, count 2, flag 1.
			buffer = new byte[5 + (str.Length * 2)];
			// The header counts everything after itself, so it is the array length minus the two
			// header bytes.
			Array.Copy(BitConverter.GetBytes((ushort)(buffer.Length - 2)), 0, buffer, 0, 2);
			buffer[2] = 23;
			buffer[3] = (byte)str.Length;
			// Flag 1 marks two-byte chars. DeserializeValue and every walker below read a zero
			// flag as one byte per char and any other value as two.
			buffer[4] = 1;
			// Encoding.Unicode writes UTF-16 with two bytes per char, so it fills exactly
			// str.Length * 2 bytes after the five fixed bytes.
			Array.Copy(Encoding.Unicode.GetBytes(str), 0, buffer, 5, str.Length * 2);
			break;
		}
		default:
		{
			break;
		}
		}
		return buffer;
	}
	/// <summary>
	/// Reads one value record back into an object. With offset -1 the length comes from the
	/// two-byte header and the code byte sits at 2. Otherwise the whole array length is taken as
	/// the record length and offset is where the code byte sits. A record is accepted only when
	/// that length equals the exact size its code implies. A zero length, a mismatch or an unknown
	/// code yields null.
	/// </summary>
	internal static object DeserializeValue(byte[] data, int offset) {
		int length = data.Length;
		int index = offset;
		if (index == -1)
		{
			length = BitConverter.ToUInt16(data, 0);
			index = 2;
		}
		if (length == 0)
		{
			return null;
		}
		// Round trip: SerializeValue(5) has header 9 and code 31, so the length check passes and
		// 5.0 comes back as a double, not as the int that went in.
		switch (data[index])
		{
		case 23:
		{
			int charCount = data[index + 1];
			// A zero flag means one byte per char, so the expected length is count + 3 rather than
			// count * 2 + 3. Example: "ab" from SerializeValue has flag 1, and 2 * 2 + 3 = 7
			// matches its header.
			bool compression = data[index + 2] == 0;
			if (compression)
			{
				if ((charCount + 3) == length)
				{
					// StringCodec.afhn is given the offset of the first char byte, the width flag
					// and the char count, and it does the decoding.
					return StringCodec.afhn(data, index + 3, compression, charCount);
				}
			}
			else if (((charCount * 2) + 3) == length)
			{
				return StringCodec.afhn(data, index + 3, compression, charCount);
			}
			break;
		}
		case 30:
		{
			// A code 30 record is three bytes: the code plus a two-byte unsigned value, returned
			// widened to int.
			if (length == 3)
			{
				return (int)BitConverter.ToUInt16(data, index + 1);
			}
			break;
		}
		case 31:
		{
			// A code 31 record is nine bytes: the code plus a double read directly after it.
			if (length == 9)
			{
				return BitConverter.ToDouble(data, index + 1);
			}
			break;
		}
		}
		return null;
	}
	/// <summary>
	/// Counts the 14-byte records (code 24 with sub-code 0x19) in the range and steps over every
	/// other record by its size. The walk stops early at an unlisted code and returns the count
	/// reached so far. CopyRemappedRecords uses the count to size its output, because each such
	/// record shrinks by 3 bytes. The walkers below repeat this size table case by case, so a new
	/// code has to be added to each of them.
	/// </summary>
	internal static int MeasureRecords(byte[] tokens, int start, int end) {
		int count = 0;
		int index = start;
		int limit = end;
		// -1 selects the headed form. Records begin after the two-byte length, and the limit comes
		// from that length, not from end.
		if (index == -1)
		{
			index = 2;
			limit = index + BitConverter.ToUInt16(tokens, 0);
		}
		while (index < limit)
		{
			switch (tokens[index])
			{
			// Code 24 depends on its next byte. Sub-code 0x19 is a 14-byte record and 0x1d a
			// 6-byte one. For any other sub-code only the code byte is consumed.
			case 24:
			{
				if (tokens[index + 1] == 0x19)
				{
					count++;
					index += 14;
				}
				else if (tokens[index + 1] == 0x1d)
				{
					index += 6;
				}
				else
				{
					index++;
				}
				break;
			}
			case 1:
			{
				index += 5;
				break;
			}
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			{
				index++;
				break;
			}
			// Code 23 carries inline text: the char count at +1, the width flag at +2, then the
			// chars. Example: count 4 with flag 0 is 7 bytes, and with flag 1 it is 11 bytes.
			case 23:
			{
				byte textLength = tokens[index + 1];
				if (tokens[index + 2] == 0)
				{
					index += (ushort)(textLength + 3);
				}
				else
				{
					index += (ushort)((textLength * 2) + 3);
				}
				break;
			}
			// Code 25 with sub-code 4 carries a list: a two-byte entry count at +2, two bytes per
			// entry and 6 fixed bytes, so 3 entries make 12 bytes. Other sub-codes are 4 bytes.
			case 25:
			{
				if (tokens[index + 1] == 4)
				{
					ushort entryCount = BitConverter.ToUInt16(tokens, index + 2);
					index += (entryCount * 2) + 6;
				}
				else
				{
					index += 4;
				}
				break;
			}
			case 28:
			case 29:
			{
				index += 2;
				break;
			}
			case 31:
			{
				index += 9;
				break;
			}
			// Codes that differ by 32 (32, 64, 96 and the groups below) always share one size, so
			// each size case lists a code with its +32 and +64 siblings.
			case 32:
			case 64:
			case 96:
			{
				index += 8;
				break;
			}
			case 30:
			case 33:
			case 65:
			case 97:
			{
				index += 3;
				break;
			}
			case 34:
			case 66:
			case 98:
			{
				index += 4;
				break;
			}
			case 35:
			case 67:
			case 99:
			case 36:
			case 68:
			case 100:
			case 42:
			case 74:
			case 106:
			case 44:
			case 76:
			case 108:
			{
				index += 5;
				break;
			}
			case 37:
			case 69:
			case 101:
			case 43:
			case 75:
			case 107:
			case 45:
			case 77:
			case 109:
			{
				index += 9;
				break;
			}
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
			case 57:
			case 89:
			case 121:
			case 58:
			case 90:
			case 122:
			case 60:
			case 92:
			case 124:
			{
				index += 7;
				break;
			}
			case 41:
			case 73:
			case 105:
			{
				index += 3;
				break;
			}
			case 59:
			case 91:
			case 123:
			case 61:
			case 93:
			case 125:
			{
				index += 11;
				break;
			}
			// An unlisted code ends the walk at once, even before the limit is reached.
			default:
			{
				return count;
			}
			}
		}
		return count;
	}
	/// <summary>
	/// Returns a copy of the records in which each 14-byte code 24/0x19 record becomes an 11-byte
	/// record naming rows and a column of a table on the sheet. All other records are copied byte
	/// for byte. When there is no such record, the input array itself is returned, not a copy. The
	/// output is sized from MeasureRecords, so this walk must consume exactly the record lengths
	/// that method assumed.
	/// </summary>
	internal static byte[] CopyRemappedRecords(byte[] tokens, int start, int end, Worksheet3 sheet) {
		Table table;
		int firstRow;
		int lastRow;
		int limit = end;
		int count = InstructionCodec.MeasureRecords(tokens, start, limit);
		if (count == 0)
		{
			return tokens;
		}
		int index = start;
		// Example: a 30-byte array holding two convertible records gets a 24-byte dst.
		byte[] dst = new byte[tokens.Length - (count * 3)];
		int dstOffset = 0;
		// In the headed form the shrunken length is written first. Any bytes after the counted
		// records are copied straight to their final place after the shrunken records, because the
		// walk below only covers bytes up to limit.
		if (index == -1)
		{
			index = 2;
			int size = BitConverter.ToUInt16(tokens, 0);
			limit = index + size;
			dstOffset = 2;
			int newSize = (short)(size - (count * 3));
			Array.Copy(BitConverter.GetBytes(newSize), 0, dst, 0, 2);
			if (limit <= tokens.Length)
			{
				Array.Copy(tokens, limit, dst, newSize + 2, tokens.Length - limit);
			}
		}
		// col is computed once, from sheet.workbook.bcwl().bzou with the workbook's bcwr() and the
		// sheet's orp(). It is stored as a two-byte field after a 0x5b byte, forming the 3-byte
		// template every converted record starts from.
		int col = sheet.workbook.bcwl().bzou(sheet.workbook.bcwr(), sheet.orp());
		byte[] sourceArray = new byte[3];
		sourceArray[0] = 0x5b;
		Array.Copy(BitConverter.GetBytes((ushort)col), 0, sourceArray, 1, 2);
		if (start == -1)
		{
			dstOffset = 2;
		}
		while (index < limit)
		{
			switch (tokens[index])
			{
			case 24:
			{
				if (tokens[index + 1] == 0x19)
				{
					// Inside the 14-byte record the table id is a four-byte int at +6, and the
					// column index within the table is a two-byte value at +10. Byte +5 carries
					// the bits that pick the output code.
					int tableId = BitConverter.ToInt32(tokens, index + 6);
					int columnIndex = BitConverter.ToUInt16(tokens, index + 10);
					table = sheet.oqe().swy(tableId);
					// An unknown table, or a column index past the table's column count, yields
					// code 0x3d with every other output byte left zero from allocation.
					if ((table == null) || (columnIndex >= table.GetColumns().Count))
					{
						dst[dstOffset] = 0x3d;
					}
					else
					{
						// The template is copied first and then byte 0 is overwritten: bit 8 of
						// byte +5 gives 0x7b, otherwise bit 4 gives 0x5b, otherwise 0x3b. All
						// three, like 0x3d, are codes the walkers read as 11-byte records.
						Array.Copy(sourceArray, 0, dst, dstOffset, 3);
						if ((tokens[index + 5] & 8) != 0)
						{
							dst[dstOffset] = 0x7b;
						}
						else if ((tokens[index + 5] & 4) != 0)
						{
							dst[dstOffset] = 0x5b;
						}
						else
						{
							dst[dstOffset] = 0x3b;
						}
						// The rows span the table body. The first row moves down one when
						// GetCalcMode is above zero, and the last row moves up one when
						// HasTotalsRow is true. Example: rows 4..20 with both set give 5..19. The
						// column is the table's first column plus the index, written as single
						// bytes at +7 and +9, while +8 and +10 stay zero.
						int column = table.GetFirstColumn() + columnIndex;
						firstRow = table.GetFirstRow();
						if (table.GetCalcMode() > 0)
						{
							firstRow++;
						}
						lastRow = table.GetLastRow();
						if (table.HasTotalsRow())
						{
							lastRow--;
						}
						Array.Copy(BitConverter.GetBytes((ushort)firstRow), 0, dst, dstOffset + 3, 2);
						Array.Copy(BitConverter.GetBytes((ushort)lastRow), 0, dst, dstOffset + 5, 2);
						dst[dstOffset + 7] = (byte)column;
						dst[dstOffset + 9] = (byte)column;
					}
					// The output cursor advances 11 while the input advances 14. This 3-byte gap
					// per record is what the smaller dst allows for.
					dstOffset += 11;
					index += 14;
				}
				else if (tokens[index + 1] == 0x1d)
				{
					Array.Copy(tokens, index, dst, dstOffset, 6);
					dstOffset += 6;
					index += 6;
				}
				else
				{
					dst[dstOffset++] = tokens[index++];
				}
				break;
			}
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			{
				dst[dstOffset++] = tokens[index++];
				break;
			}
			case 23:
			{
				int textLength = tokens[index + 1];
				if (tokens[index + 2] == 0)
				{
					Array.Copy(tokens, index, dst, dstOffset, textLength + 3);
					dstOffset += textLength + 3;
					index += (ushort)(textLength + 3);
				}
				else
				{
					Array.Copy(tokens, index, dst, dstOffset, (textLength * 2) + 3);
					dstOffset += (textLength * 2) + 3;
					index += (ushort)((textLength * 2) + 3);
				}
				break;
			}
			case 25:
			{
				if (tokens[index + 1] == 4)
				{
					ushort entryCount = BitConverter.ToUInt16(tokens, index + 2);
					// A sub-code 4 record is copied whole into dst.
					Array.Copy(tokens, index, dst, dstOffset, (entryCount * 2) + 6);
					dstOffset += (entryCount * 2) + 6;
					index += (entryCount * 2) + 6;
				}
				else
				{
					Array.Copy(tokens, index, dst, dstOffset, 4);
					dstOffset += 4;
					index += 4;
				}
				break;
			}
			case 28:
			case 29:
			{
				Array.Copy(tokens, index, dst, dstOffset, 2);
				dstOffset += 2;
				index += 2;
				break;
			}
			case 32:
			case 64:
			case 96:
			{
				Array.Copy(tokens, index, dst, dstOffset, 8);
				dstOffset += 8;
				index += 8;
				break;
			}
			case 30:
			case 33:
			case 41:
			case 65:
			case 73:
			case 97:
			case 105:
			{
				Array.Copy(tokens, index, dst, dstOffset, 3);
				dstOffset += 3;
				index += 3;
				break;
			}
			case 34:
			case 66:
			case 98:
			{
				Array.Copy(tokens, index, dst, dstOffset, 4);
				dstOffset += 4;
				index += 4;
				break;
			}
			case 1:
			case 35:
			case 36:
			case 42:
			case 44:
			case 67:
			case 68:
			case 74:
			case 76:
			case 99:
			case 100:
			case 106:
			case 108:
			{
				Array.Copy(tokens, index, dst, dstOffset, 5);
				dstOffset += 5;
				index += 5;
				break;
			}
			case 31:
			case 37:
			case 43:
			case 45:
			case 69:
			case 75:
			case 77:
			case 101:
			case 107:
			case 109:
			{
				Array.Copy(tokens, index, dst, dstOffset, 9);
				dstOffset += 9;
				index += 9;
				break;
			}
			case 38:
			case 39:
			case 40:
			case 57:
			case 58:
			case 60:
			case 70:
			case 71:
			case 72:
			case 89:
			case 90:
			case 92:
			case 102:
			case 103:
			case 104:
			case 121:
			case 122:
			case 124:
			{
				Array.Copy(tokens, index, dst, dstOffset, 7);
				dstOffset += 7;
				index += 7;
				break;
			}
			case 59:
			case 61:
			case 91:
			case 93:
			case 123:
			case 125:
			{
				Array.Copy(tokens, index, dst, dstOffset, 11);
				dstOffset += 11;
				index += 11;
				break;
			}
			// Codes 26 and 27 are copied and then end the copy at once, so records after them are
			// not processed.
			case 26:
			case 27:
			{
				dst[dstOffset++] = tokens[index++];
				return dst;
			}
			// An unlisted code returns dst as far as it has been filled.
			default:
			{
				return dst;
			}
			}
		}
		return dst;
	}
	/// <summary>
	/// Moves references in the records by rowDelta and columnDelta, in place, honouring per-field
	/// flag bits for most record kinds. A reference that a shift would push below zero is marked
	/// removed instead of being moved. firstRow and firstColumn act as lower bounds, and only for
	/// the 11-byte area records. Records without a case here that moves fields are stepped over
	/// unchanged.
	/// </summary>
	internal static void ApplyRangeDelta(int sheetIndex, int rowDelta, int firstRow, int lastRow, int columnDelta, int firstColumn, byte[] tokens, int start, int end, CopyContext context) {
		int index = start;
		if (index == -1)
		{
			index = 2;
			end = index + BitConverter.ToUInt16(tokens, 0);
		}
		int row;
		int column;
		byte flags = 0;
		while (index < end)
		{
			switch (tokens[index])
			{
			case 1:
			{
				// Code 1 records move without any flag test. The row at +1 is clamped to 0..65535
				// and the column byte at +3 to 0..255. Example: row 2 with rowDelta -5 becomes 0.
				if (rowDelta != 0)
				{
					row = BitConverter.ToUInt16(tokens, index + 1);
					row += rowDelta;
					if (row < 0)
					{
						row = 0;
					}
					else if (row > 0xffff)
					{
						row = 0xffff;
					}
					Array.Copy(BitConverter.GetBytes((ushort)row), 0, tokens, index + 1, 2);
				}
				if (columnDelta != 0)
				{
					column = tokens[index + 3];
					column += columnDelta;
					if (column < 0)
					{
						column = 0;
					}
					else if (column > 0xff)
					{
						column = 0xff;
					}
					tokens[index + 3] = (byte)column;
				}
				index += 5;
				break;
			}
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			{
				index++;
				break;
			}
			case 23:
			{
				byte textLength = tokens[index + 1];
				if (tokens[index + 2] == 0)
				{
					index += (ushort)(textLength + 3);
				}
				else
				{
					index += (ushort)((textLength * 2) + 3);
				}
				break;
			}
			case 24:
			{
				if (tokens[index + 1] == 0x19)
				{
					index += 14;
				}
				else if (tokens[index + 1] == 0x1d)
				{
					index += 6;
				}
				else
				{
					index++;
				}
				break;
			}
			case 25:
			{
				if (tokens[index + 1] == 4)
				{
					ushort entryCount = BitConverter.ToUInt16(tokens, index + 2);
					index += (entryCount * 2) + 6;
				}
				else
				{
					index += 4;
				}
				break;
			}
			case 28:
			case 29:
			{
				index += 2;
				break;
			}
			case 31:
			{
				index += 9;
				break;
			}
			case 32:
			case 64:
			case 96:
			{
				index += 8;
				break;
			}
			case 30:
			case 33:
			case 65:
			case 97:
			{
				index += 3;
				break;
			}
			case 34:
			case 66:
			case 98:
			{
				index += 4;
				break;
			}
			case 35:
			case 67:
			case 99:
			{
				index += 5;
				break;
			}
			case 36:
			case 68:
			case 100:
			{
				// For codes 36, 68 and 100 the flag byte is at +4. Bit 0x80 allows the row to move
				// and bit 0x40 the column.
				flags = tokens[index + 4];
				if ((rowDelta != 0) && ((flags & 0x80) != 0))
				{
					row = BitConverter.ToUInt16(tokens, index + 1);
					row += rowDelta;
					if (row > 65535)
					{
						row = 0xffff;
					}
					else
					{
						if (row < 0)
						{
							// A row pushed below zero is not clamped. The code gains 6 (36 becomes
							// 42, which has the same 5-byte size) and the rest of the record is
							// skipped, so its column is not touched. Example: row 3 with rowDelta
							// -5.
							tokens[index] = (byte)(tokens[index] + 6);
							index += 5;
							break;
						}
						Array.Copy(BitConverter.GetBytes((ushort)row), 0, tokens, index + 1, 2);
					}
				}
				if ((columnDelta != 0) && ((flags & 0x40) != 0))
				{
					column = tokens[index + 3] + columnDelta;
					if (column < 0)
					{
						// A column below zero marks the record in the same way. An overflowing
						// column is clamped to 255 instead.
						tokens[index] = (byte)(tokens[index] + 6);
						index += 5;
						break;
					}
					if (column > 255)
					{
						column = 0xff;
					}
					tokens[index + 3] = (byte)column;
				}
				index += 5;
				break;
			}
			case 37:
			case 69:
			case 101:
			{
				if (rowDelta != 0)
				{
					// Area flags sit at +6 for the first corner and +8 for the last. The first row
					// and the last row both clamp to 0..65535.
					flags = tokens[index + 6];
					if ((flags & 0x80) != 0)
					{
						row = BitConverter.ToUInt16(tokens, index + 1);
						row += rowDelta;
						if (row > 65535)
						{
							row = 0xffff;
						}
						else if (row < 0)
						{
							row = 0;
						}
						Array.Copy(BitConverter.GetBytes((ushort)row), 0, tokens, index + 1, 2);
					}
					flags = tokens[index + 8];
					if ((flags & 0x80) != 0)
					{
						row = BitConverter.ToUInt16(tokens, index + 3);
						row += rowDelta;
						if (row > 65535)
						{
							row = 0xffff;
						}
						else if (row < 0)
						{
							row = 0;
						}
						Array.Copy(BitConverter.GetBytes((ushort)row), 0, tokens, index + 3, 2);
					}
				}
				if (columnDelta != 0)
				{
					flags = tokens[index + 6];
					if ((flags & 0x40) != 0)
					{
						// Only the first corner's column is marked removed when it goes negative.
						// The second corner's column is clamped to 0 below.
						column = tokens[index + 5] + columnDelta;
						if (column < 0)
						{
							tokens[index] = (byte)(tokens[index] + 6);
							index += 9;
							break;
						}
						if (column > 255)
						{
							column = 0xff;
						}
						tokens[index + 5] = (byte)column;
					}
					flags = tokens[index + 8];
					if ((flags & 0x40) != 0)
					{
						column = tokens[index + 7] + columnDelta;
						if (column < 0)
						{
							column = 0;
						}
						else if (column > 0xff)
						{
							column = 0xff;
						}
						tokens[index + 7] = (byte)column;
					}
				}
				index += 9;
				break;
			}
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
			case 57:
			case 89:
			case 121:
			case 60:
			case 92:
			case 124:
			{
				index += 7;
				break;
			}
			case 42:
			case 74:
			case 106:
			case 44:
			case 76:
			case 108:
			{
				index += 5;
				break;
			}
			case 41:
			case 73:
			case 105:
			{
				index += 3;
				break;
			}
			case 43:
			case 75:
			case 107:
			case 45:
			case 77:
			case 109:
			{
				index += 9;
				break;
			}
			case 58:
			case 90:
			case 122:
			{
				// For codes 58, 90 and 122 the two-byte sheet index is at +1, the row at +3, the
				// column at +5 and the flag byte at +6. Rows are gated through
				// PayloadRouter.HasHighFlag and columns through HasSecondFlag.
				if ((rowDelta != 0) && PayloadRouter.HasHighFlag(tokens[index + 6]))
				{
					row = BitConverter.ToUInt16(tokens, index + 3);
					row += rowDelta;
					if (row > 65535)
					{
						row = 0xffff;
					}
					else if (row < 0)
					{
						row = 0;
					}
					Array.Copy(BitConverter.GetBytes((ushort)row), 0, tokens, index + 3, 2);
				}
				if ((columnDelta != 0) && PayloadRouter.HasSecondFlag(tokens[index + 6]))
				{
					column = tokens[index + 5];
					column += columnDelta;
					if (column < 0)
					{
						// Marking here adds 2 (58 becomes 60, the same 7-byte size), not 6.
						tokens[index] = (byte)(tokens[index] + 2);
						index += 7;
						break;
					}
					if (column > 255)
					{
						column = 0xff;
					}
					tokens[index + 5] = (byte)column;
				}
				index += 7;
				break;
			}
			case 59:
			case 91:
			case 123:
			{
				// Layout for codes 59, 91 and 123: sheet index at +1, rows at +3 and +5, columns
				// at +7 and +9, flag bytes at +8 and +10. When shrinking (rowDelta < 0), a first
				// row that falls under firstRow is raised to it, unless the earlier test has
				// already clamped it to 0.
				if (rowDelta != 0)
				{
					if (PayloadRouter.HasHighFlag(tokens[index + 8]))
					{
						row = BitConverter.ToUInt16(tokens, index + 3);
						row += rowDelta;
						if (row > 65535)
						{
							row = 0xffff;
						}
						else if (row < 0)
						{
							row = 0;
						}
						else if ((row < firstRow) && (rowDelta < 0))
						{
							row = firstRow;
						}
						Array.Copy(BitConverter.GetBytes((ushort)row), 0, tokens, index + 3, 2);
					}
					if (PayloadRouter.HasHighFlag(tokens[index + 10]))
					{
						row = BitConverter.ToUInt16(tokens, index + 5);
						// A last row of 65535 is left as it is, so the area keeps its end at the
						// top limit while its start moves.
						if (row != 65535)
						{
							row += rowDelta;
							if (row > 65535)
							{
								row = 0xffff;
							}
							if ((row < firstRow) && (rowDelta < 0))
							{
								row = firstRow;
							}
							Array.Copy(BitConverter.GetBytes((ushort)row), 0, tokens, index + 5, 2);
						}
					}
				}
				if (columnDelta != 0)
				{
					if (PayloadRouter.HasSecondFlag(tokens[index + 8]))
					{
						column = tokens[index + 7];
						column += columnDelta;
						if (column < 0)
						{
							tokens[index] = (byte)(tokens[index] + 2);
							index += 11;
							break;
						}
						if (column > 255)
						{
							column = 0xff;
						}
						tokens[index + 7] = (byte)column;
					}
					if (PayloadRouter.HasSecondFlag(tokens[index + 10]))
					{
						column = tokens[index + 9];
						column += columnDelta;
						if (column > 255)
						{
							column = 0xff;
						}
						// The last column is never left below firstColumn, whatever the sign of
						// columnDelta. Example: last column 3, columnDelta -2, firstColumn 4 gives
						// 1, which is raised to 4.
						if (column < firstColumn)
						{
							column = firstColumn;
						}
						tokens[index + 9] = (byte)column;
					}
				}
				index += 11;
				break;
			}
			case 61:
			case 93:
			case 125:
			{
				index += 11;
				break;
			}
			// An unlisted code ends the walk, and fields already changed stay changed.
			default:
			{
				return;
			}
			}
		}
	}
	/// <summary>
	/// Shifts row fields at or above threshold by delta, in place. With a negative delta, a
	/// reference carried past threshold is marked removed rather than clamped. Areas spanning rows
	/// 0 to 65535 are left alone. Records with a sheet index are edited only when
	/// sheet.workbook.bcwl().bzou(index, sheet) is true. For relative records, baseOffset turns the
	/// stored signed offset into an absolute row, and origin turns the result back.
	/// </summary>
	internal static void AdjustOperandsInPlace(Worksheet3 sheet, bool enabled, int threshold, int delta, int baseOffset, int origin, int start, int end, byte[] tokens) {
		int index = start;
		if (index == -1)
		{
			index = 2;
			end = index + BitConverter.ToUInt16(tokens, 0);
		}
		int first;
		int last;
		int sheetIndex;
		while (index < end)
		{
			switch (tokens[index])
			{
			case 1:
			{
				if (enabled)
				{
					// Code 1 rows at or past threshold move by delta with only an upper clamp.
					// These records are never marked.
					first = BitConverter.ToUInt16(tokens, index + 1);
					if (first >= threshold)
					{
						first += delta;
						if (first > 65535)
						{
							first = 0xffff;
						}
						Array.Copy(BitConverter.GetBytes((ushort)first), 0, tokens, index + 1, 2);
					}
				}
				index += 5;
				break;
			}
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			{
				index++;
				break;
			}
			case 23:
			{
				byte textLength = tokens[index + 1];
				if (tokens[index + 2] == 0)
				{
					index += (ushort)(textLength + 3);
				}
				else
				{
					index += (ushort)((textLength * 2) + 3);
				}
				break;
			}
			case 24:
			{
				if (tokens[index + 1] == 0x19)
				{
					index += 14;
				}
				else if (tokens[index + 1] == 0x1d)
				{
					index += 6;
				}
				else
				{
					index++;
				}
				break;
			}
			case 25:
			{
				if (tokens[index + 1] == 4)
				{
					// In this walk code 25 with sub-code 4 reads a two-byte size at +4 and
					// advances size + 4.
					ushort size = BitConverter.ToUInt16(tokens, index + 4);
					index += size + 4;
				}
				else
				{
					index += 4;
				}
				break;
			}
			case 28:
			case 29:
			{
				index += 2;
				break;
			}
			case 31:
			{
				index += 9;
				break;
			}
			case 32:
			case 64:
			case 96:
			{
				index += 8;
				break;
			}
			case 30:
			case 33:
			case 65:
			case 97:
			{
				index += 3;
				break;
			}
			case 34:
			case 66:
			case 98:
			{
				index += 4;
				break;
			}
			case 35:
			case 67:
			case 99:
			{
				index += 5;
				break;
			}
			case 36:
			case 68:
			case 100:
			{
				if (enabled)
				{
					first = BitConverter.ToUInt16(tokens, index + 1);
					// ClampAdvance leaves rows below threshold alone. It returns true when a row
					// at or above threshold ends up below it; the code then gains 6 (36 becomes
					// 42) and the row bytes are not rewritten. Example: threshold 10, delta -3,
					// row 11 gives 8, so the record is marked.
					if (InstructionCodec.ClampAdvance(threshold, delta, ref first, 0xffff))
					{
						tokens[index] = (byte)(tokens[index] + 6);
					}
					else
					{
						Array.Copy(BitConverter.GetBytes((ushort)first), 0, tokens, index + 1, 2);
					}
				}
				index += 5;
				break;
			}
			case 42:
			case 74:
			case 106:
			{
				index += 5;
				break;
			}
			case 37:
			case 69:
			case 101:
			{
				if (enabled)
				{
					first = BitConverter.ToUInt16(tokens, index + 1);
					last = BitConverter.ToUInt16(tokens, index + 3);
					// A first row of 0 with a last row of 65535 covers every row, so the area is
					// not moved.
					if ((first == 0) && (last == 65535))
					{
						index += 9;
						break;
					}
					// ClampRangePair marks the area (37 becomes 43) only when its end falls before
					// its start after clamping; otherwise both rows are written back. Example:
					// threshold 5, delta -4, rows 6..7 become 5 and 4, so the area is marked.
					if (InstructionCodec.ClampRangePair(threshold, delta, ref first, ref last, 0xffff))
					{
						tokens[index] = (byte)(tokens[index] + 6);
					}
					else
					{
						Array.Copy(BitConverter.GetBytes((ushort)first), 0, tokens, index + 1, 2);
						Array.Copy(BitConverter.GetBytes((ushort)last), 0, tokens, index + 3, 2);
					}
				}
				index += 9;
				break;
			}
			case 43:
			case 75:
			case 107:
			{
				index += 9;
				break;
			}
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
			case 57:
			case 89:
			case 121:
			case 60:
			case 92:
			case 124:
			{
				index += 7;
				break;
			}
			case 41:
			case 73:
			case 105:
			{
				index += 3;
				break;
			}
			case 58:
			case 90:
			case 122:
			{
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				// Records whose sheet index fails the bzou test against this sheet are stepped
				// over unchanged.
				if (!sheet.workbook.bcwl().bzou(sheetIndex, sheet))
				{
					index += 7;
				}
				else
				{
					first = BitConverter.ToUInt16(tokens, index + 3);
					if (InstructionCodec.ClampAdvance(threshold, delta, ref first, 0xffff))
					{
						tokens[index] = (byte)(tokens[index] + 2);
					}
					else
					{
						Array.Copy(BitConverter.GetBytes((ushort)first), 0, tokens, index + 3, 2);
					}
					index += 7;
				}
				break;
			}
			case 59:
			case 91:
			case 123:
			{
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				if (!sheet.workbook.bcwl().bzou(sheetIndex, sheet))
				{
					index += 11;
				}
				else
				{
					first = BitConverter.ToUInt16(tokens, index + 3);
					last = BitConverter.ToUInt16(tokens, index + 5);
					if ((first == 0) && (last == 65535))
					{
						index += 11;
					}
					else
					{
						if (InstructionCodec.ClampRangePair(threshold, delta, ref first, ref last, 0xffff))
						{
							tokens[index] = (byte)(tokens[index] + 2);
						}
						else
						{
							Array.Copy(BitConverter.GetBytes((ushort)first), 0, tokens, index + 3, 2);
							Array.Copy(BitConverter.GetBytes((ushort)last), 0, tokens, index + 5, 2);
						}
						index += 11;
					}
				}
				break;
			}
			case 61:
			case 93:
			case 125:
			{
				index += 11;
				break;
			}
			case 44:
			case 76:
			case 108:
			{
				if (enabled)
				{
					// For codes 44, 76 and 108, HasHighFlag on the flag byte at +4 decides whether
					// the two bytes at +1 are a signed offset from baseOffset or an absolute row.
					bool relative = PayloadRouter.HasHighFlag(tokens[index + 4]);
					if (relative)
					{
						first = BitConverter.ToInt16(tokens, index + 1) + baseOffset;
					}
					else
					{
						first = BitConverter.ToUInt16(tokens, index + 1);
					}
					bool atBase = first == baseOffset;
					// A relative row that resolves exactly to baseOffset is never marked, even
					// when ClampAdvance reports it fell past threshold, and nothing is written for
					// it. Marking here subtracts 2 (44 becomes 42, the same size).
					if (InstructionCodec.ClampAdvance(threshold, delta, ref first, 0xffff))
					{
						if (!atBase)
						{
							tokens[index] = (byte)(tokens[index] - 2);
						}
					}
					else if (relative)
					{
						// A relative row is stored back as a signed offset from origin. Example:
						// stored -2 with baseOffset 10 is row 8; threshold 5 and delta 3 give 11,
						// and origin 10 stores 1.
						Array.Copy(BitConverter.GetBytes((short)(first - origin)), 0, tokens, index + 1, 2);
					}
					else
					{
						Array.Copy(BitConverter.GetBytes((ushort)first), 0, tokens, index + 1, 2);
					}
				}
				index += 5;
				break;
			}
			case 45:
			case 77:
			case 109:
			{
				if (enabled)
				{
					// Codes 45, 77 and 109 keep a separate flag byte for each end (+6 and +8), so
					// each row is decoded and re-encoded as relative or absolute on its own.
					bool firstRelative = PayloadRouter.HasHighFlag(tokens[index + 6]);
					bool lastRelative = PayloadRouter.HasHighFlag(tokens[index + 8]);
					if (firstRelative)
					{
						first = BitConverter.ToInt16(tokens, index + 1) + baseOffset;
					}
					else
					{
						first = BitConverter.ToUInt16(tokens, index + 1);
					}
					if (lastRelative)
					{
						last = BitConverter.ToInt16(tokens, index + 3) + baseOffset;
					}
					else
					{
						last = BitConverter.ToUInt16(tokens, index + 3);
					}
					// If the pair collapses, the code drops by 2 (45 becomes 43) and neither row
					// is written.
					if (InstructionCodec.ClampRangePair(threshold, delta, ref first, ref last, 0xffff))
					{
						tokens[index] = (byte)(tokens[index] - 2);
					}
					else
					{
						if (firstRelative)
						{
							Array.Copy(BitConverter.GetBytes((short)(first - origin)), 0, tokens, index + 1, 2);
						}
						else
						{
							Array.Copy(BitConverter.GetBytes((ushort)first), 0, tokens, index + 1, 2);
						}
						if (lastRelative)
						{
							Array.Copy(BitConverter.GetBytes((short)(last - origin)), 0, tokens, index + 3, 2);
						}
						else
						{
							Array.Copy(BitConverter.GetBytes((ushort)last), 0, tokens, index + 3, 2);
						}
					}
				}
				index += 9;
				break;
			}
			default:
			{
				return;
			}
			}
		}
	}
	/// <summary>
	/// Applies a row shift and a column shift in one pass, in place, each only to fields at or
	/// above its own start. The cell and area records here also test their per-field flag bits.
	/// Relative records convert between stored offsets and absolute positions through
	/// rowBase/rowOrigin and columnBase/columnOrigin. Records marked removed by the row shift skip
	/// the column shift.
	/// </summary>
	internal static void RelocateRecordsInto(Worksheet3 sheet, bool enabled, int rowStart, int rowDelta, int rowBase, int rowOrigin, int columnStart, int columnDelta, int columnBase, int columnOrigin, int start, int end, ref byte[] tokens) {
		int index = start;
		int limit = end;
		if (index == -1)
		{
			index = 2;
			limit = index + BitConverter.ToUInt16(tokens, 0);
		}
		int row;
		int column;
		int sheetIndex;
		while (index < limit)
		{
			switch (tokens[index])
			{
			case 1:
			{
				if (enabled)
				{
					// Code 1 fields move without flag tests and are clamped only upward: rows to
					// 65535, columns to 255. They are never marked.
					if (rowDelta != 0)
					{
						row = BitConverter.ToUInt16(tokens, index + 1);
						if (row >= rowStart)
						{
							row += rowDelta;
							if (row > 65535)
							{
								row = 0xffff;
							}
							Array.Copy(BitConverter.GetBytes((ushort)row), 0, tokens, index + 1, 2);
						}
					}
					if (columnDelta != 0)
					{
						column = tokens[index + 3];
						if (column >= columnStart)
						{
							column += columnDelta;
							if (column > 255)
							{
								column = 0xff;
							}
							tokens[index + 3] = (byte)column;
						}
					}
				}
				index += 5;
				break;
			}
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			{
				index++;
				break;
			}
			case 23:
			{
				byte textLength = tokens[index + 1];
				if (tokens[index + 2] == 0)
				{
					index += (ushort)(textLength + 3);
				}
				else
				{
					index += (ushort)((textLength * 2) + 3);
				}
				break;
			}
			case 24:
			{
				if (tokens[index + 1] == 0x19)
				{
					index += 14;
				}
				else if (tokens[index + 1] == 0x1d)
				{
					index += 6;
				}
				else
				{
					index++;
				}
				break;
			}
			case 25:
			{
				if (tokens[index + 1] == 4)
				{
					ushort entryCount = BitConverter.ToUInt16(tokens, index + 2);
					index += (entryCount * 2) + 6;
				}
				else
				{
					index += 4;
				}
				break;
			}
			case 28:
			case 29:
			{
				index += 2;
				break;
			}
			case 31:
			{
				index += 9;
				break;
			}
			case 32:
			case 64:
			case 96:
			{
				index += 8;
				break;
			}
			case 30:
			case 33:
			case 65:
			case 97:
			{
				index += 3;
				break;
			}
			case 34:
			case 66:
			case 98:
			{
				index += 4;
				break;
			}
			case 35:
			case 67:
			case 99:
			{
				index += 5;
				break;
			}
			case 36:
			case 68:
			case 100:
			{
				if (enabled)
				{
					// The row and the column are tested separately, so one record can be marked by
					// either. Once the row marks it, the column branch is skipped, so the code
					// gains 6 only once.
					bool rowMarked = false;
					if ((rowDelta != 0) && PayloadRouter.HasHighFlag(tokens[index + 4]))
					{
						row = BitConverter.ToUInt16(tokens, index + 1);
						if (InstructionCodec.ClampAdvance(rowStart, rowDelta, ref row, 0xffff))
						{
							tokens[index] = (byte)(tokens[index] + 6);
							rowMarked = true;
						}
						else
						{
							Array.Copy(BitConverter.GetBytes((ushort)row), 0, tokens, index + 1, 2);
						}
					}
					if (!rowMarked && (columnDelta != 0) && PayloadRouter.HasSecondFlag(tokens[index + 4]))
					{
						column = tokens[index + 3];
						if (InstructionCodec.ClampAdvance(columnStart, columnDelta, ref column, 0xff))
						{
							tokens[index] = (byte)(tokens[index] + 6);
						}
						else
						{
							tokens[index + 3] = (byte)column;
						}
					}
				}
				index += 5;
				break;
			}
			case 42:
			case 74:
			case 106:
			{
				index += 5;
				break;
			}
			case 37:
			case 69:
			case 101:
			{
				if (enabled)
				{
					bool rowMarked = false;
					if (rowDelta != 0)
					{
						int firstRow = BitConverter.ToUInt16(tokens, index + 1);
						int lastRow = BitConverter.ToUInt16(tokens, index + 3);
						// ClampPairWithFlags moves each end only when its own flag byte (+6 for
						// the first end, +8 for the last) passes HasHighFlag. The same two flag
						// bytes gate the columns below.
						if (InstructionCodec.ClampPairWithFlags(rowStart, rowDelta, ref firstRow, tokens[index + 6], ref lastRow, tokens[index + 8], 0xffff))
						{
							tokens[index] = (byte)(tokens[index] + 6);
							rowMarked = true;
						}
						else
						{
							Array.Copy(BitConverter.GetBytes((ushort)firstRow), 0, tokens, index + 1, 2);
							Array.Copy(BitConverter.GetBytes((ushort)lastRow), 0, tokens, index + 3, 2);
						}
					}
					if (!rowMarked && columnDelta != 0)
					{
						int firstColumn = tokens[index + 5];
						int lastColumn = tokens[index + 7];
						if (InstructionCodec.ClampPairWithFlags(columnStart, columnDelta, ref firstColumn, tokens[index + 6], ref lastColumn, tokens[index + 8], 0xff))
						{
							tokens[index] = (byte)(tokens[index] + 6);
						}
						else
						{
							tokens[index + 5] = (byte)firstColumn;
							tokens[index + 7] = (byte)lastColumn;
						}
					}
				}
				index += 9;
				break;
			}
			case 43:
			case 75:
			case 107:
			{
				index += 9;
				break;
			}
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
			case 57:
			case 89:
			case 121:
			case 60:
			case 92:
			case 124:
			{
				index += 7;
				break;
			}
			case 41:
			case 73:
			case 105:
			{
				index += 3;
				break;
			}
			case 58:
			case 90:
			case 122:
			{
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				if (!sheet.workbook.bcwl().bzou(sheetIndex, sheet))
				{
					index += 7;
				}
				else
				{
					// Same row-then-column order as the 36 family, but marking adds 2 (58 becomes
					// 60).
					bool rowMarked = false;
					if ((rowDelta != 0) && PayloadRouter.HasHighFlag(tokens[index + 6]))
					{
						row = BitConverter.ToUInt16(tokens, index + 3);
						if (InstructionCodec.ClampAdvance(rowStart, rowDelta, ref row, 0xffff))
						{
							tokens[index] = (byte)(tokens[index] + 2);
							rowMarked = true;
						}
						else
						{
							Array.Copy(BitConverter.GetBytes((ushort)row), 0, tokens, index + 3, 2);
						}
					}
					if (!rowMarked && (columnDelta != 0) && PayloadRouter.HasSecondFlag(tokens[index + 6]))
					{
						column = tokens[index + 5];
						if (InstructionCodec.ClampAdvance(columnStart, columnDelta, ref column, 0xff))
						{
							tokens[index] = (byte)(tokens[index] + 2);
						}
						else
						{
							tokens[index + 5] = (byte)column;
						}
					}
					index += 7;
				}
				break;
			}
			case 59:
			case 91:
			case 123:
			{
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				if (!sheet.workbook.bcwl().bzou(sheetIndex, sheet))
				{
					index += 11;
				}
				else
				{
					bool rowMarked = false;
					if (rowDelta != 0)
					{
						int firstRow = BitConverter.ToUInt16(tokens, index + 3);
						int lastRow = BitConverter.ToUInt16(tokens, index + 5);
						// For this 11-byte layout the flag bytes are at +8 and +10, and marking
						// adds 2 (59 becomes 61).
						if (InstructionCodec.ClampPairWithFlags(rowStart, rowDelta, ref firstRow, tokens[index + 8], ref lastRow, tokens[index + 10], 0xffff))
						{
							tokens[index] = (byte)(tokens[index] + 2);
							rowMarked = true;
						}
						else
						{
							Array.Copy(BitConverter.GetBytes((ushort)firstRow), 0, tokens, index + 3, 2);
							Array.Copy(BitConverter.GetBytes((ushort)lastRow), 0, tokens, index + 5, 2);
						}
					}
					if (!rowMarked && columnDelta != 0)
					{
						int firstColumn = tokens[index + 7];
						int lastColumn = tokens[index + 9];
						if (InstructionCodec.ClampPairWithFlags(columnStart, columnDelta, ref firstColumn, tokens[index + 8], ref lastColumn, tokens[index + 10], 0xff))
						{
							tokens[index] = (byte)(tokens[index] + 2);
						}
						else
						{
							tokens[index + 7] = (byte)firstColumn;
							tokens[index + 9] = (byte)lastColumn;
						}
					}
					index += 11;
				}
				break;
			}
			case 61:
			case 93:
			case 125:
			{
				index += 11;
				break;
			}
			case 44:
			case 76:
			case 108:
			{
				if (enabled)
				{
					bool rowMarked = false;
					if (rowDelta != 0)
					{
						bool relative = PayloadRouter.HasHighFlag(tokens[index + 4]);
						if (relative)
						{
							row = BitConverter.ToInt16(tokens, index + 1) + rowBase;
						}
						else
						{
							row = BitConverter.ToUInt16(tokens, index + 1);
						}
						if (InstructionCodec.ClampAdvance(rowStart, rowDelta, ref row, 0xffff))
						{
							tokens[index] = (byte)(tokens[index] - 2);
							rowMarked = true;
						}
						else if (relative)
						{
							Array.Copy(BitConverter.GetBytes((short)(row - rowOrigin)), 0, tokens, index + 1, 2);
						}
						else
						{
							Array.Copy(BitConverter.GetBytes((ushort)row), 0, tokens, index + 1, 2);
						}
					}
					if (!rowMarked && columnDelta != 0)
					{
						// The column is read through OffsetCodec.atcg with columnBase and the flag
						// byte, and is written back by OffsetCodec.atcf with columnOrigin.
						column = OffsetCodec.atcg(tokens, index + 3, columnBase, tokens[index + 4]);
						if (InstructionCodec.ClampAdvance(columnStart, columnDelta, ref column, 0xff))
						{
							tokens[index] = (byte)(tokens[index] - 2);
						}
						else
						{
							OffsetCodec.atcf(tokens, index + 3, column, columnOrigin, tokens[index + 4]);
						}
					}
				}
				index += 5;
				break;
			}
			case 45:
			case 77:
			case 109:
			{
				if (enabled)
				{
					bool rowMarked = false;
					if (rowDelta != 0)
					{
						bool firstRelative = PayloadRouter.HasHighFlag(tokens[index + 6]);
						bool lastRelative = PayloadRouter.HasHighFlag(tokens[index + 8]);
						int firstRow = firstRelative ? BitConverter.ToInt16(tokens, index + 1) + rowBase : BitConverter.ToUInt16(tokens, index + 1);
						int lastRow = lastRelative ? BitConverter.ToInt16(tokens, index + 3) + rowBase : BitConverter.ToUInt16(tokens, index + 3);
						if (InstructionCodec.ClampRangePair(rowStart, rowDelta, ref firstRow, ref lastRow, 0xffff))
						{
							tokens[index] = (byte)(tokens[index] - 2);
							rowMarked = true;
						}
						else
						{
							if (firstRelative)
							{
								Array.Copy(BitConverter.GetBytes((short)(firstRow - rowOrigin)), 0, tokens, index + 1, 2);
							}
							else
							{
								Array.Copy(BitConverter.GetBytes((ushort)firstRow), 0, tokens, index + 1, 2);
							}
							if (lastRelative)
							{
								Array.Copy(BitConverter.GetBytes((short)(lastRow - rowOrigin)), 0, tokens, index + 3, 2);
							}
							else
							{
								Array.Copy(BitConverter.GetBytes((ushort)lastRow), 0, tokens, index + 3, 2);
							}
						}
					}
					if (!rowMarked && columnDelta != 0)
					{
						// Once decoded, both column ends go through ClampRangePair, which does not
						// look at flag bytes.
						int firstColumn = OffsetCodec.atcg(tokens, index + 5, columnBase, tokens[index + 6]);
						int lastColumn = OffsetCodec.atcg(tokens, index + 7, columnBase, tokens[index + 8]);
						if (InstructionCodec.ClampRangePair(columnStart, columnDelta, ref firstColumn, ref lastColumn, 0xff))
						{
							tokens[index] = (byte)(tokens[index] - 2);
						}
						else
						{
							OffsetCodec.atcf(tokens, index + 5, firstColumn, columnOrigin, tokens[index + 6]);
							OffsetCodec.atcf(tokens, index + 7, lastColumn, columnOrigin, tokens[index + 8]);
						}
					}
				}
				index += 9;
				break;
			}
			default:
			{
				return;
			}
			}
		}
	}
	/// <summary>
	/// Does the same walk as AdjustOperandsInPlace, but on the one-byte column fields. Columns at
	/// or above threshold move by delta with a cap at 255, and a negative delta that carries a
	/// reference past threshold marks it removed. Areas covering columns 0 to 255 are left alone.
	/// Relative columns are decoded from a signed byte using baseOffset and re-encoded against
	/// origin.
	/// </summary>
	internal static void ShiftByteOperands(Worksheet3 sheet, bool enabled, int threshold, int delta, int baseOffset, int origin, int start, int end, byte[] tokens) {
		int index = start;
		int limit = end;
		if (index == -1)
		{
			index = 2;
			limit = index + BitConverter.ToUInt16(tokens, 0);
		}
		int first;
		int last = 0;
		int sheetIndex;
		while (index < limit)
		{
			switch (tokens[index])
			{
			case 1:
			{
				if (enabled)
				{
					// Code 1 columns move when at or above threshold and are capped at 255. They
					// are never marked.
					first = tokens[index + 3];
					if (first >= threshold)
					{
						first += delta;
						if (first > 255)
						{
							first = 0xff;
						}
						tokens[index + 3] = (byte)first;
					}
				}
				index += 5;
				break;
			}
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			{
				index++;
				break;
			}
			case 23:
			{
				byte textLength = tokens[index + 1];
				if (tokens[index + 2] == 0)
				{
					index += (ushort)(textLength + 3);
				}
				else
				{
					index += (ushort)((textLength * 2) + 3);
				}
				break;
			}
			case 24:
			{
				if (tokens[index + 1] == 0x19)
				{
					index += 14;
				}
				else if (tokens[index + 1] == 0x1d)
				{
					index += 6;
				}
				else
				{
					index++;
				}
				break;
			}
			case 25:
			{
				if (tokens[index + 1] == 4)
				{
					ushort size = BitConverter.ToUInt16(tokens, index + 4);
					index += size + 4;
				}
				else
				{
					index += 4;
				}
				break;
			}
			case 28:
			case 29:
			{
				index += 2;
				break;
			}
			case 31:
			{
				index += 9;
				break;
			}
			case 32:
			case 64:
			case 96:
			{
				index += 8;
				break;
			}
			case 30:
			case 33:
			case 65:
			case 97:
			{
				index += 3;
				break;
			}
			case 34:
			case 66:
			case 98:
			{
				index += 4;
				break;
			}
			case 35:
			case 67:
			case 99:
			{
				index += 5;
				break;
			}
			case 36:
			case 68:
			case 100:
			{
				if (enabled)
				{
					first = tokens[index + 3];
					if (InstructionCodec.ClampAdvance(threshold, delta, ref first, 0xff))
					{
						tokens[index] = (byte)(tokens[index] + 6);
					}
					else
					{
						tokens[index + 3] = (byte)first;
					}
				}
				index += 5;
				break;
			}
			case 42:
			case 74:
			case 106:
			{
				index += 5;
				break;
			}
			case 44:
			case 76:
			case 108:
			{
				if (enabled)
				{
					// Here HasSecondFlag on byte +4 says the column byte at +3 is relative. A
					// stored byte below 127 is a forward offset; otherwise 256 is subtracted to
					// get a backward one. Example: byte 254 with baseOffset 10 is column 8.
					bool relative = PayloadRouter.HasSecondFlag(tokens[index + 4]);
					first = tokens[index + 3];
					if (relative)
					{
						if (first < 127)
						{
							first += baseOffset;
						}
						else
						{
							first = first - 255 - 1 + baseOffset;
						}
					}
					if (InstructionCodec.ClampAdvance(threshold, delta, ref first, 0xff))
					{
						tokens[index] = (byte)(tokens[index] - 2);
					}
					else if (relative)
					{
						// Re-encoding wraps backward offsets into a byte. Column 8 with origin 10
						// stores 0xff - 10 + 8 + 1 = 254, and column 12 stores 2.
						if (first > origin)
						{
							tokens[index + 3] = (byte)(first - origin);
						}
						else
						{
							tokens[index + 3] = (byte)(0xff - origin + first + 1);
						}
					}
					else
					{
						tokens[index + 3] = (byte)first;
					}
				}
				index += 5;
				break;
			}
			case 37:
			case 69:
			case 101:
			{
				if (enabled)
				{
					first = tokens[index + 5];
					last = tokens[index + 7];
					// Columns 0 to 255 span the whole width, so such an area is skipped unchanged.
					if ((first == 0) && (last == 255))
					{
						index += 9;
						break;
					}
					if (InstructionCodec.ClampRangePair(threshold, delta, ref first, ref last, 0xff))
					{
						tokens[index] = (byte)(tokens[index] + 6);
					}
					else
					{
						tokens[index + 5] = (byte)first;
						tokens[index + 7] = (byte)last;
					}
				}
				index += 9;
				break;
			}
			case 43:
			case 75:
			case 107:
			{
				index += 9;
				break;
			}
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
			case 57:
			case 89:
			case 121:
			case 60:
			case 92:
			case 124:
			{
				index += 7;
				break;
			}
			case 41:
			case 73:
			case 105:
			{
				index += 3;
				break;
			}
			case 58:
			case 90:
			case 122:
			{
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				if (!sheet.workbook.bcwl().bzou(sheetIndex, sheet))
				{
					index += 7;
				}
				else
				{
					first = tokens[index + 5];
					if (InstructionCodec.ClampAdvance(threshold, delta, ref first, 0xff))
					{
						tokens[index] = (byte)(tokens[index] + 2);
					}
					else
					{
						tokens[index + 5] = (byte)first;
					}
					index += 7;
				}
				break;
			}
			case 59:
			case 91:
			case 123:
			{
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				if (!sheet.workbook.bcwl().bzou(sheetIndex, sheet))
				{
					index += 11;
				}
				else
				{
					first = tokens[index + 7];
					last = tokens[index + 9];
					if ((first == 0) && (last == 255))
					{
						index += 11;
					}
					else
					{
						if (InstructionCodec.ClampRangePair(threshold, delta, ref first, ref last, 0xff))
						{
							tokens[index] = (byte)(tokens[index] + 2);
						}
						else
						{
							tokens[index + 7] = (byte)first;
							tokens[index + 9] = (byte)last;
						}
						index += 11;
					}
				}
				break;
			}
			case 61:
			case 93:
			case 125:
			{
				index += 11;
				break;
			}
			case 45:
			case 77:
			case 109:
			{
				if (enabled)
				{
					// Each end has its own flag byte (+6 and +8) and is decoded and re-encoded
					// like the single relative column above.
					bool flag = PayloadRouter.HasSecondFlag(tokens[index + 6]);
					bool flag2 = PayloadRouter.HasSecondFlag(tokens[index + 8]);
					first = tokens[index + 5];
					if (flag)
					{
						if (first < 127)
						{
							first += baseOffset;
						}
						else
						{
							first = first - 255 - 1 + baseOffset;
						}
					}
					last = tokens[index + 7];
					if (flag2)
					{
						if (last < 127)
						{
							last += baseOffset;
						}
						else
						{
							last = last - 255 - 1 + baseOffset;
						}
					}
					if (InstructionCodec.ClampRangePair(threshold, delta, ref first, ref last, 0xff))
					{
						tokens[index] = (byte)(tokens[index] - 2);
					}
					else
					{
						if (flag)
						{
							if (first > origin)
							{
								tokens[index + 5] = (byte)(first - origin);
							}
							else
							{
								tokens[index + 5] = (byte)(0xff - origin + first + 1);
							}
						}
						else
						{
							tokens[index + 5] = (byte)first;
						}
						if (flag2)
						{
							if (last > origin)
							{
								tokens[index + 7] = (byte)(last - origin);
							}
							else
							{
								tokens[index + 7] = (byte)(0xff - origin + last + 1);
							}
						}
						else
						{
							tokens[index + 7] = (byte)last;
						}
					}
				}
				index += 9;
				break;
			}
			default:
			{
				return;
			}
			}
		}
	}
	/// <summary>
	/// Returns true when the records refer to the cell (row, column). That can be a direct cell
	/// reference, an area containing it, a record whose sheet index equals sheetIndex and which
	/// matches the cell, or any name index present as a key in names. Plain and relative cell and
	/// area tests run only when checkCells is set, while the sheet-indexed tests always run.
	/// sheet.aihd() is called before the walk starts.
	/// </summary>
	internal static bool ContainsMarkedTarget(int baseRow, int baseColumn, byte[] tokens, int start, int end, int row, int column, int sheetIndex, Worksheet2 sheet, bool checkCells, Hashtable names) {
		sheet.aihd();
		int index = start;
		if (index == -1)
		{
			index = 2;
			end = BitConverter.ToUInt16(tokens, 0) + 2;
		}
		int refSheet = 0;
		int firstRow = 0;
		int firstColumn = 0;
		int lastRow = 0;
		int lastColumn = 0;
		while (index < end)
		{
			switch (tokens[index])
			{
			case 1:
			{
				firstRow = BitConverter.ToUInt16(tokens, index + 1);
				firstColumn = tokens[index + 3];
				// For a code 1 record, sheet.aigh looks up the cell at its row and column. When
				// that yields an editor, the answer is the result of scanning that editor's
				// formula tokens in headed form, and the remaining records here are not examined.
				CellEditor editor = sheet.aigh(firstRow, firstColumn);
				if (editor != null)
				{
					tokens = ((FormulaCell4)(object)editor.GetFormula()).GetTokens();
					return InstructionCodec.ContainsMarkedTarget(baseRow, baseColumn, tokens, -1, -1, row, column, sheetIndex, sheet, checkCells, names);
				}
				index += 5;
				break;
			}
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			{
				index++;
				break;
			}
			case 23:
			{
				byte textLength = tokens[index + 1];
				if (tokens[index + 2] == 0)
				{
					index += (ushort)(textLength + 3);
				}
				else
				{
					index += (ushort)((textLength * 2) + 3);
				}
				break;
			}
			case 24:
			{
				if (tokens[index + 1] == 0x19)
				{
					index += 14;
				}
				else if (tokens[index + 1] == 0x1d)
				{
					index += 6;
				}
				else
				{
					index++;
				}
				break;
			}
			case 25:
			{
				if (tokens[index + 1] == 4)
				{
					ushort entryCount = BitConverter.ToUInt16(tokens, index + 2);
					index += (entryCount * 2) + 6;
				}
				else
				{
					index += 4;
				}
				break;
			}
			case 28:
			case 29:
			{
				index += 2;
				break;
			}
			case 31:
			{
				index += 9;
				break;
			}
			case 32:
			case 64:
			case 96:
			{
				index += 8;
				break;
			}
			case 30:
			case 33:
			case 65:
			case 97:
			{
				index += 3;
				break;
			}
			case 34:
			case 66:
			case 98:
			{
				index += 4;
				break;
			}
			case 35:
			case 67:
			case 99:
			{
				// Name indexes are stored one-based, so the key looked up is the stored value
				// minus 1. The presence of the key alone decides, whatever value it holds.
				int nameIndex = BitConverter.ToUInt16(tokens, index + 1) - 1;
				if (names[nameIndex] != null)
				{
					return true;
				}
				index += 5;
				break;
			}
			case 36:
			case 68:
			case 100:
			{
				if (checkCells)
				{
					firstRow = BitConverter.ToUInt16(tokens, index + 1);
					firstColumn = tokens[index + 3];
					if ((firstRow == row) && (firstColumn == column))
					{
						return true;
					}
				}
				index += 5;
				break;
			}
			case 42:
			case 74:
			case 106:
			{
				index += 5;
				break;
			}
			case 37:
			case 69:
			case 101:
			{
				if (checkCells)
				{
					firstRow = BitConverter.ToUInt16(tokens, index + 1);
					lastRow = BitConverter.ToUInt16(tokens, index + 3);
					firstColumn = tokens[index + 5];
					lastColumn = tokens[index + 7];
					if ((row >= firstRow) && (row <= lastRow) && (column >= firstColumn) && (column <= lastColumn))
					{
						return true;
					}
				}
				index += 9;
				break;
			}
			case 43:
			case 75:
			case 107:
			{
				index += 9;
				break;
			}
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
			case 57:
			case 89:
			case 121:
			case 60:
			case 92:
			case 124:
			{
				index += 7;
				break;
			}
			case 41:
			case 73:
			case 105:
			{
				index += 3;
				break;
			}
			case 58:
			case 90:
			case 122:
			{
				refSheet = BitConverter.ToUInt16(tokens, index + 1);
				if (refSheet == sheetIndex)
				{
					firstRow = BitConverter.ToUInt16(tokens, index + 3);
					firstColumn = tokens[index + 5];
					if ((firstRow == row) && (firstColumn == column))
					{
						return true;
					}
				}
				index += 7;
				break;
			}
			case 59:
			case 91:
			case 123:
			{
				refSheet = BitConverter.ToUInt16(tokens, index + 1);
				if (sheetIndex == refSheet)
				{
					firstRow = BitConverter.ToUInt16(tokens, index + 3);
					lastRow = BitConverter.ToUInt16(tokens, index + 5);
					firstColumn = tokens[index + 7];
					lastColumn = tokens[index + 9];
					if ((row >= firstRow) && (row <= lastRow) && (column >= firstColumn) && (column <= lastColumn))
					{
						return true;
					}
				}
				index += 11;
				break;
			}
			case 61:
			case 93:
			case 125:
			{
				index += 11;
				break;
			}
			case 44:
			case 76:
			case 108:
			{
				if (checkCells)
				{
					// Relative records are resolved through the OffsetCodec helpers with baseRow
					// and baseColumn and the flag byte before comparing.
					firstRow = OffsetCodec.atcf(tokens, index + 1, baseRow, tokens[index + 4]);
					firstColumn = OffsetCodec.atcg(tokens, index + 3, baseColumn, tokens[index + 4]);
					if ((firstRow == row) && (firstColumn == column))
					{
						return true;
					}
				}
				index += 5;
				break;
			}
			case 45:
			case 77:
			case 109:
			{
				if (checkCells)
				{
					firstRow = OffsetCodec.atcf(tokens, index + 1, baseRow, tokens[index + 6]);
					lastRow = OffsetCodec.atcf(tokens, index + 3, baseRow, tokens[index + 8]);
					firstColumn = OffsetCodec.atcg(tokens, index + 5, baseColumn, tokens[index + 6]);
					lastColumn = OffsetCodec.atcg(tokens, index + 7, baseColumn, tokens[index + 8]);
					if ((row >= firstRow) && (row <= lastRow) && (column >= firstColumn) && (column <= lastColumn))
					{
						return true;
					}
				}
				index += 9;
				break;
			}
			default:
			{
				return false;
			}
			}
		}
		return false;
	}
	/// <summary>
	/// Returns true on the first reference to a name whose entry in names is true, or to a sheet
	/// index whose entry in sheets is non-null and is not the LocaleConstants.MinusOne object. The
	/// MinusOne test compares references, so only that exact object is excluded.
	/// </summary>
	internal static bool ReferencesFlaggedLabel(byte[] tokens, int start, int end, Workbook3 workbook, Hashtable sheets, Hashtable names) {
		int index = start;
		if (index == -1)
		{
			index = 2;
			end = BitConverter.ToUInt16(tokens, 0) + 2;
		}
		int sheetIndex = 0;
		while (index < end)
		{
			switch (tokens[index])
			{
			case 1:
			{
				index += 5;
				break;
			}
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			{
				index++;
				break;
			}
			case 23:
			{
				byte textLength = tokens[index + 1];
				if (tokens[index + 2] == 0)
				{
					index += (ushort)(textLength + 3);
				}
				else
				{
					index += (ushort)((textLength * 2) + 3);
				}
				break;
			}
			case 25:
			{
				if (tokens[index + 1] == 4)
				{
					ushort entryCount = BitConverter.ToUInt16(tokens, index + 2);
					index += (entryCount * 2) + 6;
				}
				else
				{
					index += 4;
				}
				break;
			}
			case 28:
			case 29:
			{
				index += 2;
				break;
			}
			case 31:
			{
				index += 9;
				break;
			}
			case 32:
			case 64:
			case 96:
			{
				index += 8;
				break;
			}
			case 30:
			case 33:
			case 65:
			case 97:
			{
				index += 3;
				break;
			}
			case 34:
			case 66:
			case 98:
			{
				index += 4;
				break;
			}
			case 35:
			case 67:
			case 99:
			{
				// The key is the stored one-based index minus 1, and the entry must both exist and
				// be true.
				int key = BitConverter.ToUInt16(tokens, index + 1) - 1;
				if ((names[key] != null) && ((bool)names[key]))
				{
					return true;
				}
				index += 5;
				break;
			}
			case 36:
			case 68:
			case 100:
			case 42:
			case 74:
			case 106:
			case 44:
			case 76:
			case 108:
			{
				index += 5;
				break;
			}
			case 37:
			case 69:
			case 101:
			case 43:
			case 75:
			case 107:
			case 45:
			case 77:
			case 109:
			{
				index += 9;
				break;
			}
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
			{
				index += 7;
				break;
			}
			case 41:
			case 73:
			case 105:
			{
				index += 3;
				break;
			}
			case 57:
			case 89:
			case 121:
			case 58:
			case 90:
			case 122:
			case 60:
			case 92:
			case 124:
			{
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				// The 57, 58 and 60 families all carry a two-byte index at +1, which is looked up
				// in sheets here.
				if ((sheets[sheetIndex] != null) && (!object.ReferenceEquals(sheets[sheetIndex], LocaleConstants.MinusOne)))
				{
					return true;
				}
				index += 7;
				break;
			}
			case 59:
			case 91:
			case 123:
			case 61:
			case 93:
			case 125:
			{
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				if ((sheets[sheetIndex] != null) && (!object.ReferenceEquals(sheets[sheetIndex], LocaleConstants.MinusOne)))
				{
					return true;
				}
				index += 11;
				break;
			}
			default:
			{
				return false;
			}
			}
		}
		return false;
	}
	/// <summary>
	/// Sets names[key] to true for each name the records reference, where key is the stored
	/// one-based index minus 1. Keys not already in the table are not added, so the caller's table
	/// decides which names are tracked. Records reaching an unlisted code stop the walk, leaving
	/// earlier flags set.
	/// </summary>
	internal static void FlagReferencedLabels(byte[] tokens, int start, int end, Hashtable names, Workbook3 workbook) {
		int index = start;
		if (index == -1)
		{
			index = 2;
			end = BitConverter.ToUInt16(tokens, 0) + index;
		}
		int key;
		while (index < end)
		{
			switch (tokens[index])
			{
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			{
				index++;
				break;
			}
			case 23:
			{
				byte textLength = tokens[index + 1];
				if (tokens[index + 2] == 0)
				{
					index += (ushort)(textLength + 3);
				}
				else
				{
					index += (ushort)((textLength * 2) + 3);
				}
				break;
			}
			case 24:
			{
				if (tokens[index + 1] == 0x19)
				{
					index += 14;
				}
				else if (tokens[index + 1] == 0x1d)
				{
					index += 6;
				}
				else
				{
					index++;
				}
				break;
			}
			case 25:
			{
				if (tokens[index + 1] == 4)
				{
					ushort entryCount = BitConverter.ToUInt16(tokens, index + 2);
					index += (entryCount * 2) + 6;
				}
				else
				{
					index += 4;
				}
				break;
			}
			case 28:
			case 29:
			{
				index += 2;
				break;
			}
			case 31:
			{
				index += 9;
				break;
			}
			case 32:
			case 64:
			case 96:
			{
				index += 8;
				break;
			}
			case 30:
			case 33:
			case 65:
			case 97:
			{
				index += 3;
				break;
			}
			case 34:
			case 66:
			case 98:
			{
				index += 4;
				break;
			}
			case 35:
			case 67:
			case 99:
			{
				// Only an existing entry is overwritten; its earlier value is discarded.
				key = BitConverter.ToUInt16(tokens, index + 1) - 1;
				if (names[key] != null)
				{
					names[key] = true;
				}
				index += 5;
				break;
			}
			case 36:
			case 68:
			case 100:
			case 42:
			case 44:
			case 74:
			case 76:
			case 106:
			case 108:
			{
				index += 5;
				break;
			}
			case 37:
			case 43:
			case 45:
			case 69:
			case 75:
			case 77:
			case 101:
			case 107:
			case 109:
			{
				index += 9;
				break;
			}
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
			{
				index += 7;
				break;
			}
			case 41:
			case 73:
			case 105:
			{
				index += 3;
				break;
			}
			case 57:
			case 89:
			case 121:
			{
				// For codes 57, 89 and 121 the name index is at +3. It counts only when
				// workbook.bcwl() indexed by the value at +1 has a bpbc equal (by ==) to
				// workbook.bcwr().
				int nameIndex = BitConverter.ToUInt16(tokens, index + 1);
				if (workbook.bcwl()[nameIndex].bpbc == workbook.bcwr())
				{
					key = BitConverter.ToUInt16(tokens, index + 3) - 1;
					if (names[key] != null)
					{
						names[key] = true;
					}
				}
				index += 7;
				break;
			}
			case 58:
			case 60:
			case 90:
			case 92:
			case 122:
			case 124:
			{
				index += 7;
				break;
			}
			case 59:
			case 61:
			case 91:
			case 93:
			case 123:
			case 125:
			{
				index += 11;
				break;
			}
			default:
			{
				return;
			}
			}
		}
	}
	/// <summary>
	/// Renumbers name references using names as a map from old zero-based index to new zero-based
	/// index (an int), and writes the new value plus 1. A missing entry, a negative entry or one
	/// equal to its key leaves the record unchanged. A null or empty map returns before any token
	/// is read. Example: stored 4 is key 3, and a mapping of 3 to 1 writes 2.
	/// </summary>
	internal static void ShiftFlaggedLabels(byte[] tokens, int start, int end, Hashtable names, Workbook3 workbook) {
		int index = start;
		if ((names == null) || (names.Count == 0))
		{
			return;
		}
		if (index == -1)
		{
			index = 2;
			end = BitConverter.ToUInt16(tokens, 0) + index;
		}
		while (index < end)
		{
			switch (tokens[index])
			{
			case 1:
			case 2:
			{
				index += 5;
				break;
			}
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			{
				index++;
				break;
			}
			case 23:
			{
				byte textLength = tokens[index + 1];
				if (tokens[index + 2] == 0)
				{
					index += (ushort)(textLength + 3);
				}
				else
				{
					index += (ushort)((textLength * 2) + 3);
				}
				break;
			}
			case 24:
			{
				if (tokens[index + 1] == 0x19)
				{
					index += 14;
				}
				else if (tokens[index + 1] == 0x1d)
				{
					index += 6;
				}
				else
				{
					index++;
				}
				break;
			}
			case 25:
			{
				if (tokens[index + 1] == 4)
				{
					ushort entryCount = BitConverter.ToUInt16(tokens, index + 2);
					index += (entryCount * 2) + 6;
				}
				else
				{
					index += 4;
				}
				break;
			}
			case 28:
			case 29:
			{
				index += 2;
				break;
			}
			case 31:
			{
				index += 9;
				break;
			}
			case 32:
			case 64:
			case 96:
			{
				index += 8;
				break;
			}
			case 30:
			case 33:
			case 65:
			case 97:
			{
				index += 3;
				break;
			}
			case 34:
			case 66:
			case 98:
			{
				index += 4;
				break;
			}
			case 35:
			case 67:
			case 99:
			{
				int key = BitConverter.ToUInt16(tokens, index + 1) - 1;
				if (names[key] != null)
				{
					// The entry is cast to int, so the map must hold int values for referenced
					// keys.
					int newKey = (int)names[key];
					if ((newKey != key) && (newKey >= 0))
					{
						Array.Copy(BitConverter.GetBytes((ushort)(newKey + 1)), 0, tokens, index + 1, 2);
					}
				}
				index += 5;
				break;
			}
			case 36:
			case 68:
			case 100:
			case 42:
			case 44:
			case 74:
			case 76:
			case 106:
			case 108:
			{
				index += 5;
				break;
			}
			case 37:
			case 43:
			case 45:
			case 69:
			case 75:
			case 77:
			case 101:
			case 107:
			case 109:
			{
				index += 9;
				break;
			}
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
			{
				index += 7;
				break;
			}
			case 41:
			case 73:
			case 105:
			{
				index += 3;
				break;
			}
			case 57:
			case 89:
			case 121:
			{
				int labelKey = BitConverter.ToUInt16(tokens, index + 3) - 1;
				int nameIndex = BitConverter.ToUInt16(tokens, index + 1);
				// For codes 57, 89 and 121 the name index at +3 is remapped only when
				// workbook.bcwl().bzow of the index at +1 equals workbook.bcwr().
				if ((names[labelKey] != null) && (workbook.bcwl().bzow(nameIndex) == workbook.bcwr()))
				{
					int newLabelKey = (int)names[labelKey];
					if ((newLabelKey != labelKey) && (newLabelKey >= 0))
					{
						Array.Copy(BitConverter.GetBytes((ushort)(newLabelKey + 1)), 0, tokens, index + 3, 2);
					}
				}
				index += 7;
				break;
			}
			case 58:
			case 60:
			case 90:
			case 92:
			case 122:
			case 124:
			{
				index += 7;
				break;
			}
			case 59:
			case 61:
			case 91:
			case 93:
			case 123:
			case 125:
			{
				index += 11;
				break;
			}
			default:
			{
				return;
			}
			}
		}
	}
	/// <summary>
	/// Remaps two kinds of index in place. Name indexes go through nameMap by the same one-based
	/// rule as ShiftFlaggedLabels, without any workbook test. The two-byte sheet index at +1 of the
	/// 7- and 11-byte sheet records goes through sheetMap.
	/// </summary>
	internal static void RemapLabelOffsets(byte[] tokens, int start, int end, Hashtable sheetMap, Hashtable nameMap) {
		int index = start;
		int limit = end;
		if (index == -1)
		{
			index = 2;
			limit = BitConverter.ToUInt16(tokens, 0) + index;
		}
		int sheetIndex;
		while (index < limit)
		{
			switch (tokens[index])
			{
			case 1:
			case 2:
			{
				index += 5;
				break;
			}
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			{
				index++;
				break;
			}
			case 23:
			{
				byte textLength = tokens[index + 1];
				if (tokens[index + 2] == 0)
				{
					index += (ushort)(textLength + 3);
				}
				else
				{
					index += (ushort)((textLength * 2) + 3);
				}
				break;
			}
			case 25:
			{
				if (tokens[index + 1] == 4)
				{
					ushort entryCount = BitConverter.ToUInt16(tokens, index + 2);
					index += (entryCount * 2) + 6;
				}
				else
				{
					index += 4;
				}
				break;
			}
			case 28:
			case 29:
			{
				index += 2;
				break;
			}
			case 31:
			{
				index += 9;
				break;
			}
			case 32:
			case 64:
			case 96:
			{
				index += 8;
				break;
			}
			case 30:
			case 33:
			case 65:
			case 97:
			{
				index += 3;
				break;
			}
			case 34:
			case 66:
			case 98:
			{
				index += 4;
				break;
			}
			case 35:
			case 67:
			case 99:
			{
				int key = BitConverter.ToUInt16(tokens, index + 1) - 1;
				if (nameMap[key] != null)
				{
					int newKey = (int)nameMap[key];
					if ((newKey != key) && (newKey >= 0))
					{
						Array.Copy(BitConverter.GetBytes((ushort)(newKey + 1)), 0, tokens, index + 1, 2);
					}
				}
				index += 5;
				break;
			}
			case 36:
			case 68:
			case 100:
			case 42:
			case 44:
			case 74:
			case 76:
			case 106:
			case 108:
			{
				index += 5;
				break;
			}
			case 37:
			case 43:
			case 45:
			case 69:
			case 75:
			case 77:
			case 101:
			case 107:
			case 109:
			{
				index += 9;
				break;
			}
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
			{
				index += 7;
				break;
			}
			case 41:
			case 73:
			case 105:
			{
				index += 3;
				break;
			}
			case 57:
			case 89:
			case 121:
			{
				int labelKey = BitConverter.ToUInt16(tokens, index + 3) - 1;
				if (nameMap[labelKey] != null)
				{
					int newLabelKey = (int)nameMap[labelKey];
					if ((newLabelKey != labelKey) && (newLabelKey >= 0))
					{
						Array.Copy(BitConverter.GetBytes((ushort)(newLabelKey + 1)), 0, tokens, index + 3, 2);
					}
				}
				index += 7;
				break;
			}
			case 58:
			case 60:
			case 90:
			case 92:
			case 122:
			case 124:
			{
				// A sheet index missing from sheetMap is written as 0, so every sheet record this
				// walk reaches ends up with a mapped index or 0.
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				if (sheetMap[sheetIndex] != null)
				{
					sheetIndex = (int)sheetMap[sheetIndex];
				}
				else
				{
					sheetIndex = 0;
				}
				Array.Copy(BitConverter.GetBytes((ushort)sheetIndex), 0, tokens, index + 1, 2);
				index += 7;
				break;
			}
			case 59:
			case 61:
			case 91:
			case 93:
			case 123:
			case 125:
			{
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				if (sheetMap[sheetIndex] != null)
				{
					sheetIndex = (int)sheetMap[sheetIndex];
				}
				else
				{
					sheetIndex = 0;
				}
				Array.Copy(BitConverter.GetBytes((ushort)sheetIndex), 0, tokens, index + 1, 2);
				index += 11;
				break;
			}
			default:
			{
				return;
			}
			}
		}
	}
	/// <summary>
	/// Turns the relative records (codes 44 and 45 and their +32 siblings) into the matching plain
	/// codes by clearing bit 0x08. Rows get rowOffset added when flag bit 0x80 is set, and columns
	/// get columnOffset when 0x40 is set. Sums past the top wrap around instead of being clamped.
	/// All other records are stepped over unchanged.
	/// </summary>
	internal static void ShiftRowOffsets(byte[] tokens, int start, int end, int rowOffset, int columnOffset) {
		int index = start;
		int limit = end;
		if (index == -1)
		{
			index = 2;
			limit = BitConverter.ToUInt16(tokens, 0) + index;
		}
		int row;
		int column;
		while (index < limit)
		{
			switch (tokens[index])
			{
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			{
				index++;
				break;
			}
			case 23:
			{
				byte textLength = tokens[index + 1];
				if (tokens[index + 2] == 0)
				{
					index += (ushort)(textLength + 3);
				}
				else
				{
					index += (ushort)((textLength * 2) + 3);
				}
				break;
			}
			case 25:
			{
				if (tokens[index + 1] == 4)
				{
					ushort entryCount = BitConverter.ToUInt16(tokens, index + 2);
					index += (entryCount * 2) + 6;
				}
				else
				{
					index += 4;
				}
				break;
			}
			case 28:
			case 29:
			{
				index += 2;
				break;
			}
			case 31:
			{
				index += 9;
				break;
			}
			case 32:
			case 64:
			case 96:
			{
				index += 8;
				break;
			}
			case 30:
			case 33:
			case 65:
			case 97:
			{
				index += 3;
				break;
			}
			case 34:
			case 66:
			case 98:
			{
				index += 4;
				break;
			}
			case 35:
			case 67:
			case 99:
			case 36:
			case 68:
			case 100:
			case 42:
			case 74:
			case 106:
			{
				index += 5;
				break;
			}
			case 44:
			case 76:
			case 108:
			{
				// Clearing 0x08 maps 44 to 36, 76 to 68 and 108 to 100, keeping the 5-byte length.
				tokens[index] &= 247;
				if ((tokens[index + 4] & 0x80) != 0)
				{
					row = BitConverter.ToUInt16(tokens, index + 1);
					row += rowOffset;
					if (row > 65535)
					{
						// Example: row 65534 with rowOffset 5 gives 65539, stored as 3. A column
						// of 250 with columnOffset 10 is stored as 4.
						row -= 65536;
					}
					Array.Copy(BitConverter.GetBytes((ushort)row), 0, tokens, index + 1, 2);
				}
				if ((tokens[index + 4] & 0x40) != 0)
				{
					column = tokens[index + 3];
					column += columnOffset;
					if (column > 255)
					{
						column -= 256;
					}
					tokens[index + 3] = (byte)column;
				}
				index += 5;
				break;
			}
			case 45:
			case 77:
			case 109:
			{
				tokens[index] &= 247;
				if ((tokens[index + 6] & 0x80) != 0)
				{
					row = BitConverter.ToUInt16(tokens, index + 1);
					row += rowOffset;
					if (row > 65535)
					{
						row -= 65536;
					}
					Array.Copy(BitConverter.GetBytes((ushort)row), 0, tokens, index + 1, 2);
				}
				if ((tokens[index + 6] & 0x40) != 0)
				{
					column = tokens[index + 5];
					column += columnOffset;
					if (column > 255)
					{
						column -= 256;
					}
					tokens[index + 5] = (byte)column;
				}
				if ((tokens[index + 8] & 0x80) != 0)
				{
					row = BitConverter.ToUInt16(tokens, index + 3);
					row += rowOffset;
					if (row > 65535)
					{
						row -= 65536;
					}
					Array.Copy(BitConverter.GetBytes((ushort)row), 0, tokens, index + 3, 2);
				}
				if ((tokens[index + 8] & 0x40) != 0)
				{
					column = tokens[index + 7];
					column += columnOffset;
					if (column > 255)
					{
						column -= 256;
					}
					tokens[index + 7] = (byte)column;
				}
				index += 9;
				break;
			}
			case 37:
			case 43:
			case 69:
			case 75:
			case 101:
			case 107:
			{
				index += 9;
				break;
			}
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
			case 57:
			case 89:
			case 121:
			case 58:
			case 60:
			case 90:
			case 92:
			case 122:
			case 124:
			{
				index += 7;
				break;
			}
			case 41:
			case 73:
			case 105:
			{
				index += 3;
				break;
			}
			case 59:
			case 61:
			case 91:
			case 93:
			case 123:
			case 125:
			{
				index += 11;
				break;
			}
			default:
			{
				return;
			}
			}
		}
	}
	/// <summary>
	/// Moves references down by count rows when they lie at or below range's first row and inside
	/// its column span, in place. Throughout these range walkers, bhlw and bhlx serve as range's
	/// first and last row and bhly and bhlz as its first and last column. A zero count returns at
	/// once.
	/// </summary>
	internal static void ExpandRangeOperands(CellRange6 range, int count, Worksheet3 sheet, bool enabled, byte[] tokens, int start, int end) {
		int index = start;
		int limit = end;
		if (count == 0)
		{
			return;
		}
		if (index == -1)
		{
			index = 2;
			limit = BitConverter.ToUInt16(tokens, 0) + index;
		}
		int row;
		byte column;
		byte lastColumn;
		int sheetIndex = 0;
		while (index < limit)
		{
			switch (tokens[index])
			{
			case 1:
			case 2:
			{
				if (enabled)
				{
					row = BitConverter.ToUInt16(tokens, index + 1);
					column = tokens[index + 3];
					// Example: range first row 5, columns 2..4, count 3. A cell at row 7, column 3
					// becomes row 10, while one in column 5 is untouched.
					if (row >= range.bhlw)
					{
						if ((column >= range.bhly) && (column <= range.bhlz))
						{
							row += count;
							Array.Copy(BitConverter.GetBytes(row), 0, tokens, index + 1, 2);
						}
					}
				}
				index += 5;
				break;
			}
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			{
				index++;
				break;
			}
			case 23:
			{
				byte textLength = tokens[index + 1];
				if (tokens[index + 2] == 0)
				{
					index += (ushort)(textLength + 3);
				}
				else
				{
					index += (ushort)((textLength * 2) + 3);
				}
				break;
			}
			case 25:
			{
				if (tokens[index + 1] == 4)
				{
					ushort entryCount = BitConverter.ToUInt16(tokens, index + 2);
					index += (entryCount * 2) + 6;
				}
				else
				{
					index += 4;
				}
				break;
			}
			case 28:
			case 29:
			{
				index += 2;
				break;
			}
			case 31:
			{
				index += 9;
				break;
			}
			case 32:
			case 64:
			case 96:
			{
				index += 8;
				break;
			}
			case 30:
			case 33:
			case 65:
			case 97:
			{
				index += 3;
				break;
			}
			case 34:
			case 66:
			case 98:
			{
				index += 4;
				break;
			}
			case 35:
			case 67:
			case 99:
			{
				index += 5;
				break;
			}
			case 36:
			case 68:
			case 100:
			{
				if (enabled)
				{
					row = BitConverter.ToUInt16(tokens, index + 1);
					column = tokens[index + 3];
					if ((row >= range.bhlw) && (column >= range.bhly) && (column <= range.bhlz))
					{
						row += count;
						Array.Copy(BitConverter.GetBytes(row), 0, tokens, index + 1, 2);
					}
				}
				index += 5;
				break;
			}
			case 42:
			case 44:
			case 74:
			case 76:
			case 106:
			case 108:
			{
				index += 5;
				break;
			}
			case 37:
			case 43:
			case 69:
			case 75:
			case 101:
			case 107:
			{
				if (enabled)
				{
					column = tokens[index + 5];
					lastColumn = tokens[index + 7];
					// An area moves only when its whole column span lies inside range's columns.
					// Then each end at or below range's first row shifts, and only the last end is
					// capped at 65535. An area that starts above the first row therefore grows.
					if ((range.bhly <= column) && (range.bhlz >= lastColumn))
					{
						row = BitConverter.ToUInt16(tokens, index + 1);
						if (row >= range.bhlw)
						{
							row += count;
							Array.Copy(BitConverter.GetBytes(row), 0, tokens, index + 1, 2);
						}
						row = BitConverter.ToUInt16(tokens, index + 3);
						if (row >= range.bhlw)
						{
							row += count;
							if (row > 65535)
							{
								row = 0xffff;
							}
							Array.Copy(BitConverter.GetBytes(row), 0, tokens, index + 3, 2);
						}
					}
				}
				index += 9;
				break;
			}
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
			case 57:
			case 89:
			case 121:
			case 60:
			case 92:
			case 124:
			{
				index += 7;
				break;
			}
			case 41:
			case 73:
			case 105:
			{
				index += 3;
				break;
			}
			case 58:
			case 90:
			case 122:
			{
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				// Records whose sheet index fails the bzou test against this sheet are skipped.
				if (!sheet.workbook.bcwl().bzou(sheetIndex, sheet))
				{
					index += 7;
				}
				else
				{
					row = BitConverter.ToUInt16(tokens, index + 3);
					column = tokens[index + 5];
					if ((row >= range.bhlw) && (column >= range.bhly) && (column <= range.bhlz))
					{
						row += count;
						Array.Copy(BitConverter.GetBytes(row), 0, tokens, index + 3, 2);
					}
					index += 7;
				}
				break;
			}
			case 59:
			case 91:
			case 123:
			{
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				if (!sheet.workbook.bcwl().bzou(sheetIndex, sheet))
				{
					index += 11;
				}
				else
				{
					column = tokens[index + 7];
					lastColumn = tokens[index + 9];
					if ((range.bhly <= column) && (range.bhlz >= lastColumn))
					{
						row = BitConverter.ToUInt16(tokens, index + 3);
						if (row >= range.bhlw)
						{
							row += count;
							Array.Copy(BitConverter.GetBytes(row), 0, tokens, index + 3, 2);
						}
						row = BitConverter.ToUInt16(tokens, index + 5);
						if (row >= range.bhlw)
						{
							row += count;
							if (row > 65535)
							{
								row = 0xffff;
							}
							Array.Copy(BitConverter.GetBytes(row), 0, tokens, index + 5, 2);
						}
					}
					index += 11;
				}
				break;
			}
			case 61:
			case 93:
			case 125:
			{
				index += 11;
				break;
			}
			case 45:
			case 77:
			case 109:
			{
				index += 9;
				break;
			}
			default:
			{
				return;
			}
			}
		}
	}
	/// <summary>
	/// Handles removed rows. References in range's columns below its last row move up by count, and
	/// cell references inside its rows are marked removed. Areas are trimmed, shifted or removed
	/// through IntersectRangeLeft. count is the number of removed rows, and zero returns at once.
	/// </summary>
	internal static void ContractRangeOperands(CellRange6 range, int count, Worksheet3 sheet, bool enabled, byte[] tokens, int start, int end) {
		int index = start;
		int limit = end;
		if (count == 0)
		{
			return;
		}
		if (index == -1)
		{
			index = 2;
			limit = BitConverter.ToUInt16(tokens, 0) + index;
		}
		int row;
		byte column;
		int lastRow;
		int lastColumn;
		int sheetIndex = 0;
		CellRange6 result;
		while (index < limit)
		{
			switch (tokens[index])
			{
			case 1:
			case 2:
			{
				if (enabled)
				{
					// Code 1 only moves up. A cell at or below range's first row in its columns
					// gets row - count, with no marking. Example: range rows 5..7, count 3, row 9
					// becomes 6.
					row = BitConverter.ToUInt16(tokens, index + 1);
					column = tokens[index + 3];
					if (row >= range.bhlw)
					{
						if ((column >= range.bhly) && (column <= range.bhlz))
						{
							row -= count;
							Array.Copy(BitConverter.GetBytes(row), 0, tokens, index + 1, 2);
						}
					}
				}
				index += 5;
				break;
			}
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			{
				index++;
				break;
			}
			case 23:
			{
				byte textLength = tokens[index + 1];
				if (tokens[index + 2] == 0)
				{
					index += (ushort)(textLength + 3);
				}
				else
				{
					index += (ushort)((textLength * 2) + 3);
				}
				break;
			}
			case 25:
			{
				if (tokens[index + 1] == 4)
				{
					ushort entryCount = BitConverter.ToUInt16(tokens, index + 2);
					index += (entryCount * 2) + 6;
				}
				else
				{
					index += 4;
				}
				break;
			}
			case 28:
			case 29:
			{
				index += 2;
				break;
			}
			case 31:
			{
				index += 9;
				break;
			}
			case 32:
			case 64:
			case 96:
			{
				index += 8;
				break;
			}
			case 30:
			case 33:
			case 65:
			case 97:
			{
				index += 3;
				break;
			}
			case 34:
			case 66:
			case 98:
			{
				index += 4;
				break;
			}
			case 35:
			case 67:
			case 99:
			{
				index += 5;
				break;
			}
			case 36:
			case 68:
			case 100:
			{
				if (enabled)
				{
					row = BitConverter.ToUInt16(tokens, index + 1);
					column = tokens[index + 3];
					if ((column >= range.bhly) && (column <= range.bhlz))
					{
						// Rows after the last removed row shift up, and rows inside range's rows
						// are marked by adding 6 (36 becomes 42). Example: range rows 5..7, count
						// 3: row 9 becomes 6, row 6 is marked and row 3 stays.
						if (row > range.bhlx)
						{
							row -= count;
							Array.Copy(BitConverter.GetBytes(row), 0, tokens, index + 1, 2);
						}
						else if (row >= range.bhlw)
						{
							tokens[index] = (byte)(tokens[index] + 6);
						}
					}
				}
				index += 5;
				break;
			}
			case 42:
			case 44:
			case 74:
			case 76:
			case 106:
			case 108:
			{
				index += 5;
				break;
			}
			case 37:
			case 43:
			case 69:
			case 75:
			case 101:
			case 107:
			{
				if (enabled)
				{
					row = BitConverter.ToUInt16(tokens, index + 1);
					column = tokens[index + 5];
					lastRow = BitConverter.ToUInt16(tokens, index + 3);
					lastColumn = tokens[index + 7];
					bool changed;
					bool removed;
					// When changed is set, only row ends that differ from the result are
					// rewritten, but both column bytes are always rewritten from the result.
					result = InstructionCodec.IntersectRangeLeft(range, count, row, column, lastRow, lastColumn, out changed, out removed);
					if (removed)
					{
						tokens[index] = (byte)(tokens[index] + 6);
					}
					else if (changed)
					{
						if (result.bhlw != row)
						{
							Array.Copy(BitConverter.GetBytes((ushort)result.bhlw), 0, tokens, index + 1, 2);
						}
						if (result.bhlx != lastRow)
						{
							Array.Copy(BitConverter.GetBytes((ushort)result.bhlx), 0, tokens, index + 3, 2);
						}
						tokens[index + 5] = (byte)result.bhly;
						tokens[index + 7] = (byte)result.bhlz;
					}
				}
				index += 9;
				break;
			}
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
			case 57:
			case 89:
			case 121:
			case 60:
			case 92:
			case 124:
			{
				index += 7;
				break;
			}
			case 41:
			case 73:
			case 105:
			{
				index += 3;
				break;
			}
			case 58:
			case 90:
			case 122:
			{
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				if (!sheet.workbook.bcwl().bzou(sheetIndex, sheet))
				{
					index += 7;
				}
				else
				{
					row = BitConverter.ToUInt16(tokens, index + 3);
					column = tokens[index + 5];
					if ((column >= range.bhly) && (column <= range.bhlz))
					{
						if (row > range.bhlx)
						{
							row -= count;
							Array.Copy(BitConverter.GetBytes(row), 0, tokens, index + 3, 2);
						}
						else if (row >= range.bhlw)
						{
							// Marking adds 2 here (58 becomes 60) so the 7-byte length stays the
							// same.
							tokens[index] = (byte)(tokens[index] + 2);
						}
					}
					index += 7;
				}
				break;
			}
			case 59:
			case 91:
			case 123:
			{
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				if (!sheet.workbook.bcwl().bzou(sheetIndex, sheet))
				{
					index += 11;
				}
				else
				{
					row = BitConverter.ToUInt16(tokens, index + 3);
					column = tokens[index + 7];
					lastRow = BitConverter.ToUInt16(tokens, index + 5);
					lastColumn = tokens[index + 9];
					bool changed;
					bool removed;
					result = InstructionCodec.IntersectRangeLeft(range, count, row, column, lastRow, lastColumn, out changed, out removed);
					if (removed)
					{
						tokens[index] = (byte)(tokens[index] + 2);
					}
					else if (changed)
					{
						if (result.bhlw != row)
						{
							Array.Copy(BitConverter.GetBytes((ushort)result.bhlw), 0, tokens, index + 3, 2);
						}
						if (result.bhlx != lastRow)
						{
							Array.Copy(BitConverter.GetBytes((ushort)result.bhlx), 0, tokens, index + 5, 2);
						}
						tokens[index + 7] = (byte)result.bhly;
						tokens[index + 9] = (byte)result.bhlz;
					}
					index += 11;
				}
				break;
			}
			case 61:
			case 93:
			case 125:
			{
				index += 11;
				break;
			}
			case 45:
			case 77:
			case 109:
			{
				index += 9;
				break;
			}
			default:
			{
				return;
			}
			}
		}
	}
	/// <summary>
	/// Moves references right by count columns when their row lies in range's row span and their
	/// column is at or after range's first column, in place. Areas move only when their whole row
	/// span lies inside range's rows. Each column end at or after the first column then shifts,
	/// with a cap at 255. Fields are written only when enabled is set.
	/// </summary>
	internal static void ClampRangeOperands(CellRange6 range, int count, Worksheet3 sheet, bool enabled, byte[] tokens, int start, int end, int rowOffset, int columnOffset, int rowLimit, int columnLimit) {
		int index = start;
		int limit = end;
		if (index == -1)
		{
			index = 2;
			limit = BitConverter.ToUInt16(tokens, 0) + index;
		}
		int row;
		int column;
		int lastRow;
		int sheetIndex = 0;
		while (index < limit)
		{
			switch (tokens[index])
			{
			case 1:
			case 2:
			{
				if (enabled)
				{
					row = BitConverter.ToUInt16(tokens, index + 1);
					column = tokens[index + 3];
					if (row >= range.bhlw)
					{
						if ((row <= range.bhlx) && (column >= range.bhly))
						{
							// Example: range rows 2..6, first column 3, count 2. A cell at row 4,
							// column 5 becomes column 7, while one at row 8 is untouched.
							column += count;
							tokens[index + 3] = (byte)column;
						}
					}
				}
				index += 5;
				break;
			}
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			{
				index++;
				break;
			}
			case 23:
			{
				byte textLength = tokens[index + 1];
				if (tokens[index + 2] == 0)
				{
					index += (ushort)(textLength + 3);
				}
				else
				{
					index += (ushort)((textLength * 2) + 3);
				}
				break;
			}
			case 25:
			{
				if (tokens[index + 1] == 4)
				{
					ushort entryCount = BitConverter.ToUInt16(tokens, index + 2);
					index += (entryCount * 2) + 6;
				}
				else
				{
					index += 4;
				}
				break;
			}
			case 28:
			case 29:
			{
				index += 2;
				break;
			}
			case 31:
			{
				index += 9;
				break;
			}
			case 32:
			case 64:
			case 96:
			{
				index += 8;
				break;
			}
			case 30:
			case 33:
			case 65:
			case 97:
			{
				index += 3;
				break;
			}
			case 34:
			case 66:
			case 98:
			{
				index += 4;
				break;
			}
			case 35:
			case 67:
			case 99:
			{
				index += 5;
				break;
			}
			case 36:
			case 68:
			case 100:
			{
				if (enabled)
				{
					row = BitConverter.ToUInt16(tokens, index + 1);
					column = tokens[index + 3];
					if ((row >= range.bhlw) && (row <= range.bhlx) && (column >= range.bhly))
					{
						column += count;
						tokens[index + 3] = (byte)column;
					}
				}
				index += 5;
				break;
			}
			case 42:
			case 44:
			case 74:
			case 76:
			case 106:
			case 108:
			{
				index += 5;
				break;
			}
			case 37:
			case 43:
			case 69:
			case 75:
			case 101:
			case 107:
			{
				if (enabled)
				{
					row = BitConverter.ToUInt16(tokens, index + 1);
					lastRow = BitConverter.ToUInt16(tokens, index + 3);
					// The test requires the area's rows to lie inside range's rows, not merely to
					// overlap them.
					if ((range.bhlw <= row) && (range.bhlx >= lastRow))
					{
						column = tokens[index + 5];
						if (column >= range.bhly)
						{
							column += count;
							if (column > 255)
							{
								column = 0xff;
							}
							tokens[index + 5] = (byte)column;
						}
						column = tokens[index + 7];
						if (column >= range.bhly)
						{
							column += count;
							if (column > 255)
							{
								column = 0xff;
							}
							tokens[index + 7] = (byte)column;
						}
					}
				}
				index += 9;
				break;
			}
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
			case 57:
			case 89:
			case 121:
			case 60:
			case 92:
			case 124:
			{
				index += 7;
				break;
			}
			case 41:
			case 73:
			case 105:
			{
				index += 3;
				break;
			}
			case 58:
			case 90:
			case 122:
			{
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				if (!sheet.workbook.bcwl().bzou(sheetIndex, sheet))
				{
					index += 7;
				}
				else
				{
					row = BitConverter.ToUInt16(tokens, index + 3);
					column = tokens[index + 5];
					if ((row >= range.bhlw) && (row <= range.bhlx) && (column >= range.bhly))
					{
						column += count;
						tokens[index + 5] = (byte)column;
					}
					index += 7;
				}
				break;
			}
			case 59:
			case 91:
			case 123:
			{
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				if (!sheet.workbook.bcwl().bzou(sheetIndex, sheet))
				{
					index += 11;
				}
				else
				{
					row = BitConverter.ToUInt16(tokens, index + 3);
					lastRow = BitConverter.ToUInt16(tokens, index + 5);
					if ((range.bhlw <= row) && (range.bhlx >= lastRow))
					{
						column = tokens[index + 7];
						if (column >= range.bhly)
						{
							column += count;
							if (column > 255)
							{
								column = 0xff;
							}
							tokens[index + 7] = (byte)column;
						}
						column = tokens[index + 9];
						if (column >= range.bhly)
						{
							column += count;
							if (column > 255)
							{
								column = 0xff;
							}
							tokens[index + 9] = (byte)column;
						}
					}
					index += 11;
				}
				break;
			}
			case 61:
			case 93:
			case 125:
			{
				index += 11;
				break;
			}
			case 45:
			case 77:
			case 109:
			{
				index += 9;
				break;
			}
			default:
			{
				return;
			}
			}
		}
	}
	/// <summary>
	/// Works out what happens to an area when range's rows, count of them, are removed. It returns
	/// the new corners with changed set, sets removed when range covers the area completely, and
	/// leaves both false when the area is unaffected; in that case the returned corners are
	/// meaningless. When range covers only part of the area's columns, the area is cut to the
	/// columns outside range rather than shifted.
	/// </summary>
	internal static CellRange6 IntersectRangeLeft(CellRange6 range, int count, int firstRow, int firstColumn, int lastRow, int lastColumn, out bool changed, out bool removed) {
		CellRange6 result;
		result = new CellRange6();
		changed = false;
		removed = false;
		if (range.bhly > lastColumn)
		{
			return result;
		}
		// Range starts inside the area's columns. The area keeps only the columns before range,
		// and only when range reaches the area's last column and covers all its rows.
		if (range.bhly > firstColumn)
		{
			if (((range.bhlz >= lastColumn) && (range.bhlw <= firstRow)) && (range.bhlx >= lastRow))
			{
				changed = true;
				result.bhlw = firstRow;
				result.bhlx = lastRow;
				result.bhly = firstColumn;
				result.bhlz = range.bhly - 1;
				return result;
			}
			return result;
		}
		if (range.bhlz < firstColumn)
		{
			return result;
		}
		// Range ends inside the area's columns. When range covers all the area's rows, the area
		// keeps the columns after range. Example: range columns 0..3 over rows 0..100, area
		// columns 2..8 on rows 5..6, gives columns 4..8 with the rows unchanged.
		if (range.bhlz < lastColumn)
		{
			if ((range.bhlw <= firstRow) && (range.bhlx >= lastRow))
			{
				changed = true;
				result.bhlw = firstRow;
				result.bhlx = lastRow;
				result.bhly = range.bhlz + 1;
				result.bhlz = lastColumn;
			}
			return result;
		}
		// From here range spans all the area's columns. Removed rows wholly above the area shift
		// it up by count. Example: range rows 2..3, count 2, area rows 6..9 gives 4..7.
		if (range.bhlx < firstRow)
		{
			changed = true;
			result.bhlw = firstRow - count;
			result.bhlx = lastRow - count;
			result.bhly = firstColumn;
			result.bhlz = lastColumn;
			return result;
		}
		// The removed rows end inside the area, so its end moves up by count. Its start becomes
		// range's first row if that is earlier than the area's start. Example: range rows 5..7,
		// count 3: area rows 2..20 gives 2..17, and area 6..20 gives 5..17.
		if (range.bhlx < lastRow)
		{
			changed = true;
			if (range.bhlw <= firstRow)
			{
				result.bhlw = range.bhlw;
			}
			else
			{
				result.bhlw = firstRow;
			}
			result.bhlx = lastRow - count;
			result.bhly = firstColumn;
			result.bhlz = lastColumn;
			return result;
		}
		// Range covers every row of the area, so the area is reported removed.
		if (range.bhlw <= firstRow)
		{
			removed = true;
			return result;
		}
		// The removed rows start inside the area and run past its end, so the area now ends just
		// before them. Example: range rows 15..30 with area 10..20 gives 10..14. A range starting
		// after the area leaves it unchanged.
		if (range.bhlw <= lastRow)
		{
			changed = true;
			result.bhlw = firstRow;
			result.bhlx = range.bhlw - 1;
			result.bhly = firstColumn;
			result.bhlz = lastColumn;
		}
		return result;
	}
	/// <summary>
	/// Makes the same decision as IntersectRangeLeft with rows and columns swapped, for removed
	/// columns. Areas are shifted left by count, shortened, cut to the rows outside range, or
	/// reported removed. Example: range rows 0..100, columns 2..4, count 3, and area rows 5..6,
	/// columns 1..8 give columns 1..5.
	/// </summary>
	internal static CellRange6 IntersectRangeRight(CellRange6 range, int count, int firstRow, int firstColumn, int lastRow, int lastColumn, out bool changed, out bool removed) {
		CellRange6 result;
		result = new CellRange6();
		changed = false;
		removed = false;
		if (range.bhlw > lastRow)
		{
			return result;
		}
		if (range.bhlw > firstRow)
		{
			if (((range.bhlx >= lastRow) && (range.bhly <= firstColumn)) && (range.bhlz >= lastColumn))
			{
				changed = true;
				result.bhlw = firstRow;
				result.bhlx = range.bhlw - 1;
				result.bhly = firstColumn;
				result.bhlz = lastColumn;
				return result;
			}
			return result;
		}
		if (range.bhlx < firstRow)
		{
			return result;
		}
		if (range.bhlx < lastRow)
		{
			if ((range.bhly <= firstColumn) && (range.bhlz >= lastColumn))
			{
				changed = true;
				result.bhlw = range.bhlx + 1;
				result.bhlx = lastRow;
				result.bhly = firstColumn;
				result.bhlz = lastColumn;
			}
			return result;
		}
		if (range.bhlz < firstColumn)
		{
			changed = true;
			result.bhlw = firstRow;
			result.bhlx = lastRow;
			result.bhly = firstColumn - count;
			result.bhlz = lastColumn - count;
			return result;
		}
		if (range.bhlz < lastColumn)
		{
			changed = true;
			result.bhlw = firstRow;
			result.bhlx = lastRow;
			if (range.bhly <= firstColumn)
			{
				result.bhly = range.bhly;
			}
			else
			{
				result.bhly = firstColumn;
			}
			result.bhlz = lastColumn - count;
			return result;
		}
		if (range.bhly <= firstColumn)
		{
			removed = true;
			return result;
		}
		if (range.bhly <= lastColumn)
		{
			changed = true;
			result.bhlw = firstRow;
			result.bhlx = lastRow;
			result.bhly = firstColumn;
			result.bhlz = range.bhly - 1;
		}
		return result;
	}
	/// <summary>
	/// Handles removed columns. References in range's rows to the right of its last column move
	/// left by count, and cell references inside its columns are marked removed. Areas go through
	/// IntersectRangeRight unless they span columns 0 to 255. Fields are edited only when enabled
	/// is set.
	/// </summary>
	internal static void ShrinkRangeOperands(CellRange6 range, int count, Worksheet3 sheet, bool enabled, byte[] tokens, int start, int end) {
		int index = start;
		int limit = end;
		if (index == -1)
		{
			index = 2;
			limit = BitConverter.ToUInt16(tokens, 0) + index;
		}
		int row;
		int column;
		int lastRow;
		int lastColumn;
		int sheetIndex = 0;
		CellRange6 result;
		while (index < limit)
		{
			switch (tokens[index])
			{
			case 1:
			case 2:
			{
				if (enabled)
				{
					row = BitConverter.ToUInt16(tokens, index + 1);
					column = tokens[index + 3];
					if (row >= range.bhlw)
					{
						if ((row <= range.bhlx) && (column >= range.bhly))
						{
							// Code 1 columns at or after range's first column, in its rows, move
							// left by count with no marking.
							column -= count;
							tokens[index + 3] = (byte)column;
						}
					}
				}
				index += 5;
				break;
			}
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			{
				index++;
				break;
			}
			case 23:
			{
				byte textLength = tokens[index + 1];
				if (tokens[index + 2] == 0)
				{
					index += (ushort)(textLength + 3);
				}
				else
				{
					index += (ushort)((textLength * 2) + 3);
				}
				break;
			}
			case 25:
			{
				if (tokens[index + 1] == 4)
				{
					ushort entryCount = BitConverter.ToUInt16(tokens, index + 2);
					index += (entryCount * 2) + 6;
				}
				else
				{
					index += 4;
				}
				break;
			}
			case 28:
			case 29:
			{
				index += 2;
				break;
			}
			case 31:
			{
				index += 9;
				break;
			}
			case 32:
			case 64:
			case 96:
			{
				index += 8;
				break;
			}
			case 30:
			case 33:
			case 65:
			case 97:
			{
				index += 3;
				break;
			}
			case 34:
			case 66:
			case 98:
			{
				index += 4;
				break;
			}
			case 35:
			case 67:
			case 99:
			{
				index += 5;
				break;
			}
			case 36:
			case 68:
			case 100:
			{
				if (enabled)
				{
					row = BitConverter.ToUInt16(tokens, index + 1);
					column = tokens[index + 3];
					if ((row >= range.bhlw) && (row <= range.bhlx))
					{
						// Example: range rows 0..9, columns 2..4, count 3. Column 6 becomes 3,
						// column 3 is marked (36 becomes 42) and column 1 stays.
						if (column > range.bhlz)
						{
							column -= count;
							tokens[index + 3] = (byte)column;
						}
						else if (column >= range.bhly)
						{
							tokens[index] = (byte)(tokens[index] + 6);
						}
					}
				}
				index += 5;
				break;
			}
			case 42:
			case 44:
			case 74:
			case 76:
			case 106:
			case 108:
			{
				index += 5;
				break;
			}
			case 37:
			case 43:
			case 69:
			case 75:
			case 101:
			case 107:
			{
				if (enabled)
				{
					row = BitConverter.ToUInt16(tokens, index + 1);
					column = tokens[index + 5];
					lastRow = BitConverter.ToUInt16(tokens, index + 3);
					lastColumn = tokens[index + 7];
					// Areas covering columns 0 to 255 are left alone.
					if ((column != 0) || (lastColumn != 255))
					{
						bool changed;
						bool removed;
						result = InstructionCodec.IntersectRangeRight(range, count, row, column, lastRow, lastColumn, out changed, out removed);
						if (removed)
						{
							tokens[index] = (byte)(tokens[index] + 6);
						}
						else if (changed)
						{
							if (row != result.bhlw)
							{
								Array.Copy(BitConverter.GetBytes((ushort)result.bhlw), 0, tokens, index + 1, 2);
							}
							if (lastRow != result.bhlx)
							{
								Array.Copy(BitConverter.GetBytes((ushort)result.bhlx), 0, tokens, index + 3, 2);
							}
							tokens[index + 5] = (byte)result.bhly;
							tokens[index + 7] = (byte)result.bhlz;
						}
					}
				}
				index += 9;
				break;
			}
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
			case 57:
			case 89:
			case 121:
			case 60:
			case 92:
			case 124:
			{
				index += 7;
				break;
			}
			case 41:
			case 73:
			case 105:
			{
				index += 3;
				break;
			}
			case 58:
			case 90:
			case 122:
			{
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				if (!sheet.workbook.bcwl().bzou(sheetIndex, sheet))
				{
					index += 7;
				}
				else
				{
					row = BitConverter.ToUInt16(tokens, index + 3);
					column = tokens[index + 5];
					if ((row >= range.bhlw) && (row <= range.bhlx) && (column >= range.bhly))
					{
						if (column > range.bhlz)
						{
							column -= count;
							tokens[index + 5] = (byte)column;
						}
						else if (column >= range.bhly)
						{
							tokens[index] = (byte)(tokens[index] + 2);
						}
					}
					index += 7;
				}
				break;
			}
			case 59:
			case 91:
			case 123:
			{
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				if (!sheet.workbook.bcwl().bzou(sheetIndex, sheet))
				{
					index += 11;
				}
				else
				{
					row = BitConverter.ToUInt16(tokens, index + 3);
					column = tokens[index + 7];
					lastRow = BitConverter.ToUInt16(tokens, index + 5);
					lastColumn = tokens[index + 9];
					if ((column != 0) || (lastColumn != 255))
					{
						bool changed;
						bool removed;
						result = InstructionCodec.IntersectRangeRight(range, count, row, column, lastRow, lastColumn, out changed, out removed);
						if (removed)
						{
							tokens[index] = (byte)(tokens[index] + 2);
						}
						else if (changed)
						{
							if (row != result.bhlw)
							{
								Array.Copy(BitConverter.GetBytes((ushort)result.bhlw), 0, tokens, index + 3, 2);
							}
							if (lastRow != result.bhlx)
							{
								Array.Copy(BitConverter.GetBytes((ushort)result.bhlx), 0, tokens, index + 5, 2);
							}
							tokens[index + 7] = (byte)result.bhly;
							tokens[index + 9] = (byte)result.bhlz;
						}
					}
					index += 11;
				}
				break;
			}
			case 61:
			case 93:
			case 125:
			{
				index += 11;
				break;
			}
			case 45:
			case 77:
			case 109:
			{
				index += 9;
				break;
			}
			default:
			{
				return;
			}
			}
		}
	}
	/// <summary>
	/// Rewrites references inside source so they point to the same relative cell in the block whose
	/// top-left corner is (targetRow, targetColumn). References that lay inside that target block
	/// and not in source are marked removed. Areas move only when they lie wholly inside source,
	/// and are marked only when they lie wholly inside the target. Fields are edited only when
	/// enabled is set.
	/// </summary>
	internal static void RebaseRangeRecords(CellRange6 source, int targetRow, int targetColumn, Worksheet3 sheet, bool enabled, byte[] tokens, int start, int end) {
		int index = start;
		int limit = end;
		if (index == -1)
		{
			index = 2;
			limit = BitConverter.ToUInt16(tokens, 0) + index;
		}
		int row;
		byte column;
		int lastRow;
		int lastColumn;
		int sheetIndex = 0;
		// The target block has the same size as source. Example: source rows 2..4, column 1,
		// target (10, 5) gives last target row 12 and column 5. A cell at (3, 1) becomes (11, 5),
		// while a cell already at (11, 5) is marked.
		int lastTargetRow = targetRow + source.bhlx - source.bhlw;
		int lastTargetColumn = targetColumn + source.bhlz - source.bhly;
		while (index < limit)
		{
			switch (tokens[index])
			{
			case 1:
			case 2:
			{
				if (enabled)
				{
					row = BitConverter.ToUInt16(tokens, index + 1);
					// For code 1, membership is tested through source.bhma for the row and bhmd
					// for the column, and the new row is written with ValueConverter.WriteInt16.
					if (source.bhma(row))
					{
						column = tokens[index + 3];
						if (source.bhmd(column))
						{
							ValueConverter.WriteInt16(tokens, index + 1, (short)(targetRow + row - source.bhlw));
							tokens[index + 3] = (byte)(targetColumn + column - source.bhly);
						}
					}
				}
				index += 5;
				break;
			}
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			{
				index++;
				break;
			}
			case 23:
			{
				byte textLength = tokens[index + 1];
				if (tokens[index + 2] == 0)
				{
					index += (ushort)(textLength + 3);
				}
				else
				{
					index += (ushort)((textLength * 2) + 3);
				}
				break;
			}
			case 25:
			{
				if (tokens[index + 1] == 4)
				{
					ushort entryCount = BitConverter.ToUInt16(tokens, index + 2);
					index += (entryCount * 2) + 6;
				}
				else
				{
					index += 4;
				}
				break;
			}
			case 28:
			case 29:
			{
				index += 2;
				break;
			}
			case 31:
			{
				index += 9;
				break;
			}
			case 32:
			case 64:
			case 96:
			{
				index += 8;
				break;
			}
			case 30:
			case 33:
			case 65:
			case 97:
			{
				index += 3;
				break;
			}
			case 34:
			case 66:
			case 98:
			{
				index += 4;
				break;
			}
			case 35:
			case 67:
			case 99:
			{
				index += 5;
				break;
			}
			case 36:
			case 68:
			case 100:
			{
				if (enabled)
				{
					row = BitConverter.ToUInt16(tokens, index + 1);
					column = tokens[index + 3];
					if ((row >= source.bhlw) && (row <= source.bhlx) && (column >= source.bhly) && (column <= source.bhlz))
					{
						row = targetRow + row - source.bhlw;
						column = (byte)(targetColumn + column - source.bhly);
						Array.Copy(BitConverter.GetBytes((ushort)row), 0, tokens, index + 1, 2);
						tokens[index + 3] = column;
					}
					else if ((row >= targetRow) && (row <= lastTargetRow) && (column >= targetColumn) && (column <= lastTargetColumn))
					{
						tokens[index] = (byte)(tokens[index] + 6);
					}
				}
				index += 5;
				break;
			}
			case 42:
			case 44:
			case 74:
			case 76:
			case 106:
			case 108:
			{
				index += 5;
				break;
			}
			case 43:
			case 75:
			case 107:
			{
				index += 9;
				break;
			}
			case 37:
			case 69:
			case 101:
			{
				if (enabled)
				{
					row = BitConverter.ToUInt16(tokens, index + 1);
					column = tokens[index + 5];
					lastRow = BitConverter.ToUInt16(tokens, index + 3);
					lastColumn = tokens[index + 7];
					// Both ends are rebased by the same offsets, so the area keeps its size.
					if ((row >= source.bhlw) && (lastRow <= source.bhlx) && (column >= source.bhly) && (lastColumn <= source.bhlz))
					{
						row = targetRow + row - source.bhlw;
						column = (byte)(targetColumn + column - source.bhly);
						Array.Copy(BitConverter.GetBytes((ushort)row), 0, tokens, index + 1, 2);
						tokens[index + 5] = column;
						lastRow = targetRow + lastRow - source.bhlw;
						lastColumn = (byte)(targetColumn + lastColumn - source.bhly);
						Array.Copy(BitConverter.GetBytes((ushort)lastRow), 0, tokens, index + 3, 2);
						tokens[index + 7] = (byte)lastColumn;
					}
					else if ((row >= targetRow) && (lastRow <= lastTargetRow) && (column >= targetColumn) && (lastColumn <= lastTargetColumn))
					{
						tokens[index] = (byte)(tokens[index] + 6);
					}
				}
				index += 9;
				break;
			}
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
			case 57:
			case 89:
			case 121:
			case 60:
			case 92:
			case 124:
			{
				index += 7;
				break;
			}
			case 41:
			case 73:
			case 105:
			{
				index += 3;
				break;
			}
			case 58:
			case 90:
			case 122:
			{
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				if (!sheet.workbook.bcwl().bzou(sheetIndex, sheet))
				{
					index += 7;
				}
				else
				{
					row = BitConverter.ToUInt16(tokens, index + 3);
					column = tokens[index + 5];
					if ((row >= source.bhlw) && (row <= source.bhlx) && (column >= source.bhly) && (column <= source.bhlz))
					{
						row = targetRow + row - source.bhlw;
						column = (byte)(targetColumn + column - source.bhly);
						Array.Copy(BitConverter.GetBytes((ushort)row), 0, tokens, index + 3, 2);
						tokens[index + 5] = column;
					}
					else if ((row >= targetRow) && (row <= lastTargetRow) && (column >= targetColumn) && (column <= lastTargetColumn))
					{
						tokens[index] = (byte)(tokens[index] + 2);
					}
					index += 7;
				}
				break;
			}
			case 59:
			case 91:
			case 123:
			{
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				if (!sheet.workbook.bcwl().bzou(sheetIndex, sheet))
				{
					index += 11;
				}
				else
				{
					row = BitConverter.ToUInt16(tokens, index + 3);
					column = tokens[index + 7];
					lastRow = BitConverter.ToUInt16(tokens, index + 5);
					lastColumn = tokens[index + 9];
					if ((row >= source.bhlw) && (lastRow <= source.bhlx) && (column >= source.bhly) && (lastColumn <= source.bhlz))
					{
						row = targetRow + row - source.bhlw;
						column = (byte)(targetColumn + column - source.bhly);
						Array.Copy(BitConverter.GetBytes((ushort)row), 0, tokens, index + 3, 2);
						tokens[index + 7] = column;
						lastRow = targetRow + lastRow - source.bhlw;
						lastColumn = (byte)(targetColumn + lastColumn - source.bhly);
						Array.Copy(BitConverter.GetBytes((ushort)lastRow), 0, tokens, index + 5, 2);
						tokens[index + 9] = (byte)lastColumn;
					}
					else if ((row >= targetRow) && (lastRow <= lastTargetRow) && (column >= targetColumn) && (lastColumn <= lastTargetColumn))
					{
						tokens[index] = (byte)(tokens[index] + 2);
					}
					index += 11;
				}
				break;
			}
			case 61:
			case 93:
			case 125:
			{
				index += 11;
				break;
			}
			case 45:
			case 77:
			case 109:
			{
				index += 9;
				break;
			}
			default:
			{
				return;
			}
			}
		}
	}
	/// <summary>
	/// Looks only at the relative cell records (codes 44, 76, 108) whose flag 0x80 is set, whose
	/// column byte is 0 and whose row field is non-zero. It compares that row field with range's
	/// row span. The return value and overlaps can differ: the forward case sets both, while the
	/// case where row + rowOffset reaches 65535 sets only overlaps.
	/// </summary>
	internal static bool RangeOverlapsAny(byte[] tokens, int start, int end, int rowOffset, int columnOffset, CellRange6 range, out bool overlaps) {
		int index = start;
		int limit = end;
		if (index == -1)
		{
			index = 2;
			limit = BitConverter.ToUInt16(tokens, 0) + index;
		}
		bool flag = false;
		overlaps = false;
		int row;
		while (index < limit)
		{
			switch (tokens[index])
			{
			case 1:
			case 2:
			{
				index += 5;
				break;
			}
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			{
				index++;
				break;
			}
			case 23:
			{
				byte textLength = tokens[index + 1];
				if (tokens[index + 2] == 0)
				{
					index += (ushort)(textLength + 3);
				}
				else
				{
					index += (ushort)((textLength * 2) + 3);
				}
				break;
			}
			case 25:
			{
				if (tokens[index + 1] == 4)
				{
					ushort size = BitConverter.ToUInt16(tokens, index + 4);
					index += size + 4;
				}
				else
				{
					index += 4;
				}
				break;
			}
			case 28:
			case 29:
			{
				index += 2;
				break;
			}
			case 31:
			{
				index += 9;
				break;
			}
			case 32:
			case 64:
			case 96:
			{
				index += 8;
				break;
			}
			case 30:
			case 33:
			case 65:
			case 97:
			{
				index += 3;
				break;
			}
			case 34:
			case 66:
			case 98:
			{
				index += 4;
				break;
			}
			case 35:
			case 67:
			case 99:
			case 36:
			case 68:
			case 100:
			case 42:
			case 74:
			case 106:
			{
				index += 5;
				break;
			}
			case 37:
			case 43:
			case 69:
			case 75:
			case 101:
			case 107:
			case 45:
			case 77:
			case 109:
			{
				index += 9;
				break;
			}
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
			case 57:
			case 89:
			case 121:
			case 58:
			case 90:
			case 122:
			case 60:
			case 92:
			case 124:
			{
				index += 7;
				break;
			}
			case 41:
			case 73:
			case 105:
			{
				index += 3;
				break;
			}
			case 59:
			case 91:
			case 123:
			case 61:
			case 93:
			case 125:
			{
				index += 11;
				break;
			}
			case 44:
			case 76:
			case 108:
			{
				if ((tokens[index + 4] & 0x80) != 0)
				{
					row = BitConverter.ToUInt16(tokens, index + 1);
					if ((tokens[index + 3] == 0) && (row != 0))
					{
						// Example: range rows 10..20, row 5, rowOffset 0: 10 + 5 < 20, so both
						// become true. With row 65530 and rowOffset 10, 20 + 65530 - 65535 = 15 >
						// 10, so only overlaps is set.
						if (row + rowOffset < 65535)
						{
							if (range.bhlw + row < range.bhlx)
							{
								overlaps = true;
								flag = true;
							}
						}
						else if (range.bhlx + row - 65535 > range.bhlw)
						{
							overlaps = true;
						}
					}
				}
				index += 5;
				break;
			}
			default:
			{
				return flag;
			}
			}
		}
		return flag;
	}
	/// <summary>
	/// Returns true as soon as a record with code 44, 45, 76, 77, 108 or 109 appears; these are the
	/// codes other walkers decode against a base. An unlisted code or the end of the records gives
	/// false.
	/// </summary>
	internal static bool ContainsJumpRecord(byte[] tokens, int start, int end) {
		int index = start;
		int limit = end;
		if (index == -1)
		{
			index = 2;
			limit = BitConverter.ToUInt16(tokens, 0) + index;
		}
		while (index < limit)
		{
			switch (tokens[index])
			{
			case 1:
			case 2:
			{
				index += 5;
				break;
			}
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			{
				index++;
				break;
			}
			case 23:
			{
				byte textLength = tokens[index + 1];
				if (tokens[index + 2] == 0)
				{
					index += (ushort)(textLength + 3);
				}
				else
				{
					index += (ushort)((textLength * 2) + 3);
				}
				break;
			}
			case 25:
			{
				if (tokens[index + 1] == 4)
				{
					ushort size = BitConverter.ToUInt16(tokens, index + 4);
					index += size + 4;
				}
				else
				{
					index += 4;
				}
				break;
			}
			case 28:
			case 29:
			{
				index += 2;
				break;
			}
			case 31:
			{
				index += 9;
				break;
			}
			case 32:
			case 64:
			case 96:
			{
				index += 8;
				break;
			}
			case 30:
			case 33:
			case 65:
			case 97:
			{
				index += 3;
				break;
			}
			case 34:
			case 66:
			case 98:
			{
				index += 4;
				break;
			}
			case 35:
			case 67:
			case 99:
			case 36:
			case 68:
			case 100:
			case 42:
			case 74:
			case 106:
			{
				index += 5;
				break;
			}
			case 37:
			case 43:
			case 69:
			case 75:
			case 101:
			case 107:
			{
				index += 9;
				break;
			}
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
			case 57:
			case 89:
			case 121:
			case 58:
			case 90:
			case 122:
			case 60:
			case 92:
			case 124:
			{
				index += 7;
				break;
			}
			case 41:
			case 73:
			case 105:
			{
				index += 3;
				break;
			}
			case 59:
			case 91:
			case 123:
			case 61:
			case 93:
			case 125:
			{
				index += 11;
				break;
			}
			case 44:
			case 45:
			case 76:
			case 77:
			case 108:
			case 109:
			{
				return true;
			}
			default:
			{
				return false;
			}
			}
		}
		return false;
	}
	/// <summary>
	/// Stretches references that sit on a given row (byRow) or column into areas that reach delta
	/// further. Single-cell records of the 36 and 58 families that match grow by 4 bytes and take
	/// the next code up, with the far end moved. Area records whose last row or last column matches
	/// just get that end moved, subject to enabled and wholeRange. The result is taken from a
	/// ByteBuffer5 built over tokens.
	/// </summary>
	internal static byte[] InsertPaddingRecords(Worksheet3 sheet, bool enabled, int row, int column, bool byRow, int delta, bool wholeRange, int lastColumn, int start, int end, byte[] tokens) {
		int index = start;
		int limit = end;
		bool hasHeader = false;
		int size = 0;
		if (index == -1)
		{
			hasHeader = true;
			size = BitConverter.ToUInt16(tokens, 0);
			index = 2;
			// limit follows the headed length and grows by 4 with each converted record. size
			// mirrors it so the header can be rewritten, and only its two low bytes are stored.
			limit = index + BitConverter.ToUInt16(tokens, 0);
		}
		ByteBuffer5 buffer = new ByteBuffer5(tokens);
		int refRow;
		int refColumn;
		int value;
		int last;
		int sheetIndex;
		while (index < limit)
		{
			switch (tokens[index])
			{
			case 1:
			{
				index += 5;
				break;
			}
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 17:
			case 18:
			case 19:
			case 20:
			case 21:
			case 22:
			{
				index++;
				break;
			}
			case 23:
			{
				byte textLength = tokens[index + 1];
				if (tokens[index + 2] == 0)
				{
					index += (ushort)(textLength + 3);
				}
				else
				{
					index += (ushort)((textLength * 2) + 3);
				}
				break;
			}
			case 25:
			{
				if (tokens[index + 1] == 4)
				{
					ushort entryCount = BitConverter.ToUInt16(tokens, index + 2);
					index += (entryCount * 2) + 6;
				}
				else
				{
					index += 4;
				}
				break;
			}
			case 28:
			case 29:
			{
				index += 2;
				break;
			}
			case 31:
			{
				index += 9;
				break;
			}
			case 32:
			case 64:
			case 96:
			{
				index += 8;
				break;
			}
			case 30:
			case 33:
			case 65:
			case 97:
			{
				index += 3;
				break;
			}
			case 34:
			case 66:
			case 98:
			{
				index += 4;
				break;
			}
			case 35:
			case 67:
			case 99:
			{
				index += 5;
				break;
			}
			case 36:
			case 68:
			case 100:
			{
				refRow = BitConverter.ToUInt16(tokens, index + 1);
				refColumn = tokens[index + 3];
				if ((byRow && (refRow == row)) || (!byRow && (refColumn == column)))
				{
					// After buffer.pwb(index + 5, 4), tokens is read back from buffer.pvz, and the
					// steps below treat this record as 9 bytes, with the 4 new bytes after the
					// original 5.
					buffer.pwb(index + 5, 4);
					limit += 4;
					tokens = buffer.pvz;
					if (hasHeader)
					{
						size += 4;
						Array.Copy(BitConverter.GetBytes(size), 0, tokens, 0, 2);
					}
					// The order matters: the column and flag bytes are copied to +5 and +7 before
					// the row at +1 is copied over +3. The result has first row +1, last row +3,
					// first column +5 and last column +7, each column followed by its flag byte,
					// which is the 37 layout. Example: a cell at row 4, column 2, byRow with row 4
					// and delta 3, becomes rows 4..7 in column 2.
					Array.Copy(tokens, index + 3, tokens, index + 5, 2);
					Array.Copy(tokens, index + 3, tokens, index + 7, 2);
					Array.Copy(tokens, index + 1, tokens, index + 3, 2);
					tokens[index]++;
					if (byRow)
					{
						refRow += delta;
						Array.Copy(BitConverter.GetBytes((ushort)refRow), 0, tokens, index + 3, 2);
					}
					else
					{
						refColumn += delta;
						tokens[index + 7] = (byte)refColumn;
					}
					index += 9;
				}
				else
				{
					index += 5;
				}
				break;
			}
			case 42:
			case 74:
			case 106:
			{
				index += 5;
				break;
			}
			case 37:
			case 69:
			case 101:
			{
				if (enabled)
				{
					if (byRow)
					{
						value = BitConverter.ToUInt16(tokens, index + 3);
						if (value == row)
						{
							// wholeRange moves the last row whatever the area's columns. Otherwise
							// only areas whose columns lie within column..lastColumn are moved.
							if (wholeRange)
							{
								value += delta;
								Array.Copy(BitConverter.GetBytes((ushort)value), 0, tokens, index + 3, 2);
							}
							else
							{
								int first = tokens[index + 5];
								last = tokens[index + 7];
								if ((column <= first) && (lastColumn >= last))
								{
									value += delta;
									Array.Copy(BitConverter.GetBytes((ushort)value), 0, tokens, index + 3, 2);
								}
							}
						}
					}
					else
					{
						// In column mode only an area whose last column equals column is
						// stretched; its first column and rows stay put.
						last = tokens[index + 7];
						if (last == column)
						{
							last += delta;
							tokens[index + 7] = (byte)last;
						}
					}
				}
				index += 9;
				break;
			}
			case 43:
			case 75:
			case 107:
			{
				index += 9;
				break;
			}
			case 38:
			case 39:
			case 40:
			case 70:
			case 71:
			case 72:
			case 102:
			case 103:
			case 104:
			case 57:
			case 89:
			case 121:
			case 60:
			case 92:
			case 124:
			{
				index += 7;
				break;
			}
			case 41:
			case 73:
			case 105:
			{
				index += 3;
				break;
			}
			case 58:
			case 90:
			case 122:
			{
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				if (!sheet.workbook.bcwl().bzou(sheetIndex, sheet))
				{
					index += 7;
				}
				else
				{
					refRow = BitConverter.ToUInt16(tokens, index + 3);
					refColumn = tokens[index + 5];
					if ((byRow && (refRow == row)) || (!byRow && (refColumn == column)))
					{
						buffer.pwb(index + 7, 4);
						limit += 4;
						tokens = buffer.pvz;
						if (hasHeader)
						{
							size += 4;
							Array.Copy(BitConverter.GetBytes(size), 0, tokens, 0, 2);
						}
						// This is the same conversion shifted by the two-byte sheet index: 58
						// becomes 59, an 11-byte record, and the walk advances past all 11 bytes.
						Array.Copy(tokens, index + 5, tokens, index + 7, 2);
						Array.Copy(tokens, index + 5, tokens, index + 9, 2);
						Array.Copy(tokens, index + 3, tokens, index + 5, 2);
						tokens[index]++;
						if (byRow)
						{
							refRow += delta;
							Array.Copy(BitConverter.GetBytes((ushort)refRow), 0, tokens, index + 5, 2);
						}
						else
						{
							refColumn += delta;
							tokens[index + 9] = (byte)refColumn;
						}
						index += 11;
					}
					else
					{
						index += 7;
					}
				}
				break;
			}
			case 59:
			case 91:
			case 123:
			{
				sheetIndex = BitConverter.ToUInt16(tokens, index + 1);
				if (!sheet.workbook.bcwl().bzou(sheetIndex, sheet))
				{
					index += 11;
				}
				else
				{
					if (byRow)
					{
						value = BitConverter.ToUInt16(tokens, index + 5);
						if (value == row)
						{
							if (wholeRange)
							{
								value += delta;
								Array.Copy(BitConverter.GetBytes((ushort)value), 0, tokens, index + 5, 2);
							}
							else
							{
								int first = tokens[index + 7];
								last = tokens[index + 9];
								if ((column <= first) && (lastColumn >= last))
								{
									value += delta;
									Array.Copy(BitConverter.GetBytes((ushort)value), 0, tokens, index + 5, 2);
								}
							}
						}
					}
					else
					{
						last = tokens[index + 9];
						if (last == column)
						{
							last += delta;
							tokens[index + 9] = (byte)last;
						}
					}
					index += 11;
				}
				break;
			}
			case 61:
			case 93:
			case 125:
			{
				index += 11;
				break;
			}
			case 44:
			case 76:
			case 108:
			{
				index += 5;
				break;
			}
			case 45:
			case 77:
			case 109:
			{
				index += 9;
				break;
			}
			default:
			{
				// The bytes returned on an early stop come from buffer.pwb(), the same as at the
				// normal end.
				return buffer.pwb();
			}
			}
		}
		return buffer.pwb();
	}
	/// <summary>
	/// Shifts value by delta when it is at or above start. Returns true only when the shifted value
	/// lands below start, and value then keeps that shifted number for the caller to ignore. Values
	/// above max are capped. Example: start 5, delta -3: 6 gives 3 and true, 10 gives 7 and false,
	/// and 4 is untouched and false.
	/// </summary>
	internal static bool ClampAdvance(int start, int delta, ref int value, int max) {
		if (value < start)
		{
			return false;
		}
		value = value + delta;
		if (value < start)
		{
			return true;
		}
		if (value > max)
		{
			value = max;
		}
		return false;
	}
	/// <summary>
	/// Shifts each end that is at or above start. A first end pushed below start is raised to
	/// start, and a last end pushed below start is set to start - 1, so a range lying wholly in the
	/// removed part comes out inverted and the method returns true. Example: start 5, delta -10,
	/// ends 6..8 become 5 and 4, so true; ends 3..8 with delta -2 become 3 and 6, so false.
	/// </summary>
	internal static bool ClampRangePair(int start, int delta, ref int first, ref int last, int max) {
		if (first >= start)
		{
			first = first + delta;
			if (first < start)
			{
				first = start;
			}
			else if (first > max)
			{
				first = max;
			}
		}
		if (last >= start)
		{
			last = last + delta;
			if (last < start)
			{
				last = start - 1;
			}
			else if (last > max)
			{
				last = max;
			}
		}
		return last < first;
	}
	/// <summary>
	/// Works like ClampRangePair, except that each end moves only when its flag byte passes
	/// PayloadRouter.HasHighFlag. An end whose flag fails keeps its value but still takes part in
	/// the final last &lt; first test.
	/// </summary>
	internal static bool ClampPairWithFlags(int start, int delta, ref int first, byte firstFlags, ref int last, byte lastFlags, int max) {
		if (PayloadRouter.HasHighFlag(firstFlags) && (first >= start))
		{
			first = first + delta;
			if (first < start)
			{
				first = start;
			}
			else if (first > max)
			{
				first = max;
			}
		}
		if (PayloadRouter.HasHighFlag(lastFlags) && (last >= start))
		{
			last = last + delta;
			if (last < start)
			{
				last = start - 1;
			}
			else if (last > max)
			{
				last = max;
			}
		}
		return last < first;
	}
}
