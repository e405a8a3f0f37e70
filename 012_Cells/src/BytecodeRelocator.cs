using System;
using System.Collections;
using System.Text;

/// <summary>
/// Every member is static and works only on the arrays and objects passed in, so no state carries
/// over between calls. The walkers repeat one tag-to-size table in their switches; when a tag or
/// its size changes, each switch needs the same change, because a walker that steps by a wrong size
/// reads every later token from the wrong offset and usually stops early at a byte it takes for an
/// unknown tag.
/// </summary>
internal sealed class BytecodeRelocator {
    /// <summary>
    /// Builds a standalone one-token stream for value: a 4-byte length at offset 0, the tag at
    /// offset 4, the payload after it, and four zero bytes at the end that the length does not
    /// count. Only the Int16, Int32, Double, DateTime and String type codes are handled; any other
    /// type returns null. value must not be null, since GetType is called on it before any check.
    /// </summary>
    internal static byte[] EncodeConstant(object value) {
        byte[] result = null;
        // The four numeric cases build the same 17-byte shape: length 9 (tag plus eight payload
        // bytes), tag 31, the double in bytes 5..12, and bytes 13..16 left zero. For example 5
        // gives length 9, tag 31 and the eight bytes of 5.0, which DecodeConstant(result, -1)
        // reads back as the double 5.0.
        switch (Type.GetTypeCode(value.GetType())) {
        // Integers are widened to double before they are stored, so a short or int that goes
        // through DecodeConstant comes back as a double, not as its original type.
        case TypeCode.Int16:
            result = new byte[17];
            // Only byte 0 of the length is set; the other three stay zero from allocation, so
            // BitConverter.ToInt32 at offset 0 reads 9 on a little-endian machine.
            result[0] = 9;
            result[4] = 31;
            Array.Copy(BitConverter.GetBytes((double)(short)value), 0, result, 5, 8);
            break;
        case TypeCode.Int32:
            result = new byte[17];
            result[0] = 9;
            result[4] = 31;
            Array.Copy(BitConverter.GetBytes((double)(int)value), 0, result, 5, 8);
            break;
        case TypeCode.Double:
            result = new byte[17];
            result[0] = 9;
            result[4] = 31;
            Array.Copy(BitConverter.GetBytes((double)value), 0, result, 5, 8);
            break;
        case TypeCode.DateTime:
            result = new byte[17];
            result[0] = 9;
            result[4] = 31;
            // A DateTime is stored in the same double layout as a number, using the double that
            // DateConverter3.bbyy returns for it, so once encoded it cannot be told apart from a
            // plain number.
            Array.Copy(BitConverter.GetBytes(DateConverter3.bbyy((DateTime)value, false)), 0, result, 5, 8);
            break;
        // A string becomes 4 length bytes, tag 23, a 2-byte character count, two bytes per
        // character and 4 trailing zero bytes. For "ab" the array is 7 + 4 + 4 = 15 bytes and the
        // length field holds 3 + 4 = 7, the size of the token alone.
        case TypeCode.String:
            string text = (string)value;
            result = new byte[7 + 2 * text.Length + 4];
            Array.Copy(BitConverter.GetBytes(3 + 2 * text.Length), 0, result, 0, 4);
            result[4] = 23;
            // The count is written as a ushort, the same width DecodeConstant and every walker
            // read at offset +1 of a tag-23 token to find its size.
            Array.Copy(BitConverter.GetBytes((ushort)text.Length), 0, result, 5, 2);
            // Encoding.Unicode is UTF-16 little-endian with two bytes per char, which matches the
            // 2 * text.Length bytes reserved and copied here.
            Array.Copy(Encoding.Unicode.GetBytes(text), 0, result, 7, text.Length * 2);
            break;
        }
        return result;
    }

    /// <summary>
    /// Reads back the single constant at offset and returns a string, an int or a double, or null
    /// when the tag is unknown or the size does not match. With offset -1 the length comes from the
    /// 4-byte header and the token is read at offset 4, which is the layout EncodeConstant writes.
    /// </summary>
    internal static object DecodeConstant(byte[] data, int offset) {
        int pos = offset;
        // Outside header mode the length used in the size checks below is the whole array's
        // length, so a match only succeeds when the array is exactly as long as the token, counted
        // from index 0.
        int length = data.Length;
        if (pos == -1) {
            length = BitConverter.ToInt32(data, 0);
            pos = 4;
        }
        // An empty stream, a header length of 0, has no constant and yields null before any tag
        // byte is read.
        if (length == 0) {
            return null;
        }
        switch (data[pos]) {
        // Tag 23: a 2-byte character count follows the tag and the text starts 3 bytes in. The
        // count must agree with the length, for example 2 characters need 2 * 2 + 3 = 7, otherwise
        // the method falls through to null.
        case 23:
            int charCount = BitConverter.ToUInt16(data, pos + 1);
            if (charCount * 2 + 3 == length) {
                return Encoding.Unicode.GetString(data, pos + 3, 2 * charCount);
            }
            break;
        // Tag 30: a 2-byte unsigned value after the tag, accepted only when the whole token is 3
        // bytes and returned as an int from 0 to 65535.
        case 30:
            if (length == 3) {
                return (int)BitConverter.ToUInt16(data, pos + 1);
            }
            break;
        // Tag 31: an 8-byte double after the tag, accepted only when the token is 9 bytes,
        // matching the numeric layout EncodeConstant writes.
        case 31:
            if (length == 9) {
                return BitConverter.ToDouble(data, pos + 1);
            }
            break;
        }
        // Unknown tags and tags whose length check fails both land here, so a null result does not
        // tell a caller which of the two happened.
        return null;
    }

    /// <summary>
    /// Counts the tag-24 tokens whose second byte is 25, the 14-byte tokens InjectPatchSites widens
    /// to 15 bytes, so the count is the number of extra bytes InjectPatchSites has to allocate. The
    /// walk stops at the first unlisted tag and returns what it has counted up to there, which
    /// keeps it in step with InjectPatchSites, which stops at the same tags.
    /// </summary>
    internal static int CountPatchSites(byte[] tokens, int start, int end) {
        int count = 0;
        int pos = start;
        int limit = end;
        // Header mode: the length at offset 0 counts only token bytes, so the walk ends at 4 plus
        // that length and ignores any data stored after the stream.
        if (pos == -1) {
            pos = 4;
            limit = pos + BitConverter.ToInt32(tokens, 0);
        }
        while (pos < limit) {
            switch (tokens[pos]) {
            // The size of a tag-24 token depends on its second byte: 25 means 14 bytes and is
            // counted, 29 means 6 bytes, and any other value advances past the tag byte alone.
            case 24:
                if (tokens[pos + 1] == 25) {
                    count++;
                    pos += 14;
                } else if (tokens[pos + 1] == 29) {
                    pos += 6;
                } else {
                    pos++;
                }
                break;
            // Tags 3 through 22 carry no payload and take one byte each.
            case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12:
            case 13: case 14: case 15: case 16: case 17: case 18: case 19: case 20: case 21: case 22:
                pos++;
                break;
            // Tag 23 holds a 2-byte character count after the tag and two bytes per character, so
            // a 4-character string spans 4 * 2 + 3 = 11 bytes.
            case 23:
                pos += (ushort)(BitConverter.ToUInt16(tokens, pos + 1) * 2 + 3);
                break;
            // Tag 25 with sub-kind 4 carries a 2-byte count at +2 and two bytes per counted item
            // after a 6-byte head, so a count of 3 spans 3 * 2 + 6 = 12 bytes; any other sub-kind
            // is 4 bytes.
            case 25:
                if (tokens[pos + 1] == 4) {
                    pos += BitConverter.ToUInt16(tokens, pos + 2) * 2 + 6;
                } else {
                    pos += 4;
                }
                break;
            // The remaining listed tags have fixed sizes: 28 and 29 take 2 bytes, the groups below
            // take 3, 4, 5, 7, 9, 13 and 15 bytes, and tags that differ by 32 (such as 36, 68 and
            // 100) always share a size and a field layout.
            case 28: case 29:
                pos += 2;
                break;
            case 30: case 33: case 41: case 65: case 73: case 97: case 105:
                pos += 3;
                break;
            case 34: case 66: case 98:
                pos += 4;
                break;
            case 35: case 67: case 99:
                pos += 5;
                break;
            case 1: case 36: case 38: case 39: case 40: case 42: case 44: case 57: case 68: case 70: case 71:
            case 72: case 74: case 76: case 89: case 100: case 102: case 103: case 104: case 106: case 108: case 121:
                pos += 7;
                break;
            case 31: case 58: case 60: case 90: case 92: case 122: case 124:
                pos += 9;
                break;
            case 37: case 43: case 45: case 69: case 75: case 77: case 101: case 107: case 109:
                pos += 13;
                break;
            case 32: case 59: case 61: case 64: case 91: case 93: case 96: case 123: case 125:
                pos += 15;
                break;
            // An unlisted tag ends the count, so patch sites after it are neither counted here nor
            // widened by InjectPatchSites.
            default:
                return count;
            }
        }
        return count;
    }

    /// <summary>
    /// Returns a copy of the stream in which each 14-byte 24/25 token is replaced by a 15-byte
    /// token of tag 59, 91 or 123 that spells out the table column's rows and column on the sheet,
    /// or by tag 61 when the table or the column cannot be found. Every other token is copied
    /// unchanged. The output length is known in advance from CountPatchSites, since each
    /// replacement adds exactly one byte.
    /// </summary>
    internal static byte[] InjectPatchSites(byte[] tokens, int start, int end, Worksheet3 sheet) {
        int limit = end;
        // The count is taken with the caller's start and end before header mode is resolved below;
        // CountPatchSites resolves start -1 in the same way, so both passes cover the same bytes.
        int patchCount = CountPatchSites(tokens, start, limit);
        if (patchCount == 0) {
            // With nothing to widen the input array itself is returned, not a copy, so a caller
            // that edits the result also edits its own tokens.
            return tokens;
        }
        int pos = start;
        // One extra byte per site: a stream of 40 bytes with two sites gives a 42-byte result.
        byte[] result = new byte[tokens.Length + patchCount];
        int outPos = 0;
        // Header mode: the new length is the old one plus the number of sites, and any bytes
        // stored after the stream are moved up by that many. For example a length of 20 in a
        // 30-byte array with one site gives length 21, and the 6 trailing bytes go to offsets
        // 25..30 of the 31-byte result.
        if (pos == -1) {
            pos = 4;
            int length = BitConverter.ToInt32(tokens, 0);
            limit = pos + length;
            outPos = 4;
            int newLength = length + patchCount;
            Array.Copy(BitConverter.GetBytes(newLength), 0, result, 0, 4);
            // When the header claims more bytes than the array holds, limit lies past the end and
            // nothing trails the stream, so the copy is skipped.
            if (limit <= tokens.Length) {
                Array.Copy(tokens, limit, result, newLength + outPos, tokens.Length - limit);
            }
        }
        // The sheet index comes from the workbook calls once per call, because every widened token
        // on this sheet carries the same 2-byte sheet field right after its tag.
        int sheetIndex = sheet.workbook.bcwl().bzou(sheet.workbook.bcwr(), sheet.orp());
        byte[] prefix = new byte[3];
        // Only bytes 1..2 of the prefix, the sheet index as a ushort, survive into the output; the
        // tag byte 91 copied with them is replaced for each token below.
        prefix[0] = 91;
        Array.Copy(BitConverter.GetBytes((ushort)sheetIndex), 0, prefix, 1, 2);
        while (pos < limit) {
            int size;
            switch (tokens[pos]) {
            // A 24/25 token holds a flag byte at +5, a 4-byte table id at +6 and a 2-byte column
            // offset within the table at +10; it is read as 14 bytes and written as 15.
            case 24:
                if (tokens[pos + 1] == 25) {
                    int tableId = BitConverter.ToInt32(tokens, pos + 6);
                    int columnOffset = BitConverter.ToUInt16(tokens, pos + 10);
                    Table table = sheet.oqe().swy(tableId);
                    // A missing table or a column offset at or past the table's column count
                    // becomes a lone tag 61; the other 14 bytes of the 15-byte slot keep the zeros
                    // the result array was allocated with.
                    if (table == null || columnOffset >= table.GetColumns().Count) {
                        result[outPos] = 61;
                    } else {
                        Array.Copy(prefix, 0, result, outPos, 3);
                        // Bit 8 of the flag byte picks tag 123, else bit 4 picks 91, else 59. All
                        // three use the 15-byte layout the other walkers read: sheet at +1, rows
                        // at +3 and +7, columns at +11 and +13.
                        if ((tokens[pos + 5] & 8) != 0) {
                            result[outPos] = 123;
                        } else if ((tokens[pos + 5] & 4) != 0) {
                            result[outPos] = 91;
                        } else {
                            result[outPos] = 59;
                        }
                        // The column offset is relative to the table's first column, so a table
                        // starting at column 3 with offset 2 gives column 5, written below as both
                        // the first and the last column.
                        int column = table.GetFirstColumn() + columnOffset;
                        int firstRow = table.GetFirstRow();
                        // The row span is narrowed at each end: one row off the top when
                        // GetCalcMode() is above zero and one off the bottom when HasTotalsRow()
                        // is true. A table on rows 10..20 with both gives rows 11..19.
                        if (table.GetCalcMode() > 0) {
                            firstRow++;
                        }
                        int lastRow = table.GetLastRow();
                        if (table.HasTotalsRow()) {
                            lastRow--;
                        }
                        BinaryFieldCodec.WriteRelative32(result, outPos + 3, firstRow, 0, true, false);
                        BinaryFieldCodec.WriteRelative32(result, outPos + 7, lastRow, 0, true, false);
                        BinaryFieldCodec.WriteRelativeShort(result, outPos + 11, column, 0, true, false);
                        BinaryFieldCodec.WriteRelativeShort(result, outPos + 13, column, 0, true, false);
                    }
                    outPos += 15;
                    pos += 14;
                } else if (tokens[pos + 1] == 29) {
                    // A 24/29 token is 6 bytes and is copied as it stands.
                    Array.Copy(tokens, pos, result, outPos, 6);
                    outPos += 6;
                    pos += 6;
                } else {
                    // A tag 24 with any other second byte is taken as a one-byte token and copied
                    // alone.
                    result[outPos++] = tokens[pos++];
                }
                continue;
            case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12:
            case 13: case 14: case 15: case 16: case 17: case 18: case 19: case 20: case 21: case 22:
                // One-byte tags are copied directly; continue skips the shared copy at the end of
                // the loop, which handles the sized tokens.
                result[outPos++] = tokens[pos++];
                continue;
            case 23:
                // The sized cases only set size; the Array.Copy after the switch moves the token
                // and advances both positions by the same amount.
                size = BitConverter.ToUInt16(tokens, pos + 1) * 2 + 3;
                break;
            case 25:
                // A 25 token with sub-kind 4 is copied whole, including its 2×count trailing
                // bytes.
                if (tokens[pos + 1] == 4) {
                    size = BitConverter.ToUInt16(tokens, pos + 2) * 2 + 6;
                    break;
                }
                size = 4;
                break;
            case 28: case 29:
                size = 2;
                break;
            case 30: case 33: case 41: case 65: case 73: case 97: case 105:
                size = 3;
                break;
            case 34: case 66: case 98:
                size = 4;
                break;
            case 35: case 67: case 99:
                size = 5;
                break;
            case 1: case 36: case 38: case 39: case 40: case 42: case 44: case 57: case 68: case 70: case 71:
            case 72: case 74: case 76: case 89: case 100: case 102: case 103: case 104: case 106: case 108: case 121:
                size = 7;
                break;
            case 31: case 58: case 60: case 90: case 92: case 122: case 124:
                size = 9;
                break;
            case 37: case 43: case 45: case 69: case 75: case 77: case 101: case 107: case 109:
                size = 13;
                break;
            case 32: case 59: case 61: case 64: case 91: case 93: case 96: case 123: case 125:
                size = 15;
                break;
            // Tag 26 or 27 is copied and the method returns at once; the tokens between it and
            // limit are not copied, and those result bytes stay zero apart from the trailing data
            // already moved in header mode.
            case 26: case 27:
                result[outPos++] = tokens[pos++];
                return result;
            // At an unlisted tag the copy stops; the remaining result bytes stay as allocated,
            // apart from the trailing data already moved in header mode.
            default:
                return result;
            }
            // Copying the sized token whole keeps the string, count and reference payloads byte
            // for byte, since only the 24/25 tokens change.
            Array.Copy(tokens, pos, result, outPos, size);
            outPos += size;
            pos += size;
        }
        return result;
    }

    /// <summary>
    /// Shifts the row and column fields of the tokens in place by rowDelta and columnDelta. Tag-1
    /// tokens are always shifted and clamped; tokens in the 36, 37, 58 and 59 groups change only
    /// the fields whose flag bit is set, checked with PayloadRouter. A single cell in the 36 group
    /// whose row or column drops below 0 is marked by adding 6 to its tag, while areas and 58-group
    /// tokens clamp to 0 instead. For 59-group areas minRow and minColumn act as floors when the
    /// delta is negative.
    /// </summary>
    internal static void ShiftNestedOffsets(int baseRow, int rowDelta, int minRow, int baseColumn, int columnDelta, int minColumn, byte[] tokens, int start, int end, CopyContext context) {
        int pos = start;
        int limit = end;
        if (pos == -1) {
            pos = 4;
            limit = pos + BitConverter.ToInt32(tokens, 0);
        }
        // flags is set again in each case before it is read, so no value carries from one token to
        // the next.
        byte flags = 0;
        while (pos < limit) {
            int row, column;
            switch (tokens[pos]) {
            // Tag 1 keeps a 4-byte row at +1 and a column at +5 and is shifted with no flag check,
            // clamped to 0..1048575 and 0..16383. Row 3 with rowDelta -5 becomes 0 rather than
            // being marked.
            case 1:
                if (rowDelta != 0) {
                    row = BitConverter.ToInt32(tokens, pos + 1);
                    row += rowDelta;
                    if (row < 0) {
                        row = 0;
                    } else if (row > 1048575) {
                        row = 1048575;
                    }
                    BinaryFieldCodec.WriteRelative32(tokens, pos + 1, row, 0, true, false);
                }
                if (columnDelta != 0) {
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 5);
                    column += columnDelta;
                    if (column < 0) {
                        column = 0;
                    } else if (column > 16383) {
                        column = 16383;
                    }
                    BinaryFieldCodec.WriteRelative14(tokens, pos + 5, column, 0, true, false);
                }
                pos += 7;
                break;
            case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12:
            case 13: case 14: case 15: case 16: case 17: case 18: case 19: case 20: case 21: case 22:
                pos++;
                break;
            case 23:
                pos += BitConverter.ToUInt16(tokens, pos + 1) * 2 + 3;
                break;
            case 24:
                if (tokens[pos + 1] == 25) {
                    pos += 14;
                } else if (tokens[pos + 1] == 29) {
                    pos += 6;
                } else {
                    pos++;
                }
                break;
            case 25:
                if (tokens[pos + 1] == 4) {
                    pos += BitConverter.ToUInt16(tokens, pos + 2) * 2 + 6;
                } else {
                    pos += 4;
                }
                break;
            case 28: case 29:
                pos += 2;
                break;
            case 30: case 33: case 41: case 65: case 73: case 97: case 105:
                pos += 3;
                break;
            case 34: case 66: case 98:
                pos += 4;
                break;
            case 35: case 67: case 99:
                pos += 5;
                break;
            // Only tag 1 is shifted above; tag 2 and the other 7-byte tags here are stepped over
            // untouched.
            case 2: case 38: case 39: case 40: case 42: case 44: case 57: case 70: case 71: case 72:
            case 74: case 76: case 89: case 102: case 103: case 104: case 106: case 108: case 121:
                pos += 7;
                break;
            case 31: case 60: case 92: case 124:
                pos += 9;
                break;
            case 43: case 45: case 75: case 77: case 107: case 109:
                pos += 13;
                break;
            case 32: case 61: case 64: case 93: case 96: case 125:
                pos += 15;
                break;
            // For the 36 group the column field at +5 shares byte +6 with two flag bits; masking
            // with 192 keeps just those two bits, and PayloadRouter tests them to decide which
            // fields move.
            case 36: case 68: case 100:
                flags = (byte)(tokens[pos + 6] & 192);
                if (rowDelta != 0 && PayloadRouter.HasHighFlag(flags)) {
                    row = BitConverter.ToInt32(tokens, pos + 1);
                    // The row is shifted unless a context is given whose beth is true, whose
                    // beum() returns true, whose betv is set and whose betv.armb() is below the
                    // row; with a null context every flagged row moves.
                    if (context == null || !context.beth || !context.beum() || context.betv == null || context.betv.armb() >= row) {
                        row += rowDelta;
                        if (row > 1048575) {
                            row = 1048575;
                        } else {
                            if (row < 0) {
                                // A row pushed below 0 marks the token by adding 6 to its tag (36
                                // to 42, 68 to 74, 100 to 106). Those tags are in the 7-byte skip
                                // lists, so later walks step over the token, and the column is
                                // left as it was.
                                tokens[pos] = (byte)(tokens[pos] + 6);
                                pos += 7;
                                break;
                            }
                        }
                        // A row above 1048575 is clamped to 1048575 and written; only a negative
                        // row causes the tag change above.
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 1, row, 0, false, false);
                    }
                }
                if (columnDelta != 0 && PayloadRouter.HasSecondFlag(flags)) {
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 5) + columnDelta;
                    if (column < 0) {
                        // As with the row, a column below 0 marks the token instead of clamping
                        // it, and the method moves on without the flag restore below.
                        tokens[pos] = (byte)(tokens[pos] + 6);
                        pos += 7;
                        break;
                    }
                    if (column > 16383) {
                        column = 16383;
                    }
                    BinaryFieldCodec.WriteRelativeShort(tokens, pos + 5, column, 0, false, false);
                }
                // OR-ing the saved flag bits back into byte +6 keeps them set whatever the column
                // write left in that byte, since the column field and the flags share it.
                tokens[pos + 6] |= flags;
                pos += 7;
                break;
            // A 37-group area has rows at +1 and +5 and columns at +9 and +11; the flag bits for
            // the first corner sit in byte +10 and for the last corner in byte +12, the high bytes
            // of the two column fields.
            case 37: case 69: case 101:
                if (rowDelta != 0) {
                    bool shiftEnd = true;
                    flags = tokens[pos + 10];
                    // When the first row's flag is set and the context check finds betv.armb()
                    // below that row, shiftEnd turns false and neither row of the area moves.
                    if (PayloadRouter.HasHighFlag(flags)) {
                        row = BitConverter.ToInt32(tokens, pos + 1);
                        if (context != null && context.beth && context.beum() && context.betv != null && context.betv.armb() < row) {
                            shiftEnd = false;
                        } else {
                            row += rowDelta;
                            if (row > 1048575) {
                                row = 1048575;
                            } else if (row < 0) {
                                row = 0;
                            }
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 1, row, 0, false, false);
                        }
                    }
                    flags = tokens[pos + 12];
                    // The last row moves only when the first row did not block it and its own flag
                    // in byte +12 is set; unlike the single-cell case, rows outside the range
                    // clamp to 0 or 1048575 instead of marking the token.
                    if (shiftEnd && PayloadRouter.HasHighFlag(flags)) {
                        row = BitConverter.ToInt32(tokens, pos + 5);
                        row += rowDelta;
                        if (row > 1048575) {
                            row = 1048575;
                        } else if (row < 0) {
                            row = 0;
                        }
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 5, row, 0, false, false);
                    }
                }
                // Column endpoints are tested separately with the second flag of their own bytes
                // and clamped to 0..16383; these areas are never marked as removed.
                if (columnDelta != 0) {
                    flags = (byte)(tokens[pos + 10] & 192);
                    if (PayloadRouter.HasSecondFlag(flags)) {
                        column = BinaryFieldCodec.ReadUInt14(tokens, pos + 9) + columnDelta;
                        if (column < 0) {
                            column = 0;
                        } else if (column > 16383) {
                            column = 16383;
                        }
                        BinaryFieldCodec.WriteRelativeShort(tokens, pos + 9, column, 0, false, false);
                    }
                    flags = (byte)(tokens[pos + 12] & 192);
                    if (PayloadRouter.HasSecondFlag(flags)) {
                        column = BinaryFieldCodec.ReadUInt14(tokens, pos + 11) + columnDelta;
                        if (column < 0) {
                            column = 0;
                        } else if (column > 16383) {
                            column = 16383;
                        }
                        BinaryFieldCodec.WriteRelativeShort(tokens, pos + 11, column, 0, false, false);
                    }
                }
                pos += 13;
                break;
            // The 58 group keeps a 2-byte sheet reference at +1, the row at +3 and the column at
            // +7 with its flags in byte +8; the sheet reference is not consulted here, so every
            // such token in the stream moves.
            case 58: case 90: case 122:
                if (rowDelta != 0) {
                    flags = (byte)(tokens[pos + 8] & 192);
                    if (PayloadRouter.HasHighFlag(flags)) {
                        row = BitConverter.ToInt32(tokens, pos + 3);
                        row += rowDelta;
                        if (row > 1048575) {
                            row = 1048575;
                        } else if (row < 0) {
                            row = 0;
                        }
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 3, row, 0, false, false);
                    }
                }
                if (columnDelta != 0) {
                    flags = (byte)(tokens[pos + 8] & 192);
                    if (PayloadRouter.HasSecondFlag(flags)) {
                        column = BinaryFieldCodec.ReadUInt14(tokens, pos + 7);
                        column += columnDelta;
                        if (column > 16383) {
                            column = 16383;
                        } else if (column < 0) {
                            column = 0;
                        }
                        BinaryFieldCodec.WriteRelativeShort(tokens, pos + 7, column, 0, false, false);
                        // As in the 36 group, the saved flags are OR-ed back into the shared byte
                        // after the column write; the row write at +3 does not touch byte +8.
                        tokens[pos + 8] |= flags;
                    }
                }
                pos += 9;
                break;
            // The 59 group holds rows at +3 and +7 and columns at +11 and +13, with flag bytes +12
            // and +14 for the two corners. The same floors apply to both corners: a negative delta
            // may not take a row below minRow or a column below minColumn.
            case 59: case 91: case 123:
                if (rowDelta != 0) {
                    flags = (byte)(tokens[pos + 12] & 192);
                    if (PayloadRouter.HasHighFlag(flags)) {
                        row = BitConverter.ToInt32(tokens, pos + 3);
                        row += rowDelta;
                        if (row > 1048575) {
                            row = 1048575;
                        } else if (row < 0) {
                            row = 0;
                        } else if (row < minRow && rowDelta < 0) {
                            row = minRow;
                        }
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 3, row, 0, false, false);
                    }
                    flags = (byte)(tokens[pos + 14] & 192);
                    if (PayloadRouter.HasHighFlag(flags)) {
                        row = BitConverter.ToInt32(tokens, pos + 7);
                        row += rowDelta;
                        if (row > 1048575) {
                            row = 1048575;
                        } else if (row < 0) {
                            row = 0;
                        } else if (row < minRow && rowDelta < 0) {
                            row = minRow;
                        }
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 7, row, 0, false, false);
                    }
                }
                if (columnDelta != 0) {
                    flags = (byte)(tokens[pos + 12] & 192);
                    if (PayloadRouter.HasSecondFlag(flags)) {
                        column = BinaryFieldCodec.ReadUInt14(tokens, pos + 11);
                        column += columnDelta;
                        if (column > 16383) {
                            column = 16383;
                        } else if (column < 0) {
                            column = 0;
                        }
                        // The column floor is checked after the 0..16383 clamp, so minColumn wins
                        // over the zero clamp whenever it is higher.
                        if (column < minColumn && columnDelta < 0) {
                            column = minColumn;
                        }
                        BinaryFieldCodec.WriteRelativeShort(tokens, pos + 11, column, 0, false, false);
                        tokens[pos + 12] |= flags;
                    }
                    flags = (byte)(tokens[pos + 14] & 192);
                    if (PayloadRouter.HasSecondFlag(flags)) {
                        column = BinaryFieldCodec.ReadUInt14(tokens, pos + 13);
                        column += columnDelta;
                        if (column > 16383) {
                            column = 16383;
                        } else if (column < 0) {
                            column = 0;
                        }
                        if (column < minColumn && columnDelta < 0) {
                            column = minColumn;
                        }
                        BinaryFieldCodec.WriteRelativeShort(tokens, pos + 13, column, 0, false, false);
                        tokens[pos + 14] |= flags;
                    }
                }
                pos += 15;
                break;
            // At an unlisted tag the walk stops and the later tokens keep their old positions.
            default:
                return;
            }
        }
    }

    /// <summary>
    /// Shifts row fields for rows inserted or deleted at firstRow: a positive rowCount pushes rows
    /// at or after firstRow down, and a negative one pulls them up and marks a token as removed
    /// when its target row falls inside the deleted block. shiftRows gates the 1, 2, 36, 37, 44 and
    /// 45 groups, while the 58 and 59 groups instead depend on bzou(sheetRef, sheet). The 44 and 45
    /// groups hold rows relative to a position; they are read against anchorRow and written back
    /// against targetRow.
    /// </summary>
    internal static void RelocateBranchTargets(Worksheet3 sheet, bool shiftRows, int firstRow, int rowCount, int anchorRow, int targetRow, int start, int end, byte[] tokens) {
        int pos = start;
        int limit = end;
        if (pos == -1) {
            pos = 4;
            limit = pos + BitConverter.ToInt32(tokens, 0);
        }
        while (pos < limit) {
            int row, lastRow, sheetRef;
            switch (tokens[pos]) {
            // Tags 1 and 2 only move: a row at or after firstRow takes rowCount and is clamped at
            // 1048575, and no deletion check is made.
            case 1: case 2:
                if (shiftRows) {
                    row = BitConverter.ToInt32(tokens, pos + 1);
                    if (row >= firstRow) {
                        row += rowCount;
                        if (row > 1048575) {
                            row = 1048575;
                        }
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 1, row, 0, false, false);
                    }
                }
                pos += 7;
                break;
            case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12:
            case 13: case 14: case 15: case 16: case 17: case 18: case 19: case 20: case 21: case 22:
                pos++;
                break;
            case 23:
                pos += BitConverter.ToUInt16(tokens, pos + 1) * 2 + 3;
                break;
            case 24:
                if (tokens[pos + 1] == 25) {
                    pos += 14;
                } else if (tokens[pos + 1] == 29) {
                    pos += 6;
                } else {
                    pos++;
                }
                break;
            case 25:
                if (tokens[pos + 1] == 4) {
                    pos += BitConverter.ToUInt16(tokens, pos + 4) + 4;
                } else {
                    pos += 4;
                }
                break;
            case 28: case 29:
                pos += 2;
                break;
            case 30: case 33: case 41: case 65: case 73: case 97: case 105:
                pos += 3;
                break;
            case 34: case 66: case 98:
                pos += 4;
                break;
            case 35: case 67: case 99:
                pos += 5;
                break;
            case 38: case 39: case 40: case 42: case 57: case 70: case 71: case 72:
            case 74: case 89: case 102: case 103: case 104: case 106: case 121:
                pos += 7;
                break;
            case 31: case 60: case 92: case 124:
                pos += 9;
                break;
            case 43: case 75: case 107:
                pos += 13;
                break;
            case 32: case 61: case 64: case 93: case 96: case 125:
                pos += 15;
                break;
            // ClampOffset does the test. With firstRow 10 and rowCount -3, row 11 becomes 8, which
            // is below 10, so the tag gains 6 (36 to 42); row 14 becomes 11 and is written back.
            case 36: case 68: case 100:
                if (shiftRows) {
                    row = BitConverter.ToInt32(tokens, pos + 1);
                    if (ClampOffset(firstRow, rowCount, ref row, 1048575)) {
                        tokens[pos] = (byte)(tokens[pos] + 6);
                    } else {
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 1, row, 0, false, false);
                    }
                }
                pos += 7;
                break;
            case 37: case 69: case 101:
                if (shiftRows) {
                    row = BitConverter.ToInt32(tokens, pos + 1);
                    lastRow = BitConverter.ToInt32(tokens, pos + 5);
                    // An area from row 0 to 1048575 covers every row, so it is left whole instead
                    // of shrinking when rows are deleted.
                    if (row == 0 && lastRow == 1048575) {
                        pos += 13;
                        break;
                    }
                    // ClampOffsetPair reports removal when the shifted last row ends before the
                    // first; deleting rows 10..12 from an area on rows 11..12 gives first 10 and
                    // last 9, so the tag gains 6.
                    if (ClampOffsetPair(firstRow, rowCount, ref row, ref lastRow, 1048575)) {
                        tokens[pos] = (byte)(tokens[pos] + 6);
                    } else {
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 1, row, 0, false, false);
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 5, lastRow, 0, false, false);
                    }
                }
                pos += 13;
                break;
            // Only references to this sheet move. Adding 2 marks removal (58 to 60, 90 to 92, 122
            // to 124), tags that the 9-byte skip lists step over.
            case 58: case 90: case 122:
                sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                if (sheet.workbook.bcwl().bzou(sheetRef, sheet)) {
                    row = BitConverter.ToInt32(tokens, pos + 3);
                    if (ClampOffset(firstRow, rowCount, ref row, 1048575)) {
                        tokens[pos] = (byte)(tokens[pos] + 2);
                    } else {
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 3, row, 0, false, false);
                    }
                }
                pos += 9;
                break;
            // Adding 2 turns 59, 91 and 123 into 61, 93 and 125, which stay 15 bytes long, and
            // areas spanning every row are left whole as in the 37 group.
            case 59: case 91: case 123:
                sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                if (sheet.workbook.bcwl().bzou(sheetRef, sheet)) {
                    row = BitConverter.ToInt32(tokens, pos + 3);
                    lastRow = BitConverter.ToInt32(tokens, pos + 7);
                    if (row != 0 || lastRow != 1048575) {
                        if (ClampOffsetPair(firstRow, rowCount, ref row, ref lastRow, 1048575)) {
                            tokens[pos] = (byte)(tokens[pos] + 2);
                        } else {
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 3, row, 0, false, false);
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 7, lastRow, 0, false, false);
                        }
                    }
                }
                pos += 15;
                break;
            // The row is resolved against anchorRow with the flags in byte +6 and written back
            // against targetRow; the high flag is captured before the write and passed negated.
            case 44: case 76: case 108:
                if (shiftRows) {
                    bool rowRelative = PayloadRouter.HasHighFlag(tokens[pos + 6]);
                    row = BinaryFieldCodec.ReadRelative20(tokens, pos + 1, anchorRow, tokens[pos + 6]);
                    // When the resolved row is exactly anchorRow, a deletion that removes it
                    // leaves the tag unchanged and writes nothing back.
                    bool atAnchor = row == anchorRow;
                    if (ClampOffset(firstRow, rowCount, ref row, 1048575)) {
                        if (!atAnchor) {
                            // Subtracting 2 turns 44, 76 and 108 into 42, 74 and 106, the same
                            // tags a marked 36-group cell gets, so removed cells look the same
                            // whichever form they started in.
                            tokens[pos] = (byte)(tokens[pos] - 2);
                        }
                    } else {
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 1, row, targetRow, !rowRelative, true);
                    }
                }
                pos += 7;
                break;
            // Both rows are resolved against anchorRow using their own flag bytes, +10 and +12; on
            // removal the tag drops by 2 (45 to 43, 77 to 75, 109 to 107), tags the 13-byte skip
            // lists step over.
            case 45: case 77: case 109:
                if (shiftRows) {
                    bool firstRelative = PayloadRouter.HasHighFlag(tokens[pos + 10]);
                    bool lastRelative = PayloadRouter.HasHighFlag(tokens[pos + 12]);
                    row = BinaryFieldCodec.ReadRelative20(tokens, pos + 1, anchorRow, tokens[pos + 10]);
                    lastRow = BinaryFieldCodec.ReadRelative20(tokens, pos + 5, anchorRow, tokens[pos + 12]);
                    if (ClampOffsetPair(firstRow, rowCount, ref row, ref lastRow, 1048575)) {
                        tokens[pos] = (byte)(tokens[pos] - 2);
                    } else {
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 1, row, targetRow, !firstRelative, true);
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 5, lastRow, targetRow, !lastRelative, true);
                    }
                }
                pos += 13;
                break;
            default:
                return;
            }
        }
    }

    /// <summary>
    /// Shifts rows at firstRow by rowDelta and columns at firstColumn by columnDelta in one pass,
    /// marking a token as removed when either move deletes its target. Unlike
    /// RelocateBranchTargets, the flagged tokens move only the fields whose PayloadRouter flags are
    /// set. enabled gates the cell and area groups, the 58 and 59 groups depend on the sheet check,
    /// and the 44 and 45 groups are read against anchorRow and anchorColumn and written against
    /// targetRow and targetColumn.
    /// </summary>
    internal static void RelocateBranchTargetsWithRanges(Worksheet3 sheet, bool enabled, int firstRow, int rowDelta, int anchorRow, int targetRow, int firstColumn, int columnDelta, int anchorColumn, int targetColumn, int start, int end, ref byte[] tokens) {
        int pos = start;
        int limit = end;
        if (pos == -1) {
            pos = 4;
            limit = pos + BitConverter.ToInt32(tokens, 0);
        }
        while (pos < limit) {
            int row, lastRow, column, lastColumn, sheetRef;
            switch (tokens[pos]) {
            // Tags 1 and 2 move both fields with no flag test and no deletion check; a row or
            // column before its threshold stays as it is.
            case 1: case 2:
                if (enabled) {
                    if (rowDelta != 0) {
                        row = BitConverter.ToInt32(tokens, pos + 1);
                        if (row >= firstRow) {
                            row += rowDelta;
                            if (row > 1048575) {
                                row = 1048575;
                            }
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 1, row, 0, false, false);
                        }
                    }
                    if (columnDelta != 0) {
                        column = BinaryFieldCodec.ReadUInt14(tokens, pos + 5);
                        if (column >= firstColumn) {
                            column += columnDelta;
                            if (column > 16383) {
                                column = 16383;
                            }
                            BinaryFieldCodec.WriteRelativeShort(tokens, pos + 5, column, 0, false, false);
                        }
                    }
                }
                pos += 7;
                break;
            case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12:
            case 13: case 14: case 15: case 16: case 17: case 18: case 19: case 20: case 21: case 22:
                pos++;
                break;
            case 23:
                pos += BitConverter.ToUInt16(tokens, pos + 1) * 2 + 3;
                break;
            case 24:
                if (tokens[pos + 1] == 25) {
                    pos += 14;
                } else if (tokens[pos + 1] == 29) {
                    pos += 6;
                } else {
                    pos++;
                }
                break;
            case 25:
                if (tokens[pos + 1] == 4) {
                    pos += BitConverter.ToUInt16(tokens, pos + 2) * 2 + 6;
                } else {
                    pos += 4;
                }
                break;
            case 28: case 29:
                pos += 2;
                break;
            case 30: case 33: case 41: case 65: case 73: case 97: case 105:
                pos += 3;
                break;
            case 34: case 66: case 98:
                pos += 4;
                break;
            case 35: case 67: case 99:
                pos += 5;
                break;
            case 38: case 39: case 40: case 42: case 57: case 70: case 71: case 72:
            case 74: case 89: case 102: case 103: case 104: case 106: case 121:
                pos += 7;
                break;
            case 31: case 60: case 92: case 124:
                pos += 9;
                break;
            case 43: case 75: case 107:
                pos += 13;
                break;
            case 32: case 61: case 64: case 93: case 96: case 125:
                pos += 15;
                break;
            case 36: case 68: case 100:
                if (enabled) {
                    bool rowMarked = false;
                    // The row moves only when the high flag of byte +6 is set, and the column only
                    // when its second flag is set, so a field without its flag keeps its value
                    // whatever the deltas are.
                    if (rowDelta != 0 && PayloadRouter.HasHighFlag(tokens[pos + 6])) {
                        row = BitConverter.ToInt32(tokens, pos + 1);
                        // The row and the column are each checked for deletion. Either one can
                        // flip the tag by 6; once the row has, the column is skipped.
                        if (ClampOffset(firstRow, rowDelta, ref row, 1048575)) {
                            tokens[pos] = (byte)(tokens[pos] + 6);
                            rowMarked = true;
                        } else {
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 1, row, 0, false, false);
                        }
                    }
                    if (!rowMarked && columnDelta != 0 && PayloadRouter.HasSecondFlag(tokens[pos + 6])) {
                        column = BinaryFieldCodec.ReadUInt14(tokens, pos + 5);
                        if (ClampOffset(firstColumn, columnDelta, ref column, 16383)) {
                            tokens[pos] = (byte)(tokens[pos] + 6);
                        } else {
                            BinaryFieldCodec.WriteRelativeShort(tokens, pos + 5, column, 0, false, false);
                        }
                    }
                }
                pos += 7;
                break;
            case 37: case 69: case 101:
                if (enabled) {
                    bool rowMarked = false;
                    if (rowDelta != 0) {
                        row = BitConverter.ToInt32(tokens, pos + 1);
                        lastRow = BitConverter.ToInt32(tokens, pos + 5);
                        // ClampOffsetPairFlagged moves only an endpoint whose flag byte, +10 for
                        // the first and +12 for the last, passes HasHighFlag; an unflagged
                        // endpoint stays fixed and the pair can still be found empty.
                        if (ClampOffsetPairFlagged(firstRow, rowDelta, ref row, tokens[pos + 10], ref lastRow, tokens[pos + 12], 1048575)) {
                            tokens[pos] = (byte)(tokens[pos] + 6);
                            rowMarked = true;
                        } else {
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 1, row, 0, false, false);
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 5, lastRow, 0, false, false);
                        }
                    }
                    if (!rowMarked && columnDelta != 0) {
                        column = BinaryFieldCodec.ReadUInt14(tokens, pos + 9);
                        lastColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 11);
                        // The column pass passes the same bytes +10 and +12, and
                        // ClampOffsetPairFlagged tests them with HasHighFlag as it does for rows.
                        if (ClampOffsetPairFlagged(firstColumn, columnDelta, ref column, tokens[pos + 10], ref lastColumn, tokens[pos + 12], 16383)) {
                            tokens[pos] = (byte)(tokens[pos] + 6);
                        } else {
                            BinaryFieldCodec.WriteRelativeShort(tokens, pos + 9, column, 0, false, false);
                            BinaryFieldCodec.WriteRelativeShort(tokens, pos + 11, lastColumn, 0, false, false);
                        }
                    }
                }
                pos += 13;
                break;
            case 58: case 90: case 122:
                sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                // Here one check gates both fields: the sheet must match and byte +8 must pass
                // HasHighFlag, and the column is then shifted without a separate second-flag test.
                if (sheet.workbook.bcwl().bzou(sheetRef, sheet) && PayloadRouter.HasHighFlag(tokens[pos + 8])) {
                    bool rowMarked = false;
                    if (rowDelta != 0) {
                        row = BitConverter.ToInt32(tokens, pos + 3);
                        if (ClampOffset(firstRow, rowDelta, ref row, 1048575)) {
                            tokens[pos] = (byte)(tokens[pos] + 2);
                            rowMarked = true;
                        } else {
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 3, row, 0, false, false);
                        }
                    }
                    if (!rowMarked && columnDelta != 0) {
                        column = BinaryFieldCodec.ReadUInt14(tokens, pos + 7);
                        if (ClampOffset(firstColumn, columnDelta, ref column, 16383)) {
                            tokens[pos] = (byte)(tokens[pos] + 2);
                        } else {
                            BinaryFieldCodec.WriteRelativeShort(tokens, pos + 7, column, 0, false, false);
                        }
                    }
                }
                pos += 9;
                break;
            // A 59-group area moves like a 37-group area, with its flags in bytes +12 and +14, and
            // a removed token gains 2 instead of 6.
            case 59: case 91: case 123:
                sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                if (sheet.workbook.bcwl().bzou(sheetRef, sheet)) {
                    bool rowMarked = false;
                    if (rowDelta != 0) {
                        row = BitConverter.ToInt32(tokens, pos + 3);
                        lastRow = BitConverter.ToInt32(tokens, pos + 7);
                        if (ClampOffsetPairFlagged(firstRow, rowDelta, ref row, tokens[pos + 12], ref lastRow, tokens[pos + 14], 1048575)) {
                            tokens[pos] = (byte)(tokens[pos] + 2);
                            rowMarked = true;
                        } else {
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 3, row, 0, false, false);
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 7, lastRow, 0, false, false);
                        }
                    }
                    if (!rowMarked && columnDelta != 0) {
                        column = BinaryFieldCodec.ReadUInt14(tokens, pos + 11);
                        lastColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 13);
                        if (ClampOffsetPairFlagged(firstColumn, columnDelta, ref column, tokens[pos + 12], ref lastColumn, tokens[pos + 14], 16383)) {
                            tokens[pos] = (byte)(tokens[pos] + 2);
                        } else {
                            BinaryFieldCodec.WriteRelativeShort(tokens, pos + 11, column, 0, false, false);
                            BinaryFieldCodec.WriteRelativeShort(tokens, pos + 13, lastColumn, 0, false, false);
                        }
                    }
                }
                pos += 15;
                break;
            case 44: case 76: case 108:
                if (enabled) {
                    bool rowMarked = false;
                    if (rowDelta != 0) {
                        bool rowRelative = PayloadRouter.HasHighFlag(tokens[pos + 6]);
                        // Here the relative rows are read against anchorRow and written back
                        // relative to targetRow.
                        row = BinaryFieldCodec.ReadRelative20(tokens, pos + 1, anchorRow, tokens[pos + 6]);
                        if (ClampOffset(firstRow, rowDelta, ref row, 1048575)) {
                            tokens[pos] = (byte)(tokens[pos] - 2);
                            rowMarked = true;
                        } else {
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 1, row, targetRow, !rowRelative, true);
                        }
                    }
                    // The column side mirrors the row side: it is resolved against anchorColumn
                    // with the second flag of byte +6, written back against targetColumn, and a
                    // deleted column lowers the tag by 2.
                    if (!rowMarked && columnDelta != 0) {
                        bool columnRelative = PayloadRouter.HasSecondFlag(tokens[pos + 6]);
                        column = BinaryFieldCodec.ReadRelative14(tokens, pos + 5, anchorColumn, tokens[pos + 6]);
                        if (ClampOffset(firstColumn, columnDelta, ref column, 16383)) {
                            tokens[pos] = (byte)(tokens[pos] - 2);
                        } else {
                            BinaryFieldCodec.WriteRelativeShort(tokens, pos + 5, column, targetColumn, !columnRelative, true);
                        }
                    }
                }
                pos += 7;
                break;
            // The area form resolves both corners through their own flag bytes +10 and +12. A row
            // deletion that empties the area skips the column pass, and either pass lowers the tag
            // by 2 when the area becomes empty.
            case 45: case 77: case 109:
                if (enabled) {
                    bool rowMarked = false;
                    if (rowDelta != 0) {
                        bool firstRelative = PayloadRouter.HasHighFlag(tokens[pos + 10]);
                        bool lastRelative = PayloadRouter.HasHighFlag(tokens[pos + 12]);
                        row = BinaryFieldCodec.ReadRelative20(tokens, pos + 1, anchorRow, tokens[pos + 10]);
                        lastRow = BinaryFieldCodec.ReadRelative20(tokens, pos + 5, anchorRow, tokens[pos + 12]);
                        if (ClampOffsetPair(firstRow, rowDelta, ref row, ref lastRow, 1048575)) {
                            tokens[pos] = (byte)(tokens[pos] - 2);
                            rowMarked = true;
                        } else {
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 1, row, targetRow, !firstRelative, true);
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 5, lastRow, targetRow, !lastRelative, true);
                        }
                    }
                    if (!rowMarked && columnDelta != 0) {
                        bool firstRelative = PayloadRouter.HasSecondFlag(tokens[pos + 10]);
                        bool lastRelative = PayloadRouter.HasSecondFlag(tokens[pos + 12]);
                        column = BinaryFieldCodec.ReadRelative14(tokens, pos + 9, anchorColumn, tokens[pos + 10]);
                        lastColumn = BinaryFieldCodec.ReadRelative14(tokens, pos + 11, anchorColumn, tokens[pos + 12]);
                        if (ClampOffsetPair(firstColumn, columnDelta, ref column, ref lastColumn, 16383)) {
                            tokens[pos] = (byte)(tokens[pos] - 2);
                        } else {
                            BinaryFieldCodec.WriteRelativeShort(tokens, pos + 9, column, targetColumn, !firstRelative, true);
                            BinaryFieldCodec.WriteRelativeShort(tokens, pos + 11, lastColumn, targetColumn, !lastRelative, true);
                        }
                    }
                }
                pos += 13;
                break;
            default:
                return;
            }
        }
    }

    /// <summary>
    /// Shifts column fields for columns inserted or deleted at firstColumn, the column counterpart
    /// of RelocateBranchTargets, and also updates table-column tokens (tag 24, sub-kind 25) that
    /// point into a table on this sheet. shiftColumns gates the 1, 2, 36, 37, 44 and 45 groups,
    /// while the 58 and 59 groups depend on the sheet check. Removed cells and areas are marked by
    /// changing the tag, and removed table columns by setting bits in the token's flag byte.
    /// </summary>
    internal static void RestoreBranchTargets(Worksheet3 sheet, bool shiftColumns, int firstColumn, int columnCount, int anchorColumn, int targetColumn, int start, int end, byte[] tokens) {
        int pos = start;
        int limit = end;
        if (pos == -1) {
            pos = 4;
            limit = pos + BitConverter.ToInt32(tokens, 0);
        }
        while (pos < limit) {
            int column, lastColumn, sheetRef;
            switch (tokens[pos]) {
            // Tags 1 and 2 only move: a column at or after firstColumn takes columnCount and is
            // clamped at 16383.
            case 1: case 2:
                if (shiftColumns) {
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 5);
                    if (column >= firstColumn) {
                        column += columnCount;
                        if (column > 16383) {
                            column = 16383;
                        }
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 5, column, 0, false, false);
                    }
                }
                pos += 7;
                break;
            case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12:
            case 13: case 14: case 15: case 16: case 17: case 18: case 19: case 20: case 21: case 22:
                pos++;
                break;
            case 23:
                pos += BitConverter.ToUInt16(tokens, pos + 1) * 2 + 3;
                break;
            case 24:
                switch (tokens[pos + 1]) {
                // A 24/25 token keeps a sheet reference at +2, span bits in the low two bits of
                // byte +4, flag bits 48 in byte +5, a table id at +6 and column offsets within the
                // table at +10 and +12.
                case 25:
                    sheetRef = BitConverter.ToUInt16(tokens, pos + 2);
                    int tableId = BitConverter.ToInt32(tokens, pos + 6);
                    // The token is updated only when the index bzov returns is this sheet's own
                    // orp(); a table on another sheet is stepped over untouched.
                    int sheetIndex = sheet.workbook.bcwl().bzov(sheetRef, sheet.workbook.bcwr());
                    if (sheetIndex >= 0 && sheetIndex <= sheet.workbook.Count && sheet.orp() == sheetIndex) {
                        Table table = sheet.workbook[sheetIndex].oqe().swy(tableId);
                        // Tokens whose byte +5 already has bits 48 set are skipped; this method
                        // sets those bits when it removes a column, so a removed column is not
                        // shifted again.
                        if (table != null && (tokens[pos + 5] & 48) == 0) {
                            // A span of 0 needs nothing; 1 names a single column at +10 and 2 adds
                            // a last column at +12, so both cases produce a first and last column
                            // pair.
                            int span = tokens[pos + 4] & 3;
                            if (span != 0) {
                                column = BitConverter.ToUInt16(tokens, pos + 10);
                                if (column < table.GetColumns().Count) {
                                    column += table.GetFirstColumn();
                                    if (span == 2) {
                                        lastColumn = BitConverter.ToUInt16(tokens, pos + 12);
                                        // A last offset past the table's column count falls back
                                        // to the first column, so the pair collapses to one
                                        // column.
                                        if (lastColumn >= table.GetColumns().Count) {
                                            lastColumn = column;
                                        } else {
                                            lastColumn += table.GetFirstColumn();
                                        }
                                    } else {
                                        lastColumn = column;
                                    }
                                    // When every referenced column is deleted the token keeps its
                                    // size: bits 48 are set in byte +5 and the four table id bytes
                                    // are overwritten with 255.
                                    if (ClampOffsetPair(firstColumn, columnCount, ref column, ref lastColumn, 16383)) {
                                        tokens[pos + 5] |= 48;
                                        tokens[pos + 6] = 255;
                                        tokens[pos + 7] = 255;
                                        tokens[pos + 8] = 255;
                                        tokens[pos + 9] = 255;
                                    } else {
                                        // Offsets are kept relative to the table's own shifted
                                        // first column. With a table on columns 5..9, offset 2
                                        // (column 7) and two columns inserted at 3, the column
                                        // becomes 9, the table starts at 7 and the offset stays 2;
                                        // inserting at 6 instead leaves the table start at 5, so
                                        // the offset becomes 4.
                                        int tableFirst = table.GetFirstColumn();
                                        int tableLast = table.GetLastColumn();
                                        ClampOffsetPair(firstColumn, columnCount, ref tableFirst, ref tableLast, 16383);
                                        column -= tableFirst;
                                        lastColumn -= tableFirst;
                                        // Only the low two bytes of each int go back into the
                                        // 2-byte fields at +10 and +12, which on a little-endian
                                        // machine are the offset values.
                                        Array.Copy(BitConverter.GetBytes(column), 0, tokens, pos + 10, 2);
                                        Array.Copy(BitConverter.GetBytes(lastColumn), 0, tokens, pos + 12, 2);
                                    }
                                }
                            }
                        }
                    }
                    pos += 14;
                    break;
                case 29:
                    pos += 6;
                    break;
                default:
                    pos++;
                    break;
                }
                break;
            case 25:
                if (tokens[pos + 1] == 4) {
                    pos += BitConverter.ToUInt16(tokens, pos + 4) + 4;
                } else {
                    pos += 4;
                }
                break;
            case 28: case 29:
                pos += 2;
                break;
            case 30: case 33: case 41: case 65: case 73: case 97: case 105:
                pos += 3;
                break;
            case 34: case 66: case 98:
                pos += 4;
                break;
            case 35: case 67: case 99:
                pos += 5;
                break;
            case 38: case 39: case 40: case 42: case 57: case 70: case 71: case 72:
            case 74: case 89: case 102: case 103: case 104: case 106: case 121:
                pos += 7;
                break;
            case 31: case 60: case 92: case 124:
                pos += 9;
                break;
            case 43: case 75: case 107:
                pos += 13;
                break;
            case 32: case 61: case 64: case 93: case 96: case 125:
                pos += 15;
                break;
            // A cell whose column falls into the deleted block gains 6 on its tag; other columns
            // at or after firstColumn move by columnCount and are clamped at 16383.
            case 36: case 68: case 100:
                if (shiftColumns) {
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 5);
                    if (ClampOffset(firstColumn, columnCount, ref column, 16383)) {
                        tokens[pos] = (byte)(tokens[pos] + 6);
                    } else {
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 5, column, 0, false, false);
                    }
                }
                pos += 7;
                break;
            // The column is resolved against anchorColumn with the second flag of byte +6 and
            // written back against targetColumn; removal lowers the tag by 2.
            case 44: case 76: case 108:
                if (shiftColumns) {
                    bool columnRelative = PayloadRouter.HasSecondFlag(tokens[pos + 6]);
                    column = BinaryFieldCodec.ReadRelative14(tokens, pos + 5, anchorColumn, tokens[pos + 6]);
                    if (ClampOffset(firstColumn, columnCount, ref column, 16383)) {
                        tokens[pos] = (byte)(tokens[pos] - 2);
                    } else {
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 5, column, targetColumn, !columnRelative, true);
                    }
                }
                pos += 7;
                break;
            case 37: case 69: case 101:
                if (shiftColumns) {
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 9);
                    lastColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 11);
                    // An area from column 0 to 16383 covers every column, so it is left whole when
                    // columns are deleted.
                    if (column == 0 && lastColumn == 16383) {
                        pos += 13;
                        break;
                    }
                    if (ClampOffsetPair(firstColumn, columnCount, ref column, ref lastColumn, 16383)) {
                        tokens[pos] = (byte)(tokens[pos] + 6);
                    } else {
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 9, column, firstColumn, false, false);
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 11, lastColumn, firstColumn, false, false);
                    }
                }
                pos += 13;
                break;
            // Only tokens that refer to this sheet move; removal adds 2 to the tag, as in
            // RelocateBranchTargets.
            case 58: case 90: case 122:
                sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                if (sheet.workbook.bcwl().bzou(sheetRef, sheet)) {
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 7);
                    if (ClampOffset(firstColumn, columnCount, ref column, 16383)) {
                        tokens[pos] = (byte)(tokens[pos] + 2);
                    } else {
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 7, column, 0, false, false);
                    }
                }
                pos += 9;
                break;
            // Areas that span every column are left whole; for the others both column ends go
            // through ClampOffsetPair and an emptied area gains 2 on its tag.
            case 59: case 91: case 123:
                sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                if (sheet.workbook.bcwl().bzou(sheetRef, sheet)) {
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 11);
                    lastColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 13);
                    if (column != 0 || lastColumn != 16383) {
                        if (ClampOffsetPair(firstColumn, columnCount, ref column, ref lastColumn, 16383)) {
                            tokens[pos] = (byte)(tokens[pos] + 2);
                        } else {
                            BinaryFieldCodec.WriteRelative14(tokens, pos + 11, column, 0, false, false);
                            BinaryFieldCodec.WriteRelative14(tokens, pos + 13, lastColumn, 0, false, false);
                        }
                    }
                }
                pos += 15;
                break;
            // Both column ends are resolved against anchorColumn with their own flag bytes and
            // written back against targetColumn; an emptied area drops 2 from its tag.
            case 45: case 77: case 109:
                if (shiftColumns) {
                    bool firstRelative = PayloadRouter.HasSecondFlag(tokens[pos + 10]);
                    bool lastRelative = PayloadRouter.HasSecondFlag(tokens[pos + 12]);
                    column = BinaryFieldCodec.ReadRelative14(tokens, pos + 9, anchorColumn, tokens[pos + 10]);
                    lastColumn = BinaryFieldCodec.ReadRelative14(tokens, pos + 11, anchorColumn, tokens[pos + 12]);
                    if (ClampOffsetPair(firstColumn, columnCount, ref column, ref lastColumn, 16383)) {
                        tokens[pos] = (byte)(tokens[pos] - 2);
                    } else {
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 9, column, targetColumn, !firstRelative, true);
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 11, lastColumn, targetColumn, !lastRelative, true);
                    }
                }
                pos += 13;
                break;
            default:
                return;
            }
        }
    }

    /// <summary>
    /// Tells whether the tokens refer to the cell at row and column, or use a name present in
    /// names. Tags in the 36, 37, 44 and 45 groups are tested only when checkCells is true, while
    /// 58 and 59 references are tested whenever their sheet field equals sheetIndex. The 44 and 45
    /// groups are resolved against baseRow and baseColumn. The method returns true at the first
    /// match and false at the end of the stream or at an unlisted tag.
    /// </summary>
    internal static bool TargetsLocation(int baseRow, int baseColumn, byte[] tokens, int start, int end, int row, int column, int sheetIndex, Worksheet2 sheet, bool checkCells, Hashtable names) {
        // sheet.aihd() runs before any token is read, so its effect on the sheet applies even when
        // the walk ends on the first token.
        sheet.aihd();
        int pos = start;
        int limit = end;
        if (pos == -1) {
            pos = 4;
            limit = BitConverter.ToInt32(tokens, 0) + pos;
        }
        int firstRow, firstColumn, lastRow, lastColumn;
        while (pos < limit) {
            switch (tokens[pos]) {
            // For tag 1, when sheet.aigh returns an editor for the stored row and column, the walk
            // continues in that editor's formula tokens with the same start and limit and returns
            // their result, so any tokens after this one in the current stream are not examined.
            case 1:
                firstRow = BitConverter.ToInt32(tokens, pos + 1);
                firstColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 5);
                CellEditor editor = sheet.aigh(firstRow, firstColumn);
                if (editor != null) {
                    tokens = ((FormulaCell4)(object)editor.GetFormula()).GetTokens();
                    return TargetsLocation(baseRow, baseColumn, tokens, start, limit, row, column, sheetIndex, sheet, checkCells, names);
                }
                pos += 7;
                break;
            case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12:
            case 13: case 14: case 15: case 16: case 17: case 18: case 19: case 20: case 21: case 22:
                pos++;
                break;
            case 23:
                pos += BitConverter.ToUInt16(tokens, pos + 1) * 2 + 3;
                break;
            case 24:
                if (tokens[pos + 1] == 25) {
                    pos += 14;
                } else if (tokens[pos + 1] == 29) {
                    pos += 6;
                } else {
                    pos++;
                }
                break;
            case 25:
                if (tokens[pos + 1] == 4) {
                    pos += BitConverter.ToUInt16(tokens, pos + 2) * 2 + 6;
                } else {
                    pos += 4;
                }
                break;
            case 28: case 29:
                pos += 2;
                break;
            case 30: case 33: case 41: case 65: case 73: case 97: case 105:
                pos += 3;
                break;
            case 34: case 66: case 98:
                pos += 4;
                break;
            case 2: case 38: case 39: case 40: case 42: case 57: case 70: case 71: case 72:
            case 74: case 89: case 102: case 103: case 104: case 106: case 121:
                pos += 7;
                break;
            case 31: case 60: case 92: case 124:
                pos += 9;
                break;
            case 43: case 75: case 107:
                pos += 13;
                break;
            case 32: case 61: case 64: case 93: case 96: case 125:
                pos += 15;
                break;
            case 35: case 67: case 99:
                // Name indices are stored 1-based, so a stored 3 looks up key 2; the key only has
                // to be present with a non-null value for the method to return true.
                int nameIndex = BitConverter.ToUInt16(tokens, pos + 1) - 1;
                if (names[nameIndex] != null) {
                    return true;
                }
                pos += 5;
                break;
            case 36: case 68: case 100:
                if (checkCells) {
                    firstRow = BitConverter.ToInt32(tokens, pos + 1);
                    firstColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 5);
                    if (firstRow == row && firstColumn == column) {
                        return true;
                    }
                }
                pos += 7;
                break;
            case 37: case 69: case 101:
                if (checkCells) {
                    firstRow = BitConverter.ToInt32(tokens, pos + 1);
                    lastRow = BitConverter.ToInt32(tokens, pos + 5);
                    firstColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 9);
                    lastColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 11);
                    // Containment is inclusive on all four sides: an area on rows 2..5 and columns
                    // 1..3 matches row 5, column 3, but not row 6.
                    if (row >= firstRow && row <= lastRow && column >= firstColumn && column <= lastColumn) {
                        return true;
                    }
                }
                pos += 13;
                break;
            case 58: case 90: case 122:
                // The sheet field is compared with sheetIndex directly, with no workbook lookup,
                // and the test runs whether or not checkCells is set.
                if (BitConverter.ToUInt16(tokens, pos + 1) == sheetIndex) {
                    firstRow = BitConverter.ToInt32(tokens, pos + 3);
                    firstColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 7);
                    if (firstRow == row && firstColumn == column) {
                        return true;
                    }
                }
                pos += 9;
                break;
            case 59: case 91: case 123:
                if (BitConverter.ToUInt16(tokens, pos + 1) == sheetIndex) {
                    firstRow = BitConverter.ToInt32(tokens, pos + 3);
                    lastRow = BitConverter.ToInt32(tokens, pos + 7);
                    firstColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 11);
                    lastColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 13);
                    if (row >= firstRow && row <= lastRow && column >= firstColumn && column <= lastColumn) {
                        return true;
                    }
                }
                pos += 15;
                break;
            case 44: case 76: case 108:
                if (checkCells) {
                    // Relative fields are resolved against baseRow and baseColumn with the flags
                    // in byte +6, so the same token can match different cells for different bases.
                    firstRow = BinaryFieldCodec.ReadRelative20(tokens, pos + 1, baseRow, tokens[pos + 6]);
                    firstColumn = BinaryFieldCodec.ReadRelative14(tokens, pos + 5, baseColumn, tokens[pos + 6]);
                    if (firstRow == row && firstColumn == column) {
                        return true;
                    }
                }
                pos += 7;
                break;
            case 45: case 77: case 109:
                if (checkCells) {
                    firstRow = BinaryFieldCodec.ReadRelative20(tokens, pos + 1, baseRow, tokens[pos + 10]);
                    lastRow = BinaryFieldCodec.ReadRelative20(tokens, pos + 5, baseRow, tokens[pos + 12]);
                    firstColumn = BinaryFieldCodec.ReadRelative14(tokens, pos + 9, baseColumn, tokens[pos + 10]);
                    lastColumn = BinaryFieldCodec.ReadRelative14(tokens, pos + 11, baseColumn, tokens[pos + 12]);
                    if (row >= firstRow && row <= lastRow && column >= firstColumn && column <= lastColumn) {
                        return true;
                    }
                }
                pos += 13;
                break;
            default:
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true as soon as a token refers to a sheet marked in changedSheets or to a name
    /// marked true in changedNames, and false at the end of the stream or at an unlisted tag. Plain
    /// cell and area tokens, which carry no sheet field, never make it return true.
    /// </summary>
    internal static bool HasLiveReference(byte[] tokens, int start, int end, Workbook3 workbook, Hashtable changedSheets, Hashtable changedNames) {
        int pos = start;
        int limit = end;
        if (pos == -1) {
            pos = 4;
            limit = BitConverter.ToInt32(tokens, 0) + pos;
        }
        // sheetRef is set before each use, so its value never carries over from an earlier token.
        int sheetRef = 0;
        while (pos < limit) {
            int nameIndex;
            object flag;
            switch (tokens[pos]) {
            case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12:
            case 13: case 14: case 15: case 16: case 17: case 18: case 19: case 20: case 21: case 22:
                pos++;
                break;
            case 23:
                pos += BitConverter.ToUInt16(tokens, pos + 1) * 2 + 3;
                break;
            case 24:
                if (tokens[pos + 1] == 25) {
                    int tableSheet = BitConverter.ToUInt16(tokens, pos + 2);
                    // The values are compared as objects, so only the LocaleConstants.MinusOne
                    // instance itself counts as "not changed"; a different boxed value equal to it
                    // still makes the method return true.
                    if (changedSheets[tableSheet] != null && changedSheets[tableSheet] != LocaleConstants.MinusOne) {
                        return true;
                    }
                    pos += 14;
                } else if (tokens[pos + 1] == 29) {
                    pos += 6;
                } else {
                    pos++;
                }
                break;
            case 25:
                if (tokens[pos + 1] == 4) {
                    pos += BitConverter.ToUInt16(tokens, pos + 2) * 2 + 6;
                } else {
                    pos += 4;
                }
                break;
            case 28: case 29:
                pos += 2;
                break;
            case 30: case 33: case 41: case 65: case 73: case 97: case 105:
                pos += 3;
                break;
            case 34: case 66: case 98:
                pos += 4;
                break;
            case 1: case 2: case 36: case 38: case 39: case 40: case 42: case 44: case 68: case 70:
            case 71: case 72: case 74: case 76: case 100: case 102: case 103: case 104: case 106: case 108:
                pos += 7;
                break;
            case 31:
                pos += 9;
                break;
            case 37: case 43: case 45: case 69: case 75: case 77: case 101: case 107: case 109:
                pos += 13;
                break;
            case 32: case 64: case 96:
                pos += 15;
                break;
            // A changedNames value must be a bool when present, since it is unboxed with a cast; a
            // missing key counts as unchanged. Indices are 1-based in the token.
            case 35: case 67: case 99:
                nameIndex = BitConverter.ToUInt16(tokens, pos + 1) - 1;
                flag = changedNames[nameIndex];
                if (flag != null && (bool)flag) {
                    return true;
                }
                pos += 5;
                break;
            // The 57 group carries a sheet reference at +1 and a 1-based name index at +3. The
            // sheet is tested first, and the name only when bzow(sheetRef) equals the workbook's
            // bcwr().
            case 57: case 89: case 121:
                sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                if (changedSheets[sheetRef] != null && changedSheets[sheetRef] != LocaleConstants.MinusOne) {
                    return true;
                }
                if (workbook.bcwl().bzow(sheetRef) == workbook.bcwr()) {
                    nameIndex = BitConverter.ToUInt16(tokens, pos + 3) - 1;
                    flag = changedNames[nameIndex];
                    if (flag != null && (bool)flag) {
                        return true;
                    }
                }
                pos += 7;
                break;
            // These 9-byte tokens carry a sheet reference at +1, and only that reference is
            // checked against changedSheets.
            case 58: case 60: case 90: case 92: case 122: case 124:
                sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                if (changedSheets[sheetRef] != null && changedSheets[sheetRef] != LocaleConstants.MinusOne) {
                    return true;
                }
                pos += 9;
                break;
            // The 15-byte forms with a sheet field are checked the same way; 32, 64 and 96, also
            // 15 bytes, are stepped over without a check.
            case 59: case 61: case 91: case 93: case 123: case 125:
                sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                if (changedSheets[sheetRef] != null && changedSheets[sheetRef] != LocaleConstants.MinusOne) {
                    return true;
                }
                pos += 15;
                break;
            default:
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Sets usedNames[index] to true for every name token in the stream whose index usedNames
    /// already holds, so the caller seeds the table with the names it wants to learn about and
    /// reads back which became true. Indices not in the table are ignored and no key is added. The
    /// walk ends at the first unlisted tag.
    /// </summary>
    internal static void MarkReferencedLabels(byte[] tokens, int start, int end, Hashtable usedNames, Workbook3 workbook) {
        int pos = start;
        int limit = end;
        if (pos == -1) {
            pos = 4;
            limit = BitConverter.ToInt32(tokens, 0) + pos;
        }
        while (pos < limit) {
            int nameIndex;
            switch (tokens[pos]) {
            case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12:
            case 13: case 14: case 15: case 16: case 17: case 18: case 19: case 20: case 21: case 22:
                pos++;
                break;
            case 23:
                pos += BitConverter.ToUInt16(tokens, pos + 1) * 2 + 3;
                break;
            case 24:
                if (tokens[pos + 1] == 25) {
                    pos += 14;
                } else if (tokens[pos + 1] == 29) {
                    pos += 6;
                } else {
                    pos++;
                }
                break;
            case 25:
                if (tokens[pos + 1] == 4) {
                    pos += BitConverter.ToUInt16(tokens, pos + 2) * 2 + 6;
                } else {
                    pos += 4;
                }
                break;
            case 28: case 29:
                pos += 2;
                break;
            case 30: case 33: case 41: case 65: case 73: case 97: case 105:
                pos += 3;
                break;
            case 34: case 66: case 98:
                pos += 4;
                break;
            case 1: case 2: case 36: case 38: case 39: case 40: case 42: case 44: case 68: case 70:
            case 71: case 72: case 74: case 76: case 100: case 102: case 103: case 104: case 106: case 108:
                pos += 7;
                break;
            case 31: case 58: case 60: case 90: case 92: case 122: case 124:
                pos += 9;
                break;
            case 37: case 43: case 45: case 69: case 75: case 77: case 101: case 107: case 109:
                pos += 13;
                break;
            case 32: case 59: case 61: case 64: case 91: case 93: case 96: case 123: case 125:
                pos += 15;
                break;
            case 35: case 67: case 99:
                // The stored index is 1-based: a stored 3 marks key 2, and only when that key
                // already exists.
                nameIndex = BitConverter.ToUInt16(tokens, pos + 1) - 1;
                if (usedNames[nameIndex] != null) {
                    usedNames[nameIndex] = true;
                }
                pos += 5;
                break;
            case 57: case 89: case 121:
                int sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                // For the 57 group the name counts only when the bpbc of the entry bcwl() returns
                // for the sheet reference equals bcwr().
                if (workbook.bcwl()[sheetRef].bpbc == workbook.bcwr()) {
                    nameIndex = BitConverter.ToUInt16(tokens, pos + 3) - 1;
                    if (usedNames[nameIndex] != null) {
                        usedNames[nameIndex] = true;
                    }
                }
                pos += 7;
                break;
            default:
                return;
            }
        }
    }

    /// <summary>
    /// Rewrites the 1-based name indices in the tokens through nameMap, which maps old 0-based
    /// indices to new 0-based ones as boxed ints. Tokens whose index is not mapped keep it, and the
    /// walk ends at the first unlisted tag.
    /// </summary>
    internal static void RemapLabelIndices(byte[] tokens, int start, int end, Hashtable nameMap, Workbook3 workbook) {
        // A null or empty map changes nothing, so the stream is not walked at all.
        if (nameMap == null || nameMap.Count == 0) {
            return;
        }
        int pos = start;
        int limit = end;
        if (pos == -1) {
            pos = 4;
            limit = BitConverter.ToInt32(tokens, 0) + pos;
        }
        while (pos < limit) {
            int nameIndex, newIndex;
            switch (tokens[pos]) {
            case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12:
            case 13: case 14: case 15: case 16: case 17: case 18: case 19: case 20: case 21: case 22:
                pos++;
                break;
            case 23:
                pos += BitConverter.ToUInt16(tokens, pos + 1) * 2 + 3;
                break;
            case 24:
                if (tokens[pos + 1] == 25) {
                    pos += 14;
                } else if (tokens[pos + 1] == 29) {
                    pos += 6;
                } else {
                    pos++;
                }
                break;
            case 25:
                if (tokens[pos + 1] == 4) {
                    pos += BitConverter.ToUInt16(tokens, pos + 2) * 2 + 6;
                } else {
                    pos += 4;
                }
                break;
            case 28: case 29:
                pos += 2;
                break;
            case 30: case 33: case 41: case 65: case 73: case 97: case 105:
                pos += 3;
                break;
            case 34: case 66: case 98:
                pos += 4;
                break;
            case 1: case 2: case 36: case 38: case 39: case 40: case 42: case 44: case 68: case 70:
            case 71: case 72: case 74: case 76: case 100: case 102: case 103: case 104: case 106: case 108:
                pos += 7;
                break;
            case 31: case 58: case 60: case 90: case 92: case 122: case 124:
                pos += 9;
                break;
            case 37: case 43: case 45: case 69: case 75: case 77: case 101: case 107: case 109:
                pos += 13;
                break;
            case 32: case 59: case 61: case 64: case 91: case 93: case 96: case 123: case 125:
                pos += 15;
                break;
            case 35: case 67: case 99:
                // The index is read, mapped and written back 1-based: a stored 5 is key 4, and a
                // mapping of 4 to 2 writes 3.
                nameIndex = BitConverter.ToUInt16(tokens, pos + 1) - 1;
                if (nameMap[nameIndex] != null) {
                    newIndex = (int)nameMap[nameIndex];
                    // A map entry equal to the old index or below zero leaves the token untouched,
                    // so a negative value can mean "keep as is".
                    if (newIndex != nameIndex && newIndex >= 0) {
                        Array.Copy(BitConverter.GetBytes((ushort)(newIndex + 1)), 0, tokens, pos + 1, 2);
                    }
                }
                pos += 5;
                break;
            // In the 57 group the name index sits at +3, after the 2-byte sheet reference, and is
            // remapped only when bzow(sheetRef) equals bcwr().
            case 57: case 89: case 121:
                nameIndex = BitConverter.ToUInt16(tokens, pos + 3) - 1;
                int sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                if (nameMap[nameIndex] != null && workbook.bcwl().bzow(sheetRef) == workbook.bcwr()) {
                    newIndex = (int)nameMap[nameIndex];
                    if (newIndex != nameIndex && newIndex >= 0) {
                        Array.Copy(BitConverter.GetBytes((ushort)(newIndex + 1)), 0, tokens, pos + 3, 2);
                    }
                }
                pos += 7;
                break;
            default:
                return;
            }
        }
    }

    /// <summary>
    /// Turns the position-relative 44 and 45 groups into the plain 36 and 37 groups by clearing bit
    /// 8 of the tag, and rewrites each flagged row and column field through BinaryFieldCodec with
    /// baseRow and baseColumn as the base. Other listed tokens are stepped over, and the walk ends
    /// at the first unlisted tag.
    /// </summary>
    internal static void ClearShortFormFlags(byte[] tokens, int start, int end, int baseRow, int baseColumn) {
        int pos = start;
        int limit = end;
        if (pos == -1) {
            pos = 4;
            limit = BitConverter.ToUInt16(tokens, 0) + pos;
        }
        while (pos < limit) {
            byte flags;
            int row, column;
            switch (tokens[pos]) {
            case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12:
            case 13: case 14: case 15: case 16: case 17: case 18: case 19: case 20: case 21: case 22:
                pos++;
                break;
            case 23:
                pos += BitConverter.ToUInt16(tokens, pos + 1) * 2 + 3;
                break;
            case 25:
                if (tokens[pos + 1] == 4) {
                    pos += BitConverter.ToUInt16(tokens, pos + 2) * 2 + 6;
                } else {
                    pos += 4;
                }
                break;
            case 28: case 29:
                pos += 2;
                break;
            case 30: case 33: case 41: case 65: case 73: case 97: case 105:
                pos += 3;
                break;
            case 34: case 66: case 98:
                pos += 4;
                break;
            case 35: case 67: case 99:
                pos += 5;
                break;
            case 1: case 2: case 36: case 38: case 39: case 40: case 42: case 57: case 68: case 70:
            case 71: case 72: case 74: case 89: case 100: case 102: case 103: case 104: case 106: case 121:
                pos += 7;
                break;
            case 31: case 58: case 60: case 90: case 92: case 122: case 124:
                pos += 9;
                break;
            case 37: case 43: case 69: case 75: case 101: case 107:
                pos += 13;
                break;
            case 32: case 59: case 61: case 64: case 91: case 93: case 96: case 123: case 125:
                pos += 15;
                break;
            case 44: case 76: case 108:
                // Clearing bit 8 maps 44 to 36, 76 to 68 and 108 to 100; the token size of 7 bytes
                // is unchanged, so the walk stays aligned.
                tokens[pos] &= 247;
                flags = tokens[pos + 6];
                // Each field is read against baseRow or baseColumn and written back with the same
                // base and both write flags false; only fields whose flag bit is set are
                // rewritten.
                if (PayloadRouter.HasHighFlag(flags)) {
                    row = BinaryFieldCodec.ReadRelative20(tokens, pos + 1, baseRow, flags);
                    BinaryFieldCodec.WriteRelative32(tokens, pos + 1, row, baseRow, false, false);
                }
                if (PayloadRouter.HasSecondFlag(flags)) {
                    column = BinaryFieldCodec.ReadRelative14(tokens, pos + 5, baseColumn, flags);
                    BinaryFieldCodec.WriteRelative14(tokens, pos + 5, column, baseColumn, false, false);
                }
                pos += 7;
                break;
            case 45: case 77: case 109:
                // Clearing bit 8 maps 45 to 37, 77 to 69 and 109 to 101; the first corner's flags
                // sit in byte +10 and the last corner's in byte +12.
                tokens[pos] &= 247;
                flags = tokens[pos + 10];
                if (PayloadRouter.HasHighFlag(flags)) {
                    row = BinaryFieldCodec.ReadRelative20(tokens, pos + 1, baseRow, flags);
                    BinaryFieldCodec.WriteRelative32(tokens, pos + 1, row, baseRow, false, false);
                }
                if (PayloadRouter.HasSecondFlag(flags)) {
                    column = BinaryFieldCodec.ReadRelative14(tokens, pos + 9, baseColumn, flags);
                    BinaryFieldCodec.WriteRelative14(tokens, pos + 9, column, baseColumn, false, false);
                }
                flags = tokens[pos + 12];
                if (PayloadRouter.HasHighFlag(flags)) {
                    row = BinaryFieldCodec.ReadRelative20(tokens, pos + 5, baseRow, flags);
                    BinaryFieldCodec.WriteRelative32(tokens, pos + 5, row, baseRow, false, false);
                }
                if (PayloadRouter.HasSecondFlag(flags)) {
                    column = BinaryFieldCodec.ReadRelative14(tokens, pos + 11, baseColumn, flags);
                    BinaryFieldCodec.WriteRelative14(tokens, pos + 11, column, baseColumn, false, false);
                }
                pos += 13;
                break;
            default:
                return;
            }
        }
    }

    /// <summary>
    /// Moves row fields by delta for references at or below range.bhlw whose columns lie within
    /// range.bhly..range.bhlz, leaving references in other columns as they are. Single cells need
    /// their own column inside that span, and areas need both column ends inside it. enabled gates
    /// the plain groups, and the 58 and 59 groups depend on the sheet check. Nothing is marked
    /// removed here.
    /// </summary>
    internal static void ShiftRangeStarts(CellRange6 range, int delta, Worksheet3 sheet, bool enabled, byte[] tokens, int start, int end) {
        // A zero delta would change nothing, so the stream is not walked.
        if (delta == 0) {
            return;
        }
        int pos = start;
        int limit = end;
        if (pos == -1) {
            pos = 4;
            limit = BitConverter.ToInt32(tokens, 0) + pos;
        }
        while (pos < limit) {
            int row, column, lastColumn, sheetRef;
            switch (tokens[pos]) {
            // Tags 1, 2 and the 36 group share this layout. With range.bhlw 10, columns 2..5 and
            // delta 3, a cell at row 12, column 3 moves to row 15, while one at row 12, column 7
            // stays; the row is not clamped here.
            case 1: case 2: case 36: case 68: case 100:
                if (enabled) {
                    row = BitConverter.ToInt32(tokens, pos + 1);
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 5);
                    if (row >= range.bhlw && column >= range.bhly && column <= range.bhlz) {
                        row += delta;
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 1, row, 0, false, false);
                    }
                }
                pos += 7;
                break;
            case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12:
            case 13: case 14: case 15: case 16: case 17: case 18: case 19: case 20: case 21: case 22:
                pos++;
                break;
            case 23:
                pos += BitConverter.ToUInt16(tokens, pos + 1) * 2 + 3;
                break;
            case 25:
                if (tokens[pos + 1] == 4) {
                    pos += BitConverter.ToUInt16(tokens, pos + 2) * 2 + 6;
                } else {
                    pos += 4;
                }
                break;
            case 28: case 29:
                pos += 2;
                break;
            case 30: case 33: case 41: case 65: case 73: case 97: case 105:
                pos += 3;
                break;
            case 34: case 66: case 98:
                pos += 4;
                break;
            case 35: case 67: case 99:
                pos += 5;
                break;
            case 38: case 39: case 40: case 42: case 44: case 57: case 70: case 71: case 72:
            case 74: case 76: case 89: case 102: case 103: case 104: case 106: case 108: case 121:
                pos += 7;
                break;
            case 31: case 60: case 92: case 124:
                pos += 9;
                break;
            case 43: case 45: case 75: case 77: case 107: case 109:
                pos += 13;
                break;
            case 32: case 61: case 64: case 93: case 96: case 125:
                pos += 15;
                break;
            // An area moves only when its columns lie within the range's columns. Each row end at
            // or below range.bhlw moves on its own, and only the last row is clamped at 1048575.
            case 37: case 69: case 101:
                if (enabled) {
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 9);
                    lastColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 11);
                    if (range.bhly <= column && range.bhlz >= lastColumn) {
                        row = BitConverter.ToInt32(tokens, pos + 1);
                        if (row >= range.bhlw) {
                            row += delta;
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 1, row, 0, false, false);
                        }
                        row = BitConverter.ToInt32(tokens, pos + 5);
                        if (row >= range.bhlw) {
                            row += delta;
                            if (row > 1048575) {
                                row = 1048575;
                            }
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 5, row, 0, false, false);
                        }
                    }
                }
                pos += 13;
                break;
            // The same single-cell rule applies to 58-group references to this sheet, with the row
            // at +3 and the column at +7.
            case 58: case 90: case 122:
                sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                if (sheet.workbook.bcwl().bzou(sheetRef, sheet)) {
                    row = BitConverter.ToInt32(tokens, pos + 3);
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 7);
                    if (row >= range.bhlw && column >= range.bhly && column <= range.bhlz) {
                        row += delta;
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 3, row, 0, false, false);
                    }
                }
                pos += 9;
                break;
            // 59-group areas follow the 37-group rule, with rows at +3 and +7 and columns at +11
            // and +13.
            case 59: case 91: case 123:
                sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                if (sheet.workbook.bcwl().bzou(sheetRef, sheet)) {
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 11);
                    lastColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 13);
                    if (range.bhly <= column && range.bhlz >= lastColumn) {
                        row = BitConverter.ToInt32(tokens, pos + 3);
                        if (row >= range.bhlw) {
                            row += delta;
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 3, row, 0, false, false);
                        }
                        row = BitConverter.ToInt32(tokens, pos + 7);
                        if (row >= range.bhlw) {
                            row += delta;
                            if (row > 1048575) {
                                row = 1048575;
                            }
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 7, row, 0, false, false);
                        }
                    }
                }
                pos += 15;
                break;
            default:
                return;
            }
        }
    }

    /// <summary>
    /// Reverses ShiftRangeStarts for rows removed from range.bhlw..range.bhlx within the columns
    /// range.bhly..range.bhlz: references below the block move up by delta, single cells inside it
    /// are marked removed, and areas are cut or moved through SplitOffsetRange. enabled gates the
    /// plain groups, and the 58 and 59 groups depend on the sheet check.
    /// </summary>
    internal static void ShiftRangeEnds(CellRange6 range, int delta, Worksheet3 sheet, bool enabled, byte[] tokens, int start, int end) {
        if (delta == 0) {
            return;
        }
        int pos = start;
        int limit = end;
        if (pos == -1) {
            pos = 4;
            limit = BitConverter.ToInt32(tokens, 0) + pos;
        }
        while (pos < limit) {
            int row, column, lastRow, lastColumn, sheetRef;
            bool changed, removed;
            CellRange6 area;
            switch (tokens[pos]) {
            // Tags 1 and 2 move up by delta whenever the row is at or below range.bhlw and the
            // column is in range; they are never marked removed, even when the row lies inside the
            // block.
            case 1: case 2:
                if (enabled) {
                    row = BitConverter.ToInt32(tokens, pos + 1);
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 5);
                    if (row >= range.bhlw && column >= range.bhly && column <= range.bhlz) {
                        row -= delta;
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 1, row, 0, false, false);
                    }
                }
                pos += 7;
                break;
            case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12:
            case 13: case 14: case 15: case 16: case 17: case 18: case 19: case 20: case 21: case 22:
                pos++;
                break;
            case 23:
                pos += BitConverter.ToUInt16(tokens, pos + 1) * 2 + 3;
                break;
            case 25:
                if (tokens[pos + 1] == 4) {
                    pos += BitConverter.ToUInt16(tokens, pos + 2) * 2 + 6;
                } else {
                    pos += 4;
                }
                break;
            case 28: case 29:
                pos += 2;
                break;
            case 30: case 33: case 41: case 65: case 73: case 97: case 105:
                pos += 3;
                break;
            case 34: case 66: case 98:
                pos += 4;
                break;
            case 35: case 67: case 99:
                pos += 5;
                break;
            case 38: case 39: case 40: case 42: case 44: case 57: case 70: case 71: case 72:
            case 74: case 76: case 89: case 102: case 103: case 104: case 106: case 108: case 121:
                pos += 7;
                break;
            case 31: case 60: case 92: case 124:
                pos += 9;
                break;
            case 43: case 45: case 75: case 77: case 107: case 109:
                pos += 13;
                break;
            case 32: case 61: case 64: case 93: case 96: case 125:
                pos += 15;
                break;
            // With range rows 10..12 and delta 3, a cell at row 15 in range columns moves to 12,
            // while one at row 11 gains 6 on its tag; rows above 10 or columns outside the range
            // stay.
            case 36: case 68: case 100:
                if (enabled) {
                    row = BitConverter.ToInt32(tokens, pos + 1);
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 5);
                    if (column >= range.bhly && column <= range.bhlz) {
                        if (row > range.bhlx) {
                            row -= delta;
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 1, row, 0, false, false);
                        } else if (row >= range.bhlw) {
                            tokens[pos] = (byte)(tokens[pos] + 6);
                        }
                    }
                }
                pos += 7;
                break;
            case 37: case 69: case 101:
                if (enabled) {
                    row = BitConverter.ToInt32(tokens, pos + 1);
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 9);
                    lastRow = BitConverter.ToInt32(tokens, pos + 5);
                    lastColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 11);
                    // SplitOffsetRange decides whether the area is removed, left alone or
                    // reshaped; on a change the rows are written only when they differ, and the
                    // columns are always written.
                    area = SplitOffsetRange(range, delta, row, column, lastRow, lastColumn, out changed, out removed);
                    if (removed) {
                        tokens[pos] = (byte)(tokens[pos] + 6);
                    } else if (changed) {
                        if (area.bhlw != row) {
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 1, area.bhlw, 0, false, false);
                        }
                        if (area.bhlx != lastRow) {
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 5, area.bhlx, 0, false, false);
                        }
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 9, area.bhly, 0, false, false);
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 11, area.bhlz, 0, false, false);
                    }
                }
                pos += 13;
                break;
            // Same as the 36 group for this sheet's 58-group references, except that removal adds
            // 2 to the tag.
            case 58: case 90: case 122:
                sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                if (sheet.workbook.bcwl().bzou(sheetRef, sheet)) {
                    row = BitConverter.ToInt32(tokens, pos + 3);
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 7);
                    if (column >= range.bhly && column <= range.bhlz) {
                        if (row > range.bhlx) {
                            row -= delta;
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 3, row, 0, false, false);
                        } else if (row >= range.bhlw) {
                            tokens[pos] = (byte)(tokens[pos] + 2);
                        }
                    }
                }
                pos += 9;
                break;
            // 59-group areas on this sheet go through SplitOffsetRange like the 37 group, and
            // removal adds 2.
            case 59: case 91: case 123:
                sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                if (sheet.workbook.bcwl().bzou(sheetRef, sheet)) {
                    row = BitConverter.ToInt32(tokens, pos + 3);
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 11);
                    lastRow = BitConverter.ToInt32(tokens, pos + 7);
                    lastColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 13);
                    area = SplitOffsetRange(range, delta, row, column, lastRow, lastColumn, out changed, out removed);
                    if (removed) {
                        tokens[pos] = (byte)(tokens[pos] + 2);
                    } else if (changed) {
                        if (area.bhlw != row) {
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 3, area.bhlw, 0, false, false);
                        }
                        if (area.bhlx != lastRow) {
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 7, area.bhlx, 0, false, false);
                        }
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 11, area.bhly, 0, false, false);
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 13, area.bhlz, 0, false, false);
                    }
                }
                pos += 15;
                break;
            default:
                return;
            }
        }
    }

    /// <summary>
    /// Moves column fields by delta for references in the rows range.bhlw..range.bhlx at or right
    /// of range.bhly, the column counterpart of ShiftRangeStarts. enabled gates the plain groups,
    /// the 58 and 59 groups depend on the sheet check, and nothing is marked removed. anchorRow,
    /// anchorColumn, targetRow and targetColumn are not read by this body.
    /// </summary>
    internal static void ShiftRangeColumns(CellRange6 range, int delta, Worksheet3 sheet, bool enabled, byte[] tokens, int start, int end, int anchorRow, int anchorColumn, int targetRow, int targetColumn) {
        int pos = start;
        int limit = end;
        if (pos == -1) {
            pos = 4;
            limit = BitConverter.ToInt32(tokens, 0) + pos;
        }
        while (pos < limit) {
            int row, lastRow, column, sheetRef;
            switch (tokens[pos]) {
            case 1: case 2: case 36: case 68: case 100:
                if (enabled) {
                    row = BitConverter.ToInt32(tokens, pos + 1);
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 5);
                    // With range rows 4..8, range.bhly 2 and delta 3, a cell at row 5, column 6
                    // moves to column 9; one at row 9 or column 1 stays, and the single-cell forms
                    // are not clamped.
                    if (row >= range.bhlw && row <= range.bhlx && column >= range.bhly) {
                        column += delta;
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 5, column, 0, false, false);
                    }
                }
                pos += 7;
                break;
            case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12:
            case 13: case 14: case 15: case 16: case 17: case 18: case 19: case 20: case 21: case 22:
                pos++;
                break;
            case 23:
                pos += BitConverter.ToUInt16(tokens, pos + 1) * 2 + 3;
                break;
            case 25:
                if (tokens[pos + 1] == 4) {
                    pos += BitConverter.ToUInt16(tokens, pos + 2) * 2 + 6;
                } else {
                    pos += 4;
                }
                break;
            case 28: case 29:
                pos += 2;
                break;
            case 30: case 33: case 41: case 65: case 73: case 97: case 105:
                pos += 3;
                break;
            case 34: case 66: case 98:
                pos += 4;
                break;
            case 35: case 67: case 99:
                pos += 5;
                break;
            case 38: case 39: case 40: case 42: case 44: case 57: case 70: case 71: case 72:
            case 74: case 76: case 89: case 102: case 103: case 104: case 106: case 108: case 121:
                pos += 7;
                break;
            case 31: case 60: case 92: case 124:
                pos += 9;
                break;
            case 43: case 45: case 75: case 77: case 107: case 109:
                pos += 13;
                break;
            case 32: case 61: case 64: case 93: case 96: case 125:
                pos += 15;
                break;
            case 37: case 69: case 101:
                if (enabled) {
                    row = BitConverter.ToInt32(tokens, pos + 1);
                    // For an area only the first row is checked against the range's rows; each
                    // column end at or right of range.bhly then moves by delta and is clamped at
                    // 16383.
                    if (range.bhlw <= row && range.bhlx >= row) {
                        column = BinaryFieldCodec.ReadUInt14(tokens, pos + 9);
                        if (column >= range.bhly) {
                            column += delta;
                            if (column > 16383) {
                                column = 16383;
                            }
                            BinaryFieldCodec.WriteRelative14(tokens, pos + 9, column, 0, false, false);
                        }
                        column = BinaryFieldCodec.ReadUInt14(tokens, pos + 11);
                        if (column >= range.bhly) {
                            column += delta;
                            if (column > 16383) {
                                column = 16383;
                            }
                            BinaryFieldCodec.WriteRelative14(tokens, pos + 11, column, 0, false, false);
                        }
                    }
                }
                pos += 13;
                break;
            case 58: case 90: case 122:
                sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                if (sheet.workbook.bcwl().bzou(sheetRef, sheet)) {
                    row = BitConverter.ToInt32(tokens, pos + 3);
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 7);
                    if (row >= range.bhlw && row <= range.bhlx && column >= range.bhly) {
                        column += delta;
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 7, column, 0, false, false);
                    }
                }
                pos += 9;
                break;
            case 59: case 91: case 123:
                sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                if (sheet.workbook.bcwl().bzou(sheetRef, sheet)) {
                    row = BitConverter.ToInt32(tokens, pos + 3);
                    lastRow = BitConverter.ToUInt16(tokens, pos + 7);
                    // For 59-group areas both the first row and the value read at +7 must lie
                    // within the range's rows before the column ends move.
                    if (range.bhlw <= row && range.bhlx >= lastRow) {
                        column = BinaryFieldCodec.ReadUInt14(tokens, pos + 11);
                        if (column >= range.bhly) {
                            column += delta;
                            if (column > 16383) {
                                column = 16383;
                            }
                            BinaryFieldCodec.WriteRelative14(tokens, pos + 11, column, 0, false, false);
                        }
                        column = BinaryFieldCodec.ReadUInt14(tokens, pos + 13);
                        if (column >= range.bhly) {
                            column += delta;
                            if (column > 16383) {
                                column = 16383;
                            }
                            BinaryFieldCodec.WriteRelative14(tokens, pos + 13, column, 0, false, false);
                        }
                    }
                }
                pos += 15;
                break;
            default:
                return;
            }
        }
    }

    /// <summary>
    /// Works out how a deletion of rows range.bhlw..range.bhlx, limited to columns
    /// range.bhly..range.bhlz, changes the area firstRow..lastRow by firstColumn..lastColumn.
    /// removed means the area is wholly inside the deleted block; changed means the returned
    /// corners (bhlw, bhlx as rows, bhly, bhlz as columns) replace the area's; neither means keep
    /// it. The area is cut to the part outside the block's columns when the block covers only some
    /// of its columns, and shifted or shortened by delta when the block covers all of them.
    /// </summary>
    internal static CellRange6 SplitOffsetRange(CellRange6 range, int delta, int firstRow, int firstColumn, int lastRow, int lastColumn, out bool changed, out bool removed) {
        CellRange6 result = default(CellRange6);
        changed = false;
        removed = false;
        // The block starts right of the area, so the area is untouched.
        if (range.bhly > lastColumn) {
            return result;
        }
        // The block starts inside the area's columns: when the block's rows cover the area's rows,
        // the area keeps only its columns left of the block, otherwise it stays as it is.
        if (range.bhly > firstColumn) {
            if (range.bhlw <= firstRow && range.bhlx >= lastRow) {
                changed = true;
                result.bhlw = firstRow;
                result.bhlx = lastRow;
                result.bhly = firstColumn;
                result.bhlz = range.bhly - 1;
                return result;
            }
        } else {
            // The block ends left of the area, so the area is untouched.
            if (range.bhlz < firstColumn) {
                return result;
            }
            // The block covers the area's left columns but not all of them: when its rows cover
            // the area's, the area keeps only the columns right of the block.
            if (range.bhlz < lastColumn) {
                if (range.bhlw <= firstRow && range.bhlx >= lastRow) {
                    changed = true;
                    result.bhlw = firstRow;
                    result.bhlx = lastRow;
                    result.bhly = range.bhlz + 1;
                    result.bhlz = lastColumn;
                    return result;
                }
            } else {
                // From here the block covers every column of the area. A block entirely above the
                // area moves it up: with block rows 10..12, delta 3 and area rows 15..20, the
                // result is 12..17.
                if (range.bhlx < firstRow) {
                    changed = true;
                    result.bhlw = firstRow - delta;
                    result.bhlx = lastRow - delta;
                    result.bhly = firstColumn;
                    result.bhlz = lastColumn;
                    return result;
                }
                // The block ends inside the area. For area rows 8..20, block 10..12 and delta 3
                // the first row stays 8 and the last becomes 17; for area rows 11..20 the first
                // becomes 12 + 1 - 3 = 10.
                if (range.bhlx < lastRow) {
                    changed = true;
                    if (range.bhlw <= firstRow) {
                        result.bhlw = range.bhlx + 1 - delta;
                    } else {
                        result.bhlw = firstRow;
                    }
                    result.bhlx = lastRow - delta;
                    result.bhly = firstColumn;
                    result.bhlz = lastColumn;
                    return result;
                }
                // The block covers the area's rows at both ends, so the whole area is deleted.
                if (range.bhlw <= firstRow) {
                    removed = true;
                    return result;
                }
                // The block starts inside the area and runs past its end, so the area keeps only
                // the rows above the block: area 8..12 with block 10..15 becomes 8..9.
                if (range.bhlw <= lastRow) {
                    changed = true;
                    result.bhlw = firstRow;
                    result.bhlx = range.bhlw - 1;
                    result.bhly = firstColumn;
                    result.bhlz = lastColumn;
                    return result;
                }
            }
        }
        // The block lies below the area, so result stays default and both flags stay false.
        return result;
    }

    /// <summary>
    /// The column counterpart of SplitOffsetRange: it works out how a deletion of columns
    /// range.bhly..range.bhlz, limited to rows range.bhlw..range.bhlx, changes the area. An area
    /// whose rows the block covers only in part is cut to the rows outside it; an area whose rows
    /// are fully covered is shifted left or shortened by delta, or reported removed when the block
    /// covers all its columns too.
    /// </summary>
    internal static CellRange6 SplitOffsetRangeBack(CellRange6 range, int delta, int firstRow, int firstColumn, int lastRow, int lastColumn, out bool changed, out bool removed) {
        CellRange6 result = default(CellRange6);
        changed = false;
        removed = false;
        // The block starts below the area, so the area is untouched.
        if (range.bhlw > lastRow) {
            return result;
        }
        // The block starts inside the area's rows: when it covers the area's last row and all its
        // columns, the area keeps only the rows above the block.
        if (range.bhlw > firstRow) {
            if (range.bhlx >= lastRow && range.bhly <= firstColumn && range.bhlz >= lastColumn) {
                changed = true;
                result.bhlw = firstRow;
                result.bhlx = range.bhlw - 1;
                result.bhly = firstColumn;
                result.bhlz = lastColumn;
                return result;
            }
        } else {
            if (range.bhlx < firstRow) {
                return result;
            }
            // The block ends inside the area's rows: when it covers all the area's columns, the
            // area keeps only the rows below the block.
            if (range.bhlx < lastRow) {
                if (range.bhly <= firstColumn && range.bhlz >= lastColumn) {
                    changed = true;
                    result.bhlw = range.bhlx + 1;
                    result.bhlx = lastRow;
                    result.bhly = firstColumn;
                    result.bhlz = lastColumn;
                    return result;
                }
            } else {
                // From here the block covers every row of the area. A block left of the area moves
                // it: with block columns 4..6, delta 3 and area columns 8..10, the result is
                // columns 5..7.
                if (range.bhlz < firstColumn) {
                    changed = true;
                    result.bhlw = firstRow;
                    result.bhlx = lastRow;
                    result.bhly = firstColumn - delta;
                    result.bhlz = lastColumn - delta;
                    return result;
                }
                // The block ends inside the area's columns. For area columns 2..10, block 4..6 and
                // delta 3, the first column stays 2 and the last becomes 7; for area columns 5..10
                // the first becomes 6 + 1 - 3 = 4.
                if (range.bhlz < lastColumn) {
                    changed = true;
                    result.bhlw = firstRow;
                    result.bhlx = lastRow;
                    if (range.bhly <= firstColumn) {
                        result.bhly = range.bhlz + 1 - delta;
                    } else {
                        result.bhly = firstColumn;
                    }
                    result.bhlz = lastColumn - delta;
                    return result;
                }
                // The block covers the area's columns at both ends, so the area is deleted.
                if (range.bhly <= firstColumn) {
                    removed = true;
                    return result;
                }
                // The block starts inside the area and runs past its right edge, so the area keeps
                // only the columns left of the block.
                if (range.bhly <= lastColumn) {
                    changed = true;
                    result.bhlw = firstRow;
                    result.bhlx = lastRow;
                    result.bhly = firstColumn;
                    result.bhlz = range.bhly - 1;
                    return result;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Reverses ShiftRangeColumns for columns removed from range.bhly..range.bhlz within the rows
    /// range.bhlw..range.bhlx: references right of the block move left by delta, single cells
    /// inside it are marked removed, and areas are cut or moved through SplitOffsetRangeBack.
    /// enabled gates the plain groups, and the 58 and 59 groups depend on the sheet check.
    /// </summary>
    internal static void ShiftRangeEndsByDelta(CellRange6 range, int delta, Worksheet3 sheet, bool enabled, byte[] tokens, int start, int end) {
        int pos = start;
        int limit = end;
        if (pos == -1) {
            pos = 4;
            limit = BitConverter.ToInt32(tokens, 0) + pos;
        }
        while (pos < limit) {
            int row, column, lastRow, lastColumn, sheetRef;
            bool changed, removed;
            CellRange6 area;
            switch (tokens[pos]) {
            // Tags 1 and 2 move left by delta whenever they lie in the range's rows at or right of
            // range.bhly; they are never marked removed, even inside the block.
            case 1: case 2:
                if (enabled) {
                    row = BitConverter.ToInt32(tokens, pos + 1);
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 5);
                    if (row >= range.bhlw && row <= range.bhlx && column >= range.bhly) {
                        column -= delta;
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 5, column, 0, false, false);
                    }
                }
                pos += 7;
                break;
            case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12:
            case 13: case 14: case 15: case 16: case 17: case 18: case 19: case 20: case 21: case 22:
                pos++;
                break;
            case 23:
                pos += BitConverter.ToUInt16(tokens, pos + 1) * 2 + 3;
                break;
            case 25:
                if (tokens[pos + 1] == 4) {
                    pos += BitConverter.ToUInt16(tokens, pos + 2) * 2 + 6;
                } else {
                    pos += 4;
                }
                break;
            case 28: case 29:
                pos += 2;
                break;
            case 30: case 33: case 41: case 65: case 73: case 97: case 105:
                pos += 3;
                break;
            case 34: case 66: case 98:
                pos += 4;
                break;
            case 35: case 67: case 99:
                pos += 5;
                break;
            case 38: case 39: case 40: case 42: case 44: case 57: case 70: case 71: case 72:
            case 74: case 76: case 89: case 102: case 103: case 104: case 106: case 108: case 121:
                pos += 7;
                break;
            case 31: case 60: case 92: case 124:
                pos += 9;
                break;
            case 43: case 45: case 75: case 77: case 107: case 109:
                pos += 13;
                break;
            case 32: case 61: case 64: case 93: case 96: case 125:
                pos += 15;
                break;
            case 36: case 68: case 100:
                if (enabled) {
                    row = BitConverter.ToInt32(tokens, pos + 1);
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 5);
                    // With range columns 4..6 and delta 3, a cell in range rows at column 9 moves
                    // to column 6, while one at column 5 gains 6 on its tag; cells outside the
                    // range rows are not touched.
                    if (row >= range.bhlw && row <= range.bhlx) {
                        if (column > range.bhlz) {
                            column -= delta;
                            BinaryFieldCodec.WriteRelative14(tokens, pos + 5, column, 0, false, false);
                        } else if (column >= range.bhly) {
                            tokens[pos] = (byte)(tokens[pos] + 6);
                        }
                    }
                }
                pos += 7;
                break;
            case 37: case 69: case 101:
                if (enabled) {
                    row = BitConverter.ToInt32(tokens, pos + 1);
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 9);
                    lastRow = BitConverter.ToInt32(tokens, pos + 5);
                    lastColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 11);
                    // An area spanning every column is left whole, so a full-row reference
                    // survives a column deletion.
                    if (column != 0 || lastColumn != 16383) {
                        area = SplitOffsetRangeBack(range, delta, row, column, lastRow, lastColumn, out changed, out removed);
                        if (removed) {
                            tokens[pos] = (byte)(tokens[pos] + 6);
                        } else if (changed) {
                            if (row != area.bhlw) {
                                BinaryFieldCodec.WriteRelative32(tokens, pos + 1, area.bhlw, 0, false, false);
                            }
                            if (lastRow != area.bhlx) {
                                BinaryFieldCodec.WriteRelative32(tokens, pos + 5, area.bhlx, 0, false, false);
                            }
                            BinaryFieldCodec.WriteRelative14(tokens, pos + 9, area.bhly, 0, false, false);
                            BinaryFieldCodec.WriteRelative14(tokens, pos + 11, area.bhlz, 0, false, false);
                        }
                    }
                }
                pos += 13;
                break;
            case 58: case 90: case 122:
                sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                if (sheet.workbook.bcwl().bzou(sheetRef, sheet)) {
                    row = BitConverter.ToInt32(tokens, pos + 3);
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 7);
                    // For this sheet's 58-group references the row and left-edge tests are checked
                    // first, and then the same move-or-mark rule as the 36 group applies, with
                    // removal adding 2.
                    if (row >= range.bhlw && row <= range.bhlx && column >= range.bhly) {
                        if (column > range.bhlz) {
                            column -= delta;
                            BinaryFieldCodec.WriteRelative14(tokens, pos + 7, column, 0, false, false);
                        } else if (column >= range.bhly) {
                            tokens[pos] = (byte)(tokens[pos] + 2);
                        }
                    }
                }
                pos += 9;
                break;
            case 59: case 91: case 123:
                sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                if (sheet.workbook.bcwl().bzou(sheetRef, sheet)) {
                    row = BitConverter.ToInt32(tokens, pos + 3);
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 11);
                    lastRow = BitConverter.ToInt32(tokens, pos + 7);
                    lastColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 13);
                    // For 59-group areas the whole-row exception and SplitOffsetRangeBack apply as
                    // in the 37 group, and removal adds 2.
                    if (column != 0 || lastColumn != 16383) {
                        area = SplitOffsetRangeBack(range, delta, row, column, lastRow, lastColumn, out changed, out removed);
                        if (removed) {
                            tokens[pos] = (byte)(tokens[pos] + 2);
                        } else if (changed) {
                            if (row != area.bhlw) {
                                BinaryFieldCodec.WriteRelative32(tokens, pos + 3, area.bhlw, 0, false, false);
                            }
                            if (lastRow != area.bhlx) {
                                BinaryFieldCodec.WriteRelative32(tokens, pos + 7, area.bhlx, 0, false, false);
                            }
                            BinaryFieldCodec.WriteRelative14(tokens, pos + 11, area.bhly, 0, false, false);
                            BinaryFieldCodec.WriteRelative14(tokens, pos + 13, area.bhlz, 0, false, false);
                        }
                    }
                }
                pos += 15;
                break;
            default:
                return;
            }
        }
    }

    /// <summary>
    /// Redirects references for a block of cells moved from source to the block starting at
    /// targetRow, targetColumn: a reference inside source keeps its place within the block, and a
    /// reference that lies inside the destination but not in source is marked removed. Areas count
    /// only when they lie wholly inside source, or wholly inside the destination. enabled gates the
    /// plain groups, and the 58 and 59 groups depend on the sheet check.
    /// </summary>
    internal static void ShiftEnclosingRanges(CellRange6 source, int targetRow, int targetColumn, Worksheet3 sheet, bool enabled, byte[] tokens, int start, int end) {
        int pos = start;
        int limit = end;
        if (pos == -1) {
            pos = 4;
            limit = BitConverter.ToInt32(tokens, 0) + pos;
        }
        // The destination has the same size as source: with source rows 2..4 and columns 1..3 and
        // target (10, 5), it spans rows 10..12 and columns 5..7.
        int targetLastRow = targetRow + source.bhlx - source.bhlw;
        int targetLastColumn = targetColumn + source.bhlz - source.bhly;
        while (pos < limit) {
            int row, column, lastRow, lastColumn, sheetRef;
            switch (tokens[pos]) {
            case 1: case 2:
                if (enabled) {
                    row = BitConverter.ToInt32(tokens, pos + 1);
                    // Tags 1 and 2 use source.bhma and source.bhmd to decide whether the row and
                    // the column fall in source, and are moved only, never marked.
                    if (source.bhma(row)) {
                        column = BinaryFieldCodec.ReadUInt14(tokens, pos + 5);
                        if (source.bhmd(column)) {
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 1, targetRow + row - source.bhlw, 0, false, false);
                            BinaryFieldCodec.WriteRelative14(tokens, pos + 5, targetColumn + column - source.bhly, 0, false, false);
                        }
                    }
                }
                pos += 7;
                break;
            case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12:
            case 13: case 14: case 15: case 16: case 17: case 18: case 19: case 20: case 21: case 22:
                pos++;
                break;
            case 23:
                pos += BitConverter.ToUInt16(tokens, pos + 1) * 2 + 3;
                break;
            case 25:
                if (tokens[pos + 1] == 4) {
                    pos += BitConverter.ToUInt16(tokens, pos + 2) * 2 + 6;
                } else {
                    pos += 4;
                }
                break;
            case 28: case 29:
                pos += 2;
                break;
            case 30: case 33: case 41: case 65: case 73: case 97: case 105:
                pos += 3;
                break;
            case 34: case 66: case 98:
                pos += 4;
                break;
            case 35: case 67: case 99:
                pos += 5;
                break;
            case 38: case 39: case 40: case 42: case 44: case 57: case 70: case 71: case 72:
            case 74: case 76: case 89: case 102: case 103: case 104: case 106: case 108: case 121:
                pos += 7;
                break;
            case 31: case 60: case 92: case 124:
                pos += 9;
                break;
            case 43: case 45: case 75: case 77: case 107: case 109:
                pos += 13;
                break;
            case 32: case 61: case 64: case 93: case 96: case 125:
                pos += 15;
                break;
            case 36: case 68: case 100:
                if (enabled) {
                    row = BitConverter.ToInt32(tokens, pos + 1);
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 5);
                    // A cell in source keeps its offset within the block: (3, 2) in the source
                    // above moves to (10 + 1, 5 + 1) = (11, 6).
                    if (row >= source.bhlw && row <= source.bhlx && column >= source.bhly && column <= source.bhlz) {
                        row = targetRow + row - source.bhlw;
                        column = targetColumn + column - source.bhly;
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 1, row, 0, false, false);
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 5, column, 0, false, false);
                    } else if (row >= targetRow && row <= targetLastRow && column >= targetColumn && column <= targetLastColumn) {
                        tokens[pos] = (byte)(tokens[pos] + 6);
                    }
                }
                pos += 7;
                break;
            case 37: case 69: case 101:
                if (enabled) {
                    row = BitConverter.ToInt32(tokens, pos + 1);
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 9);
                    lastRow = BitConverter.ToInt32(tokens, pos + 5);
                    lastColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 11);
                    // An area moves only when both corners lie inside source; an area that only
                    // overlaps source keeps its corners.
                    if (row >= source.bhlw && lastRow <= source.bhlx && column >= source.bhly && lastColumn <= source.bhlz) {
                        row = targetRow + row - source.bhlw;
                        column = targetColumn + column - source.bhly;
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 1, row, 0, false, false);
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 9, column, 0, false, false);
                        lastRow = targetRow + lastRow - source.bhlw;
                        lastColumn = targetColumn + lastColumn - source.bhly;
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 5, lastRow, 0, false, false);
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 11, lastColumn, 0, false, false);
                    } else if (row >= targetRow && lastRow <= targetLastRow && column >= targetColumn && lastColumn <= targetLastColumn) {
                        tokens[pos] = (byte)(tokens[pos] + 6);
                    }
                }
                pos += 13;
                break;
            // This sheet's 58-group references follow the single-cell rule, with removal adding 2.
            case 58: case 90: case 122:
                sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                if (sheet.workbook.bcwl().bzou(sheetRef, sheet)) {
                    row = BitConverter.ToInt32(tokens, pos + 3);
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 7);
                    if (row >= source.bhlw && row <= source.bhlx && column >= source.bhly && column <= source.bhlz) {
                        row = targetRow + row - source.bhlw;
                        column = targetColumn + column - source.bhly;
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 3, row, 0, false, false);
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 7, column, 0, false, false);
                    } else if (row >= targetRow && row <= targetLastRow && column >= targetColumn && column <= targetLastColumn) {
                        tokens[pos] = (byte)(tokens[pos] + 2);
                    }
                }
                pos += 9;
                break;
            // This sheet's 59-group areas follow the area rule, with removal adding 2.
            case 59: case 91: case 123:
                sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                if (sheet.workbook.bcwl().bzou(sheetRef, sheet)) {
                    row = BitConverter.ToInt32(tokens, pos + 3);
                    column = BinaryFieldCodec.ReadUInt14(tokens, pos + 11);
                    lastRow = BitConverter.ToInt32(tokens, pos + 7);
                    lastColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 13);
                    if (row >= source.bhlw && lastRow <= source.bhlx && column >= source.bhly && lastColumn <= source.bhlz) {
                        row = targetRow + row - source.bhlw;
                        column = targetColumn + column - source.bhly;
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 3, row, 0, false, false);
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 11, column, 0, false, false);
                        lastRow = targetRow + lastRow - source.bhlw;
                        lastColumn = targetColumn + lastColumn - source.bhly;
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 7, lastRow, 0, false, false);
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 13, lastColumn, 0, false, false);
                    } else if (row >= targetRow && lastRow <= targetLastRow && column >= targetColumn && lastColumn <= targetLastColumn) {
                        tokens[pos] = (byte)(tokens[pos] + 2);
                    }
                }
                pos += 15;
                break;
            default:
                return;
            }
        }
    }

    /// <summary>
    /// Looks only at the 44 group for a token whose top bit of byte +6 is set, whose byte +5 is
    /// zero, and whose 4-byte offset at +1 is not zero, and compares that offset with the range's
    /// rows. touched is set for every such token that passes the comparisons, while the returned
    /// value turns true only in the first branch below. Other listed tokens are stepped over, and
    /// at an unlisted tag the method returns what it has found so far.
    /// </summary>
    internal static bool RangeTouchesInstructions(byte[] tokens, int start, int end, int baseRow, int baseColumn, CellRange6 range, out bool touched) {
        int pos = start;
        int limit = end;
        if (pos == -1) {
            pos = 4;
            limit = BitConverter.ToUInt16(tokens, 0) + pos;
        }
        bool result = false;
        touched = false;
        while (pos < limit) {
            switch (tokens[pos]) {
            case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12:
            case 13: case 14: case 15: case 16: case 17: case 18: case 19: case 20: case 21: case 22:
                pos++;
                break;
            case 23:
                pos += BitConverter.ToUInt16(tokens, pos + 1) * 2 + 3;
                break;
            case 25:
                if (tokens[pos + 1] == 4) {
                    pos += BitConverter.ToUInt16(tokens, pos + 2) * 2 + 6;
                } else {
                    pos += 4;
                }
                break;
            case 28: case 29:
                pos += 2;
                break;
            case 30: case 33: case 41: case 65: case 73: case 97: case 105:
                pos += 3;
                break;
            case 34: case 66: case 98:
                pos += 4;
                break;
            case 1: case 2: case 35: case 67: case 99:
                pos += 5;
                break;
            case 36: case 38: case 39: case 40: case 42: case 57: case 68: case 70: case 71:
            case 72: case 74: case 89: case 100: case 102: case 103: case 104: case 106: case 121:
                pos += 7;
                break;
            case 32: case 64: case 96:
                pos += 8;
                break;
            case 31: case 58: case 60: case 90: case 92: case 122: case 124:
                pos += 9;
                break;
            case 37: case 43: case 45: case 69: case 75: case 77: case 101: case 107: case 109:
                pos += 13;
                break;
            case 59: case 61: case 91: case 93: case 123: case 125:
                pos += 15;
                break;
            case 44: case 76: case 108:
                if ((tokens[pos + 6] & 128) != 0) {
                    int offset = BitConverter.ToInt32(tokens, pos + 1);
                    if (tokens[pos + 5] == 0 && offset != 0) {
                        // When offset plus baseRow stays below 1048575 the token counts when
                        // range.bhlw plus the offset is still below range.bhlx: offset 2 with
                        // range rows 5..10 gives 7 < 10, so both touched and the result are set.
                        if (offset + baseRow < 1048575) {
                            if (range.bhlw + offset < range.bhlx) {
                                touched = true;
                                result = true;
                            }
                        } else if (range.bhlx + offset - 1048575 > range.bhlw) {
                            touched = true;
                        }
                    }
                }
                pos += 7;
                break;
            default:
                return result;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns true as soon as a token of the 44 or 45 group, the tags ClearShortFormFlags
    /// converts, appears before an unlisted tag; otherwise returns false.
    /// </summary>
    internal static bool ContainsBranchInstruction(byte[] tokens, int start, int end) {
        int pos = start;
        int limit = end;
        if (pos == -1) {
            pos = 4;
            limit = BitConverter.ToInt32(tokens, 0) + pos;
        }
        while (pos < limit) {
            switch (tokens[pos]) {
            case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12:
            case 13: case 14: case 15: case 16: case 17: case 18: case 19: case 20: case 21: case 22:
                pos++;
                break;
            case 23:
                pos += BitConverter.ToUInt16(tokens, pos + 1) * 2 + 3;
                break;
            case 25:
                if (tokens[pos + 1] == 4) {
                    pos += BitConverter.ToUInt16(tokens, pos + 2) * 2 + 6;
                } else {
                    pos += 4;
                }
                break;
            case 28: case 29:
                pos += 2;
                break;
            case 30: case 33: case 41: case 65: case 73: case 97: case 105:
                pos += 3;
                break;
            case 34: case 66: case 98:
                pos += 4;
                break;
            case 35: case 67: case 99:
                pos += 5;
                break;
            case 1: case 2: case 36: case 38: case 39: case 40: case 42: case 57: case 68: case 70:
            case 71: case 72: case 74: case 89: case 100: case 102: case 103: case 104: case 106: case 121:
                pos += 7;
                break;
            case 31: case 58: case 60: case 90: case 92: case 122: case 124:
                pos += 9;
                break;
            case 37: case 43: case 69: case 75: case 101: case 107:
                pos += 13;
                break;
            case 32: case 59: case 61: case 64: case 91: case 93: case 96: case 123: case 125:
                pos += 15;
                break;
            case 44: case 45: case 76: case 77: case 108: case 109:
                return true;
            default:
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Grows references that sit on a given row (byRow) or column by delta: single cells on that
    /// line become areas that run delta further, and areas whose last row or column is on that line
    /// get that end extended. Each widened cell adds six bytes, so the method works on a
    /// ByteBuffer5 copy and returns its bytes, keeping the length header in step when start is -1.
    /// Only the 36, 37, 58 and 59 groups are changed; expandAreas gates the 37 group, and the 58
    /// and 59 groups depend on the sheet check.
    /// </summary>
    internal static byte[] RewriteMethodBody(Worksheet3 sheet, bool expandAreas, int row, int column, bool byRow, int delta, bool wholeRange, int lastColumn, int start, int end, byte[] tokens) {
        // hasHeader records header mode so that each six-byte growth is added to the stored length
        // as well as to limit.
        bool hasHeader = false;
        int length = 0;
        int pos = start;
        int limit = end;
        if (pos == -1) {
            hasHeader = true;
            pos = 4;
            length = BitConverter.ToInt32(tokens, 0);
            limit = pos + BitConverter.ToInt32(tokens, 0);
        }
        // Edits go through the buffer; after each growth tokens is reloaded from buffer.pvz so
        // that later reads and writes use the buffer's current bytes.
        ByteBuffer5 buffer = new ByteBuffer5(tokens);
        while (pos < limit) {
            int cellRow, cellColumn, areaLastRow, areaFirstColumn, areaLastColumn, sheetRef;
            switch (tokens[pos]) {
            case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10: case 11: case 12:
            case 13: case 14: case 15: case 16: case 17: case 18: case 19: case 20: case 21: case 22:
                pos++;
                break;
            case 23:
                pos += BitConverter.ToUInt16(tokens, pos + 1) * 2 + 3;
                break;
            case 25:
                if (tokens[pos + 1] == 4) {
                    pos += BitConverter.ToUInt16(tokens, pos + 2) * 2 + 6;
                } else {
                    pos += 4;
                }
                break;
            case 28: case 29:
                pos += 2;
                break;
            case 30: case 33: case 41: case 65: case 73: case 97: case 105:
                pos += 3;
                break;
            case 34: case 66: case 98:
                pos += 4;
                break;
            case 35: case 67: case 99:
                pos += 5;
                break;
            case 1: case 2: case 38: case 39: case 40: case 42: case 44: case 57: case 70: case 71:
            case 72: case 74: case 76: case 89: case 102: case 103: case 104: case 106: case 108: case 121:
                pos += 7;
                break;
            case 31: case 60: case 92: case 124:
                pos += 9;
                break;
            case 43: case 45: case 75: case 77: case 107: case 109:
                pos += 13;
                break;
            case 32: case 61: case 64: case 93: case 96: case 125:
                pos += 15;
                break;
            case 36: case 68: case 100:
                cellRow = BinaryFieldCodec.ReadUInt20(tokens, pos + 1);
                cellColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 5);
                // && binds tighter than ||, so the test is "byRow and the row matches, or not
                // byRow and the column matches".
                if (byRow && cellRow == row || !byRow && cellColumn == column) {
                    // After buffer.pwb(pos + 7, 6) the code counts six more bytes in limit and in
                    // the header length and lays the token out over 13 bytes, the size of a
                    // 37-group area.
                    buffer.pwb(pos + 7, 6);
                    limit += 6;
                    tokens = buffer.pvz;
                    if (hasHeader) {
                        length += 6;
                        Array.Copy(BitConverter.GetBytes(length), 0, tokens, 0, 4);
                    }
                    // The column is copied to +9 and +11 before the row is copied to +5, because
                    // the row copy overwrites bytes +5..+8 where the column was stored; reversing
                    // the order would copy part of the row into the column fields.
                    Array.Copy(tokens, pos + 5, tokens, pos + 9, 2);
                    Array.Copy(tokens, pos + 5, tokens, pos + 11, 2);
                    Array.Copy(tokens, pos + 1, tokens, pos + 5, 4);
                    // Adding 1 turns 36, 68 and 100 into 37, 69 and 101. For a cell at row 4,
                    // column 2 with byRow, row 4 and delta 3, the result is the area rows 4..7,
                    // columns 2..2.
                    tokens[pos]++;
                    if (byRow) {
                        cellRow += delta;
                        BinaryFieldCodec.WriteRelative32(tokens, pos + 5, cellRow, 0, false, false);
                    } else {
                        cellColumn += delta;
                        BinaryFieldCodec.WriteRelative14(tokens, pos + 11, cellColumn, 0, false, false);
                    }
                    // The walk skips the whole new 13-byte token, so the area just made is not
                    // looked at again in this pass.
                    pos += 13;
                } else {
                    pos += 7;
                }
                break;
            case 37: case 69: case 101:
                if (expandAreas) {
                    // By row, an area whose last row equals row is extended by delta, either
                    // always (wholeRange) or only when its columns lie inside column..lastColumn;
                    // by column, an area whose last column equals column is extended.
                    if (byRow) {
                        areaLastRow = BitConverter.ToUInt16(tokens, pos + 5);
                        if (areaLastRow == row) {
                            if (wholeRange) {
                                areaLastRow += delta;
                                BinaryFieldCodec.WriteRelative32(tokens, pos + 5, areaLastRow, 0, false, false);
                            } else {
                                areaFirstColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 9);
                                areaLastColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 11);
                                // Without wholeRange the area must fit inside the columns being
                                // grown: with column 2 and lastColumn 6, an area on columns 3..5
                                // grows, one on columns 1..5 does not.
                                if (column <= areaFirstColumn && lastColumn >= areaLastColumn) {
                                    areaLastRow += delta;
                                    BinaryFieldCodec.WriteRelative32(tokens, pos + 5, areaLastRow, 0, false, false);
                                }
                            }
                        }
                    } else {
                        areaLastColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 11);
                        if (areaLastColumn == column) {
                            areaLastColumn += delta;
                            BinaryFieldCodec.WriteRelative14(tokens, pos + 11, areaLastColumn, 0, false, false);
                        }
                    }
                }
                pos += 13;
                break;
            // A 58-group cell on this sheet becomes a 15-byte 59-group area the same way: six
            // bytes open after the 9-byte token, the column moves to +11 and +13 before the row is
            // copied to +7, and the tag goes up by 1.
            case 58: case 90: case 122:
                sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                if (!sheet.workbook.bcwl().bzou(sheetRef, sheet)) {
                    pos += 9;
                } else {
                    cellRow = BinaryFieldCodec.ReadUInt20(tokens, pos + 3);
                    cellColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 7);
                    if (byRow && cellRow == row || !byRow && cellColumn == column) {
                        buffer.pwb(pos + 9, 6);
                        limit += 6;
                        tokens = buffer.pvz;
                        if (hasHeader) {
                            length += 6;
                            Array.Copy(BitConverter.GetBytes(length), 0, tokens, 0, 4);
                        }
                        Array.Copy(tokens, pos + 7, tokens, pos + 11, 2);
                        Array.Copy(tokens, pos + 7, tokens, pos + 13, 2);
                        Array.Copy(tokens, pos + 3, tokens, pos + 7, 4);
                        tokens[pos]++;
                        if (byRow) {
                            cellRow += delta;
                            BinaryFieldCodec.WriteRelative32(tokens, pos + 7, cellRow, 0, false, false);
                        } else {
                            cellColumn += delta;
                            BinaryFieldCodec.WriteRelative14(tokens, pos + 13, cellColumn, 0, false, false);
                        }
                        pos += 15;
                    } else {
                        pos += 9;
                    }
                }
                break;
            // 59-group areas on this sheet get the same last-row or last-column extension as the
            // 37 group, with rows at +3 and +7 and columns at +11 and +13; expandAreas does not
            // gate them.
            case 59: case 91: case 123:
                sheetRef = BitConverter.ToUInt16(tokens, pos + 1);
                if (sheet.workbook.bcwl().bzou(sheetRef, sheet)) {
                    if (byRow) {
                        areaLastRow = BitConverter.ToUInt16(tokens, pos + 7);
                        if (areaLastRow == row) {
                            if (wholeRange) {
                                areaLastRow += delta;
                                BinaryFieldCodec.WriteRelative32(tokens, pos + 7, areaLastRow, 0, false, false);
                            } else {
                                areaFirstColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 11);
                                areaLastColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 13);
                                if (column <= areaFirstColumn && lastColumn >= areaLastColumn) {
                                    areaLastRow += delta;
                                    BinaryFieldCodec.WriteRelative32(tokens, pos + 7, areaLastRow, 0, false, false);
                                }
                            }
                        }
                    } else {
                        areaLastColumn = BinaryFieldCodec.ReadUInt14(tokens, pos + 13);
                        if (areaLastColumn == column) {
                            areaLastColumn += delta;
                            BinaryFieldCodec.WriteRelative14(tokens, pos + 13, areaLastColumn, 0, false, false);
                        }
                    }
                }
                pos += 15;
                break;
            default:
                // Both exits return buffer.pwb(), the bytes the buffer holds after any growth.
                return buffer.pwb();
            }
        }
        return buffer.pwb();
    }

    /// <summary>
    /// Applies delta to value when value is at or after threshold and reports true when the moved
    /// value falls before threshold, the case of a deleted row or column; values before threshold
    /// are left alone. With threshold 10 and delta -3, value 11 becomes 8 and returns true, value
    /// 15 becomes 12 and returns false, and value 5 stays 5. A result above max is clamped to max.
    /// </summary>
    internal static bool ClampOffset(int threshold, int delta, ref int value, int max) {
        if (value < threshold) {
            return false;
        }
        value = value + delta;
        if (value < threshold) {
            // On removal value has already been changed; callers that see true mark the token
            // instead of writing the value back.
            return true;
        }
        if (value > max) {
            value = max;
        }
        return false;
    }

    /// <summary>
    /// Moves both ends of a span by delta when they are at or after threshold and reports true when
    /// the span becomes empty. A moved first end that falls before threshold is pulled to
    /// threshold, and a moved last end to threshold - 1. With threshold 10 and delta -3, span
    /// 11..12 becomes 10..9 and returns true, while span 8..14 becomes 8..11 and returns false.
    /// </summary>
    internal static bool ClampOffsetPair(int threshold, int delta, ref int first, ref int last, int max) {
        if (first >= threshold) {
            first = first + delta;
            if (first < threshold) {
                first = threshold;
            } else if (first > max) {
                first = max;
            }
        }
        if (last >= threshold) {
            last = last + delta;
            if (last < threshold) {
                // threshold - 1 here and threshold for the first end make a span lying wholly
                // inside the deleted block come out with last < first, which is what the return
                // value tests.
                last = threshold - 1;
            } else if (last > max) {
                last = max;
            }
        }
        return last < first;
    }

    /// <summary>
    /// Same as ClampOffsetPair, except that an end moves only when its flag byte passes
    /// PayloadRouter.HasHighFlag, so an unflagged end stays put; the span is still reported empty
    /// whenever last ends up before first.
    /// </summary>
    internal static bool ClampOffsetPairFlagged(int threshold, int delta, ref int first, byte firstFlags, ref int last, byte lastFlags, int max) {
        if (PayloadRouter.HasHighFlag(firstFlags) && first >= threshold) {
            first = first + delta;
            if (first < threshold) {
                first = threshold;
            } else if (first > max) {
                first = max;
            }
        }
        if (PayloadRouter.HasHighFlag(lastFlags) && last >= threshold) {
            last = last + delta;
            if (last < threshold) {
                last = threshold - 1;
            } else if (last > max) {
                last = max;
            }
        }
        return last < first;
    }
}
