/*
 * Reads worksheet cell, formatting, comment, header and footer, hidden-range and range-list
 * records from an EofTrackingReader into the current sheet. Most handlers first call amaz(reader,
 * n) and then read fields from Data. Handlers that take a cell use SeekToRow and axwy to decide
 * whether its row and column are wanted, and they replace a style index above MaxIndex with 15
 * before storing through alqu or axwx. Several handlers read the next 16-bit record type to take
 * in trailing or continuation records. When that type is not one they take, they step back two
 * bytes with SeekRelative(-2) so the caller sees it again. The handlers share Data, RecordLength,
 * RecordType, ReadBuffer and the offset cursor alzx[0] that the lzx and ambb helpers read and
 * advance.
 */
using System;
using System.Text;
using System.Collections;

internal partial class BiffRecordReader : RecordReaderBase2
{
    /// <summary>
    /// Reads one formula cell together with any trailing records of type 519, 566, 545 or 1212 that
    /// follow it. When axwj is set, the token bytes are kept and a formula object is stored.
    /// Without axwj, only the cached result is stored as a plain value.
    /// </summary>
    internal void HandleFormulaRecord(EofTrackingReader reader)
    {
        this.amaz(reader, 6);
        int row = BitConverter.ToUInt16(Data, 0);
        // A rejected row ends the method only when axwj is false; with axwj the record is still
        // parsed, so its trailing records are consumed.
        if (!SeekToRow(row))
        {
            if (!axwj)
            {
                return;
            }
        }
        int column = Data[2];
        // When axwl is set, the cell is skipped from the start. A rejected column also skips it,
        // but only under axwj, because the trailing records must still be read.
        bool skipCell = axwl;
        if (!axwl)
        {
            if (!axwy(column))
            {
                if (!axwj)
                {
                    return;
                }
                skipCell = true;
            }
        }
        byte[] parsed = null;
        bool alwaysCalculate = false;
        int styleIndex = -1;
        bool hasValue = false;
        ValueKind11 valueKind = ValueKind11.Null;
        object value = null;
        if (!skipCell)
        {
            // Token bytes follow a fixed header of 16 + HeaderExtra bytes. If there are none,
            // parsed stays null, and under axwj the method returns after the trailing loop. For
            // example, RecordLength 30 with HeaderExtra 0 copies 14 bytes starting at offset 16.
            if (RecordLength - (16 + HeaderExtra) > 0)
            {
                if (axwj)
                {
                    parsed = new byte[RecordLength - (16 + HeaderExtra)];
                    Array.Copy(Data, 16 + HeaderExtra, parsed, 0, parsed.Length);
                    parsed = lzx(parsed);
                    // Bit 0 of byte 14 becomes the flag applied later through auqw.
                    alwaysCalculate = (Data[14] & 1) != 0;
                }
                styleIndex = BitConverter.ToUInt16(Data, 4);
                if (styleIndex > MaxIndex)
                {
                    styleIndex = 15;
                }
                // When bytes 12 and 13 are both 255, byte 6 is a tag for the cached result.
                // Otherwise the eight bytes from offset 6 are read as a double.
                if (Data[12] == 255 && Data[13] == 255)
                {
                    switch (Data[6])
                    {
                        // Tags 0 and 3 mark a value as present but leave it null with kind Null.
                        // After tag 0, a following record of type 519 can supply a string.
                        case 0:
                        case 3:
                            hasValue = axwe || axwj;
                            break;
                        case 1:
                            if (axwg || axwj)
                            {
                                hasValue = true;
                                valueKind = ValueKind11.Bool;
                                // A zero byte 8 maps to LocaleConstants.FalseValue, and any other
                                // value maps to TrueValue.
                                value = Data[8] == 0 ? LocaleConstants.FalseValue : LocaleConstants.TrueValue;
                            }
                            break;
                        case 2:
                            if (axwh || axwj)
                            {
                                hasValue = true;
                                valueKind = ValueKind11.Error;
                                value = ValueConverter.ByteToObject(Data[8]);
                            }
                            break;
                        // Any tag other than 0 to 3 still reads the whole eight bytes from offset
                        // 6 as a double, tag byte included.
                        default:
                            if (axwf || axwj)
                            {
                                hasValue = true;
                                valueKind = ValueKind11.Double;
                                value = BitConverter.ToDouble(Data, 6);
                            }
                            break;
                    }
                }
                else if (axwf || axwj)
                {
                    hasValue = true;
                    valueKind = ValueKind11.Double;
                    value = BitConverter.ToDouble(Data, 6);
                }
            }
        }
        FormulaCell2 formula = null;
        while (true)
        {
            RecordType = reader.ReadUInt16(ReadBuffer);
            if (RecordType == 519)
            {
                // Without axwe or axwj, the string is not kept, and ambb is given the record
                // instead.
                if (axwe || axwj)
                {
                    hasValue = true;
                    valueKind = ValueKind11.String;
                    value = amba(reader);
                }
                else
                {
                    ambb(reader);
                }
            }
            else if (RecordType == 566)
            {
                if (axwj)
                {
                    this.amaz(reader, 12);
                    // The area takes the 16-bit values at offsets 0 and 2 and the bytes at offsets
                    // 4 and 5, passed to bhma in that order.
                    CellRange6 area = CellRange6.bhma((int)BitConverter.ToUInt16(Data, 0), (int)Data[4], (int)BitConverter.ToUInt16(Data, 2), (int)Data[5]);
                    // A continue here drops the record but keeps looping, because amaz has already
                    // taken its body.
                    if (axwl)
                    {
                        if (area.bhmc())
                        {
                            continue;
                        }
                    }
                    else if (skipCell && area.bhmb())
                    {
                        continue;
                    }
                    CellRange5 shared = new CellRange5(row, column, area);
                    shared.SetStyleIndex(Data[6]);
                    // Which bound fields are overwritten depends on the range shape. A single cell
                    // takes all four values from offsets 8 to 14. A row span takes only the end
                    // values, and any other shape takes only the start values.
                    if (shared.IsSingleCell())
                    {
                        shared.StartColumn = BitConverter.ToUInt16(Data, 8);
                        shared.StartRow = BitConverter.ToUInt16(Data, 10);
                        shared.EndColumn = BitConverter.ToUInt16(Data, 12);
                        shared.EndRow = BitConverter.ToUInt16(Data, 14);
                    }
                    else if (shared.IsRowSpan())
                    {
                        shared.EndColumn = BitConverter.ToUInt16(Data, 8);
                        shared.EndRow = BitConverter.ToUInt16(Data, 10);
                    }
                    else
                    {
                        shared.StartColumn = BitConverter.ToUInt16(Data, 8);
                        shared.StartRow = BitConverter.ToUInt16(Data, 10);
                    }
                    if (axvv && !area.bhmb())
                    {
                        alqv(axwx((DefinedName)shared));
                    }
                    formula = shared;
                }
                else
                {
                    ambq(reader);
                }
            }
            else if (RecordType == 545)
            {
                if (axwj)
                {
                    this.amaz(reader, 6);
                    CellRange6 area = CellRange6.bhma((int)BitConverter.ToUInt16(Data, 0), (int)Data[4], (int)BitConverter.ToUInt16(Data, 2), (int)Data[5]);
                    if (axwl)
                    {
                        if (area.bhmc())
                        {
                            continue;
                        }
                    }
                    else if (skipCell && area.bhmb())
                    {
                        continue;
                    }
                    // Here the tokens start at 8 + HeaderExtra. For example, RecordLength 20 with
                    // HeaderExtra 0 copies 12 bytes from offset 8.
                    byte[] tokens = new byte[RecordLength - (8 + HeaderExtra)];
                    Array.Copy(Data, 8 + HeaderExtra, tokens, 0, tokens.Length);
                    tokens = lzx(tokens);
                    FormulaCell4 arrayFormula = new FormulaCell4(row, column, area, tokens);
                    formula = arrayFormula;
                    formula.auqu(true);
                    // When area.bhmb() is true, the formula is still kept for the cell, but it is
                    // not passed to alqv.
                    if (area.bhmb())
                    {
                        continue;
                    }
                    alqv(axvv ? axwx((DefinedName)arrayFormula) : formula);
                }
                else
                {
                    ambq(reader);
                }
            }
            else if (RecordType == 1212)
            {
                if (axwj)
                {
                    this.amaz(reader, 6);
                    CellRange6 area = CellRange6.bhma((int)BitConverter.ToUInt16(Data, 0), (int)Data[4], (int)BitConverter.ToUInt16(Data, 2), (int)Data[5]);
                    if (axwl)
                    {
                        if (area.bhmc())
                        {
                            continue;
                        }
                    }
                    else if (skipCell && area.bhmb())
                    {
                        continue;
                    }
                    // In this branch the token offset is a fixed 8, and HeaderExtra is not added.
                    byte[] tokens = new byte[RecordLength - 8];
                    Array.Copy(Data, 8, tokens, 0, tokens.Length);
                    tokens = lzx(tokens);
                    FormulaCell4 tableFormula = new FormulaCell4(row, column, area, tokens);
                    formula = tableFormula;
                    if (axvv)
                    {
                        if (!area.bhmb())
                        {
                            alqv(axwx((DefinedName)tableFormula));
                        }
                    }
                }
                else
                {
                    ambq(reader);
                }
            }
            else
            {
                break;
            }
        }
        // Gives back the two type bytes of the record that ended the loop, so the caller reads
        // that record next.
        reader.SeekRelative(-2);
        // Under axwj, a cell without token bytes is dropped even if a cached result was read.
        if (skipCell || axwl || (axwj && parsed == null))
        {
            return;
        }
        if (!axwj)
        {
            if (hasValue)
            {
                // A string result goes to the string overload of alqu, and the other kinds go to
                // the typed overload. When nothing was cached, nothing is stored.
                if (valueKind == ValueKind11.String)
                {
                    alqu(styleIndex, (string)value);
                    return;
                }
                alqu(styleIndex, valueKind, value);
            }
            return;
        }
        if (formula != null)
        {
            formula.auqw(alwaysCalculate);
            formula.auqj = parsed;
            formula.auqk = valueKind;
            formula.auql = value;
            axwx(styleIndex, formula, -1);
            return;
        }
        formula = new FormulaCell2(row, column);
        formula.auqw(alwaysCalculate);
        formula.auqj = parsed;
        formula.auqk = valueKind;
        formula.auql = value;
        // The tokens are checked for 5 and 0 in the first two bytes and then 1 in the third, or 2
        // when axvv is set. For such tokens, alqw is tried first, and a true result means the cell
        // is fully handled. Otherwise the formula is stored by axwx.
        if (parsed[0] == 5 && parsed[1] == 0)
        {
            if (parsed[2] == 1 || axvv && parsed[2] == 2)
            {
                if (alqw(styleIndex, formula))
                {
                    return;
                }
            }
        }
        axwx(styleIndex, formula, -1);
    }

    /// <summary>
    /// Byte 7 chooses the meaning of byte 6. Zero gives a boolean, where a non-zero byte 6 is true,
    /// gated by axwg. Any other value gives an error code converted by ValueConverter, gated by
    /// axwh.
    /// </summary>
    private void HandleBoolErrorRecord(EofTrackingReader reader)
    {
        this.amaz(reader, 7);
        if (!SeekToRow((int)BitConverter.ToUInt16(Data, 0)))
        {
            return;
        }
        if (!axwy((int)Data[2]))
        {
            return;
        }
        int styleIndex = BitConverter.ToUInt16(Data, 4);
        if (Data[7] == 0)
        {
            if (!axwg)
            {
                return;
            }
            alqu(styleIndex > MaxIndex ? 15 : styleIndex, ValueKind11.Bool, Data[6] != 0 ? LocaleConstants.TrueValue : LocaleConstants.FalseValue);
            return;
        }
        if (!axwh)
        {
            return;
        }
        alqu(styleIndex > MaxIndex ? 15 : styleIndex, ValueKind11.Error, ValueConverter.ByteToObject(Data[6]));
    }

    /// <summary>
    /// Stores only a style for the cell through axxa and then calls axxb. No value is attached.
    /// </summary>
    private void HandleBlankCell(EofTrackingReader reader)
    {
        this.amaz(reader, 6);
        if (SeekToRow((int)BitConverter.ToUInt16(Data, 0)) && axwy((int)Data[2]))
        {
            int styleIndex = BitConverter.ToUInt16(Data, 4);
            axxa(styleIndex > MaxIndex ? 15 : styleIndex);
            axxb();
        }
    }

    /// <summary>
    /// Walks 2-byte style indexes from offset 4, one per column, starting at the column in byte 2.
    /// The last two bytes of Data are not read as a style. For example, a Data length of 10 with
    /// first column 3 reads offsets 4 and 6 for columns 3 and 4.
    /// </summary>
    private void HandleRkRow(EofTrackingReader reader, ushort[] columnStyles)
    {
        this.amaz(reader, 2);
        if (!SeekToRow((int)BitConverter.ToUInt16(Data, 0)))
        {
            return;
        }
        int column = Data[2];
        // When axwm.IsEmphasized() is true, axwm.andi is the reference style. Otherwise each
        // column's entry in columnStyles is used, and -1 marks that case.
        int rowStyle = axwm.IsEmphasized() ? axwm.andi : -1;
        for (int offset = 4; offset < Data.Length - 2; offset += 2)
        {
            // Rejected columns and columns at 256 or above still advance the counter, so later
            // offsets stay aligned with their columns. The column bound also keeps the
            // columnStyles index below 256.
            if (!axwy(column) || column >= 256)
            {
                column++;
            }
            else
            {
                int styleIndex = BitConverter.ToUInt16(Data, offset);
                if (styleIndex > MaxIndex)
                {
                    styleIndex = 15;
                }
                bool isDefault;
                if (rowStyle < 0)
                {
                    isDefault = styleIndex == columnStyles[column];
                }
                else
                {
                    isDefault = rowStyle == styleIndex;
                }
                axxa(styleIndex);
                if (axvv)
                {
                    axxc();
                }
                else if (isDefault)
                {
                    axxd();
                }
                column++;
            }
        }
        // Without axvv, one axxc call with the last column covered replaces the per-cell calls
        // that axvv makes inside the loop.
        if (!axvv)
        {
            axxc(column - 1);
        }
    }

    private void HandleStringCell(EofTrackingReader reader)
    {
        this.amaz(reader, 6);
        if (SeekToRow((int)BitConverter.ToUInt16(Data, 0)) && axwy((int)Data[2]))
        {
            int styleIndex = BitConverter.ToUInt16(Data, 4);
            // Sets the cursor so that lzx reads the text starting at byte 6. A null result is
            // stored as an empty string.
            alzx[0] = 6;
            string text = lzx(Data, alzx);
            if (text == null)
            {
                text = string.Empty;
            }
            alqu(styleIndex > MaxIndex ? 15 : styleIndex, text);
        }
    }

    private void HandleArrayFormula(EofTrackingReader reader)
    {
        this.amaz(reader, 6);
        if (SeekToRow((int)BitConverter.ToUInt16(Data, 0)) && axwy((int)Data[2]))
        {
            int styleIndex = BitConverter.ToUInt16(Data, 4);
            alzx[0] = 6;
            string text = lzx(Data, alzx);
            if (text == null)
            {
                text = string.Empty;
            }
            // alzx[0] now points just past the text. The byte there is the run count, and each run
            // follows as two bytes.
            int offset = alzx[0];
            int runCount = Data[offset];
            offset++;
            if (runCount != 0)
            {
                // The runs are used only if all of them fit before GetDataEnd(). Otherwise the
                // cell is stored as plain text.
                if (runCount * 2 + offset <= GetDataEnd())
                {
                    // Each 2-byte input run is spread into a 4-byte slot at positions 0 and 2, and
                    // positions 1 and 3 stay zero. For example, a run count of 2 reads 4 input
                    // bytes into an 8-byte array.
                    byte[] runs = new byte[runCount * 4];
                    for (int target = 0; offset < GetDataEnd() && target < runs.Length; offset += 2, target += 4)
                    {
                        runs[target] = Data[offset];
                        runs[target + 2] = Data[offset + 1];
                    }
                    RelocatableSection section = new RelocatableSection(text, runs);
                    axwx(styleIndex > MaxIndex ? 15 : styleIndex, (CellStyleRef)section);
                    return;
                }
            }
            alqu(styleIndex > MaxIndex ? 15 : styleIndex, text);
        }
    }

    /// <summary>
    /// Needs 14 bytes: row, column, a style index at offset 4 and an 8-byte double at offset 6.
    /// </summary>
    private void HandleDoubleNumber(EofTrackingReader reader)
    {
        this.amaz(reader, 14);
        if (SeekToRow((int)BitConverter.ToUInt16(Data, 0)) && axwy((int)Data[2]))
        {
            int styleIndex = BitConverter.ToUInt16(Data, 4);
            alqu(styleIndex > MaxIndex ? 15 : styleIndex, ValueKind11.Double, (object)BitConverter.ToDouble(Data, 6));
        }
    }

    /// <summary>
    /// The base version hands the record to ambq and reports false. Being virtual, it can be
    /// replaced by a derived reader.
    /// </summary>
    internal virtual bool TryHandleRecord(EofTrackingReader reader)
    {
        ambq(reader);
        return false;
    }

    /// <summary>
    /// The 32-bit value at offset 6 is stored as is, with kind RK, and is not converted to a number
    /// here.
    /// </summary>
    private void HandleRkNumber(EofTrackingReader reader)
    {
        this.amaz(reader, 10);
        if (SeekToRow((int)BitConverter.ToUInt16(Data, 0)) && axwy((int)Data[2]))
        {
            int styleIndex = BitConverter.ToUInt16(Data, 4);
            alqu(styleIndex > MaxIndex ? 15 : styleIndex, ValueKind11.RK, (object)BitConverter.ToInt32(Data, 6));
        }
    }

    /// <summary>
    /// Entries of 6 bytes follow the first column, which is a signed 16-bit value at offset 2. Each
    /// entry has a 2-byte style just before its 4-byte value. For example, the first style is at
    /// offset 4 with its value at 6, and the next style is at 10 with its value at 12.
    /// </summary>
    private void HandleMulRkRecord(EofTrackingReader reader)
    {
        this.amaz(reader, 4);
        if (!SeekToRow((int)BitConverter.ToUInt16(Data, 0)))
        {
            return;
        }
        int column = BitConverter.ToInt16(Data, 2);
        for (int offset = 6; offset < RecordLength; offset += 6)
        {
            if (!axwy(column))
            {
                column++;
            }
            else
            {
                // A trailing entry that does not fit as a full 6 bytes ends the loop. Rejected
                // columns only advance the counter and need no bounds check.
                if (offset + 6 > RecordLength)
                {
                    break;
                }
                int styleIndex = BitConverter.ToUInt16(Data, offset - 2);
                alqu(styleIndex > MaxIndex ? 15 : styleIndex, ValueKind11.RK, (object)BitConverter.ToInt32(Data, offset));
                column++;
            }
        }
    }

    private void HandleIntegerCell(EofTrackingReader reader)
    {
        this.amaz(reader, 8);
        if (SeekToRow((int)BitConverter.ToUInt16(Data, 0)) && axwy((int)Data[2]))
        {
            int styleIndex = BitConverter.ToUInt16(Data, 4);
            // A record shorter than 10 bytes holds a 16-bit unsigned value at offset 6. Longer
            // records hold a 32-bit signed value there.
            axwx(styleIndex > MaxIndex ? 15 : styleIndex, RecordLength < 10 ? BitConverter.ToUInt16(Data, 6) : BitConverter.ToInt32(Data, 6), -1);
        }
    }

    /// <summary>
    /// Reads a flags byte and a 16-bit width, then reads the next 16-bit type without consuming it.
    /// When that type is 128, neither value is applied. The type bytes are always given back at the
    /// end.
    /// </summary>
    internal virtual void HandleColumnWidth(EofTrackingReader reader)
    {
        this.amaz(reader, 4);
        byte flags = Data[0];
        ushort width = BitConverter.ToUInt16(Data, 2);
        if (reader.ReadUInt16(ReadBuffer) != 128)
        {
            axwc.aifk(flags);
            // The width is not applied only when aigw() is true, aigy() is false, the workbook's
            // tjc() equals the pooled string and tiz() is 12. Every other case calls aifr with the
            // width.
            if (axwc.aigw() && !axwc.aigy())
            {
                if (Workbook.bcyf().tjc() == StringPool.Lookup(-187825944))
                {
                    if (Workbook.bcyf().tiz() != 12)
                    {
                        axwc.aifr((int)width);
                    }
                }
                else
                {
                    axwc.aifr((int)width);
                }
            }
            else
            {
                axwc.aifr((int)width);
            }
        }
        reader.SeekRelative(-2);
    }

    /// <summary>
    /// Converts a 16-bit size into a width and stores it in both bxnl and bxnm. A size of 8 leaves
    /// both unchanged.
    /// </summary>
    private void HandleScaleRecord(EofTrackingReader reader)
    {
        this.amaz(reader, 2);
        ushort size = BitConverter.ToUInt16(Data, 0);
        if (size != 8)
        {
            double width = 0d;
            // A size of 12 with the pooled-string match gives 12 plus (bcvb - bcva) / bcvb.
            if (size == 12 && Workbook.bcyf().tjc() == StringPool.Lookup(-187825944))
            {
                width = size + (double)(Workbook.bcvb - Workbook.bcva) / (double)Workbook.bcvb;
            }
            else
            {
                // Other sizes are scaled by 8 into pixels. From 12 pixels up, the width is (pixels
                // - 5) / 7, so size 10 gives 80 pixels and about 10.714. Below 12 pixels it is
                // pixels / 12, so size 1 gives about 0.667.
                int pixels = size * 8;
                if (pixels >= 12)
                {
                    width = (pixels - 5) / 7d;
                }
                else
                {
                    width = pixels / 12d;
                }
            }
            axwc.aihl().bxnl = width;
            axwc.aihl().bxnm = width;
        }
        // A record of type 512 directly after this one is loaded and consumed. Any other type is
        // given back.
        RecordType = reader.ReadUInt16(ReadBuffer);
        if (RecordType == 512)
        {
            this.amaz(reader, 0);
            return;
        }
        reader.SeekRelative(-2);
    }

    private void HandleFormatRecord(EofTrackingReader reader)
    {
        // Before a new entry is stored, the pending entries are flushed through axxa,
        // AdvanceToRow(int.MaxValue) and ResetCaches. This happens on the first call after amaq is
        // set, or when FormatSlots is full, so amar never indexes past the array.
        if (amaq)
        {
            amaq = false;
            axxa();
            AdvanceToRow(int.MaxValue);
            ResetCaches();
        }
        else if (amar >= FormatSlots.Length)
        {
            axxa();
            AdvanceToRow(int.MaxValue);
            ResetCaches();
        }
        this.amaz(reader, 16);
        int row = BitConverter.ToUInt16(Data, 0);
        BorderInfo info = new BorderInfo();
        info.andf = row;
        FormatSlots[amar++] = info;
        // When bit 15 of the 16-bit value at offset 6 is clear, the value is used as a signed
        // short. When it is set, only the low 15 bits are kept. Either way the result is capped at
        // 8190. For example, bytes 0x2C and 0x81 give 0x812C, which masks to 300.
        if ((Data[7] & 128) == 0)
        {
            info.andj = Math.Min(BitConverter.ToInt16(Data, 6), (short)8190);
        }
        else
        {
            info.andj = (short)Math.Min(BitConverter.ToInt16(Data, 6) & 32767, 8190);
        }
        info.andg = Data[12];
        info.andh = Data[15];
        // The style index is 12 bits: byte 14 in the low byte and the low nibble of byte 15 above
        // it. For example, 0x20 and 0x13 give 0x320, which is 800. Values below 15 or above
        // MaxIndex become 15.
        info.andi = Data[14] | (info.andh & 15) << 8;
        if (info.andi < 15 || info.andi > MaxIndex)
        {
            info.andi = 15;
        }
        // Once its low nibble has gone into andi, andh keeps only its high nibble.
        info.andh &= 240;
        byte weight = info.GetWeightCode();
        // The sheet-side value moves only upward, to the largest weight code seen.
        if (weight > axwc.aihn())
        {
            axwc.aigr(weight);
        }
    }

    /// <summary>
    /// Applies a column-range record to the column descriptors and records each column's style
    /// index in columnStyles. When IsEnabled is false, the record is handed to ambq instead.
    /// </summary>
    private void ReadCellIndexes(EofTrackingReader reader, ushort[] columnStyles)
    {
        if (!IsEnabled)
        {
            ambq(reader);
            return;
        }
        this.amaz(reader, 4);
        ushort first = BitConverter.ToUInt16(Data, 0);
        ushort last = BitConverter.ToUInt16(Data, 2);
        // A last column of 256 or more applies the data to the shared bxnp() descriptor and fills
        // columnStyles from the first column through 255 with its style. No per-column descriptor
        // is touched in that case.
        if (last >= 256)
        {
            axwc.aihl().bxnp().aarf(Data);
            axwc.aihl().bxnp().aarf((int)first);
            for (int column = first; column <= 255; column++)
            {
                columnStyles[column] = (ushort)axwc.aihl().bxnp().aark();
            }
            return;
        }
        for (int column = first; column <= last; column++)
        {
            if (column > 255)
            {
                break;
            }
            ColumnInfo2 info = axwc.aihl()[column];
            info.aarf(Data);
            // The sheet-side value is raised with aifr whenever a column's aari() is larger than
            // aihm().
            if (info.aari() > axwc.aihm())
            {
                axwc.aifr(info.aari());
            }
            columnStyles[column] = (ushort)info.aark();
        }
    }

    /// <summary>
    /// Builds a region from a text-object block and inserts it into regions. The block gives a cell
    /// rectangle, optional location text and body text chosen by flag bits in the four bytes at
    /// offset 28.
    /// </summary>
    internal static void ImportTextObject(RegionCollection regions, byte[] data)
    {
        int firstRow = BitConverter.ToUInt16(data, 0);
        int lastRow = BitConverter.ToUInt16(data, 2);
        int firstColumn = data[4];
        int lastColumn = data[6];
        if (lastColumn < firstColumn)
        {
            int temp = lastColumn;
            lastColumn = firstColumn;
            firstColumn = temp;
        }
        if (lastRow < firstRow)
        {
            int temp = lastRow;
            lastRow = firstRow;
            firstRow = temp;
        }
        string location = null;
        int offset = 28;
        byte[] flags = new byte[4];
        Array.Copy(data, offset, flags, 0, 4);
        offset += 4;
        int length;
        int byteCount;
        // Under flag 0x10 the length counts UTF-16 characters including a terminator. The string
        // takes 2 × length − 2 bytes, and the terminator's 2 bytes are then skipped. For example,
        // a length of 5 decodes 8 bytes, which is 4 characters.
        if ((flags[0] & 16) != 0)
        {
            length = BitConverter.ToInt32(data, offset);
            offset += 4;
            byteCount = length + length - 2;
            location = Encoding.Unicode.GetString(data, offset, byteCount);
            offset += byteCount + 2;
        }
        // Under flag 0x80 a further length-prefixed block of 2 × length bytes is skipped without
        // being read.
        if ((flags[0] & 128) != 0)
        {
            length = BitConverter.ToInt32(data, offset);
            offset += 4 + length + length;
        }
        string text = string.Empty;
        if ((flags[0] & 1) != 0)
        {
            bool isUncPath = (flags[1] & 1) != 0;
            bool isRead = false;
            if (!isUncPath)
            {
                // When bit 0 of flags[1] is clear, two leading bytes of 3 and 3 send the text to
                // ReadXLString. Any other two bytes cause 16 bytes to be skipped before a
                // length-prefixed string is read.
                if (data[offset] == 3 && data[offset + 1] == 3)
                {
                    text = ReadXLString(data, ref offset);
                    isRead = true;
                }
                else
                {
                    offset += 16;
                }
            }
            if (!isRead)
            {
                length = BitConverter.ToInt32(data, offset);
                offset += 4;
                if (length > 0)
                {
                    // When bit 0 of flags[1] is set, the byte count is 2 × length − 2. Otherwise
                    // it is length − 2. The count is cut to the end of data, and the text stops at
                    // its first NUL character.
                    byteCount = length - 2;
                    if (isUncPath)
                    {
                        byteCount += length;
                    }
                    if (byteCount + offset > data.Length)
                    {
                        byteCount = data.Length - offset;
                    }
                    text = Encoding.Unicode.GetString(data, offset, byteCount);
                    int end = text.IndexOf('\0');
                    if (end != -1)
                    {
                        text = text.Substring(0, end);
                    }
                    offset += byteCount + 2;
                }
            }
            // Under flag 0x08 a second length-prefixed UTF-16 string of markLength − 1 characters
            // is appended after a pooled separator, but only when it fits inside data.
            if ((flags[0] & 8) != 0)
            {
                int markLength = BitConverter.ToInt32(data, offset);
                if (4 + markLength * 2 + offset <= data.Length)
                {
                    offset += 4;
                    string mark = Encoding.Unicode.GetString(data, offset, (markLength - 1) * 2);
                    text = text + StringPool.Lookup(-187750772) + mark;
                }
            }
        }
        else if (offset < data.Length)
        {
            length = BitConverter.ToInt32(data, offset);
            offset += 4;
            if (length > 0)
            {
                byteCount = length + length - 2;
                if (byteCount + offset > data.Length)
                {
                    return;
                }
                text = Encoding.Unicode.GetString(data, offset, byteCount);
            }
        }
        // The height and width are inclusive counts. For example, rows 2 to 4 give a height of 3.
        int index = regions.InsertRegion(firstRow, firstColumn, lastRow - firstRow + 1, lastColumn - firstColumn + 1, text, false, AccessMode2.None);
        if (!string.IsNullOrEmpty(location))
        {
            regions[index].ahfw(location);
        }
    }

    /// <summary>
    /// Reads a text block that starts 16 bytes past offset and leaves offset just after the block,
    /// so the caller can go on reading flag 0x08 data.
    /// </summary>
    private static string ReadXLString(byte[] data, ref int offset)
    {
        offset += 16;
        int prefixCount = BitConverter.ToInt16(data, offset);
        offset += 2;
        int length = BitConverter.ToInt32(data, offset);
        offset += 4;
        string text = null;
        // The 8-bit text is decoded with Encoding.Default, and its last byte is left out. A length
        // of 0 or 1 leaves the text null, unless prefixes are added.
        if (length > 1)
        {
            text = Encoding.Default.GetString(data, offset, length - 1);
        }
        if (prefixCount > 0)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < prefixCount; i++)
            {
                // The pooled string is prepended once for each count in the signed 16-bit prefix
                // field.
                builder.Append(StringPool.Lookup(-188055695));
            }
            text = builder.ToString() + text;
        }
        // After the text and 24 more bytes comes a 32-bit size. When that size is non-zero, a byte
        // count at +4 and UTF-16 text at +10 replace the text built so far.
        offset += length + 24;
        int extraLength = BitConverter.ToInt32(data, offset);
        if (extraLength != 0)
        {
            length = BitConverter.ToInt32(data, offset + 4);
            text = Encoding.Unicode.GetString(data, offset + 10, length);
        }
        offset += 4 + extraLength;
        return text;
    }

    /// <summary>
    /// Imports a text object into CurrentCell.oqj(). A record of type 2048 right after it supplies
    /// text, which is set on the region added last.
    /// </summary>
    private void HandleCellComment(EofTrackingReader reader)
    {
        this.amaz(reader, 0);
        if (Data == null)
        {
            return;
        }
        ImportTextObject(CurrentCell.oqj(), Data);
        RecordType = reader.ReadUInt16(ReadBuffer);
        if (RecordType == 2048)
        {
            this.amaz(reader, 0);
            if (CurrentCell.oqj().Count != 0)
            {
                // The UTF-16 text runs from byte 10 and leaves out the last two bytes. For
                // example, a Data length of 30 decodes 18 bytes, which is 9 characters.
                CurrentCell.oqj()[CurrentCell.oqj().Count - 1].ahfy(Encoding.Unicode.GetString(Data, 10, Data.Length - 12));
            }
        }
        else
        {
            reader.SeekRelative(-2);
        }
    }

    /// <summary>
    /// Reads the header or footer text and passes it to PageSetup.bmnq with a three-element array.
    /// The array is created on setup on first use: bmmg for footers and bmmf for headers. Records
    /// of 2 bytes or fewer, and empty text, leave setup unchanged.
    /// </summary>
    internal void ReadHeaderFooter(EofTrackingReader reader, PageSetup setup, bool isFooter)
    {
        this.amaz(reader, 0);
        if (RecordLength <= 2)
        {
            return;
        }
        alzx[0] = 0;
        string text = abmb();
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        string[] sections = null;
        if (isFooter)
        {
            if (setup.bmmg == null)
            {
                setup.bmmg = new string[3];
            }
            sections = setup.bmmg;
        }
        else
        {
            if (setup.bmmf == null)
            {
                setup.bmmf = new string[3];
            }
            sections = setup.bmmf;
        }
        PageSetup.bmnq(text, sections);
    }

    /// <summary>
    /// Marks every cell in each listed range through tom(true). The range count is at offset 4, and
    /// each range has 8 bytes: first and last row as unsigned values, then first and last column as
    /// signed 16-bit values.
    /// </summary>
    private void HandleHiddenRanges(EofTrackingReader reader)
    {
        this.amaz(reader, 6);
        int offset = 4;
        int count = BitConverter.ToUInt16(Data, offset);
        offset += 2;
        CellRange6 range = default(CellRange6);
        for (int i = 0; i < count; i++)
        {
            // A range that crosses the record end continues in a record of type 60. Any other type
            // is given back and reading stops.
            if (offset + 8 > RecordLength)
            {
                if (offset == RecordLength)
                {
                    RecordType = reader.ReadUInt16(ReadBuffer);
                    if (RecordType != 60)
                    {
                        reader.SeekRelative(-2);
                        return;
                    }
                    this.amaz(reader, 0);
                    offset = 0;
                }
                else
                {
                    // For a split range, the available bytes are joined with the first bytes of
                    // the continuation. For example, RecordLength 20 with offset 14 takes 6 old
                    // bytes and 2 new bytes, and reading resumes at offset 2.
                    byte[] buffer = new byte[8];
                    int available = RecordLength - offset;
                    Array.Copy(Data, offset, buffer, 0, available);
                    RecordType = reader.ReadUInt16(ReadBuffer);
                    if (RecordType != 60)
                    {
                        reader.SeekRelative(-2);
                        return;
                    }
                    this.amaz(reader, 0);
                    Array.Copy(Data, 0, buffer, available, 8 - available);
                    offset = 8 - available;
                    range.bhlw = BitConverter.ToUInt16(buffer, 0);
                    range.bhlx = BitConverter.ToUInt16(buffer, 2);
                    range.bhly = BitConverter.ToInt16(buffer, 4);
                    range.bhlz = BitConverter.ToInt16(buffer, 6);
                    for (int row = range.bhlw; row <= range.bhlx; row++)
                    {
                        for (int column = range.bhly; column <= range.bhlz; column++)
                        {
                            axwc[row, column].tom(true);
                        }
                    }
                    // The offset already points past the split range, so the normal +8 step is
                    // skipped.
                    continue;
                }
            }
            range.bhlw = BitConverter.ToUInt16(Data, offset);
            range.bhlx = BitConverter.ToUInt16(Data, offset + 2);
            range.bhly = BitConverter.ToInt16(Data, offset + 4);
            range.bhlz = BitConverter.ToInt16(Data, offset + 6);
            for (int row = range.bhlw; row <= range.bhlx; row++)
            {
                for (int column = range.bhly; column <= range.bhlz; column++)
                {
                    axwc[row, column].tom(true);
                }
            }
            offset += 8;
        }
    }

    /// <summary>
    /// Skips the current record's body and reads the next type. A type other than 93 is given back.
    /// For a type-93 record, the body is skipped after bytes are read into ReadBuffer from offset
    /// 4. Only when ReadBuffer[0] is 5 does ReadWindowSection run.
    /// </summary>
    private void HandleSheetPreamble(EofTrackingReader reader)
    {
        RecordLength = reader.ReadUInt16(ReadBuffer);
        reader.SeekRelative(RecordLength);
        RecordType = reader.ReadUInt16(ReadBuffer);
        if (RecordType != 93)
        {
            reader.SeekRelative(-2);
            return;
        }
        RecordLength = reader.ReadUInt16(ReadBuffer);
        reader.SeekRelative(4);
        reader.ReadBytes(ReadBuffer);
        reader.SeekRelative(RecordLength - 6);
        if (ReadBuffer[0] != 5)
        {
            return;
        }
        ReadWindowSection(reader);
    }

    internal void ReadWindowSection(EofTrackingReader reader)
    {
        // A first type other than 2057 goes to ambq and ends the call. Otherwise 18 bytes are
        // skipped, and every later record goes to ambq until a type of 10 appears. The 2 bytes
        // after that type are then skipped.
        RecordType = reader.ReadUInt16(ReadBuffer);
        if (RecordType != 2057)
        {
            ambq(reader);
            return;
        }
        reader.SeekRelative(18);
        while (true)
        {
            RecordType = reader.ReadUInt16(ReadBuffer);
            if (RecordType == 10)
            {
                reader.SeekRelative(2);
                return;
            }
            ambq(reader);
        }
    }

    /// <summary>
    /// Reads a header with an entry count, cursor, revision and optional list, then up to that many
    /// records of type 60 or 175, each becoming an ArchiveEntry with its rules. Any other type is
    /// given back and ends the reading.
    /// </summary>
    private void HandleFormulaGroup(EofTrackingReader reader)
    {
        this.amaz(reader, 8);
        int count = BitConverter.ToUInt16(Data, 0);
        EntryCollection12 entries = axwc.aifb.osu();
        entries.Cursor = BitConverter.ToUInt16(Data, 2);
        entries.Revision = BitConverter.ToUInt16(Data, 4);
        int listLength = BitConverter.ToUInt16(Data, 6);
        if (listLength > 0)
        {
            entries.BackingList = new ArrayList();
            alzx[0] = 8;
            lzx(Data, alzx, listLength, entries.BackingList);
        }
        for (; count > 0; count--)
        {
            RecordType = reader.ReadUInt16(ReadBuffer);
            ushort type = RecordType;
            if (type == 60 || type == 175)
            {
                this.amaz(reader, 7);
                ArchiveEntry entry = new ArchiveEntry();
                entries.AddEntry(entry);
                int offset = 0;
                int ruleCount = BitConverter.ToUInt16(Data, offset);
                offset += 2;
                entry.aefb(Data[offset] != 0);
                entry.aefa(Data[offset + 1] != 0);
                offset += 2;
                // Three length bytes follow the two flag bytes. The name is read through lzx with
                // the name and help lengths. The help text and then the description are read with
                // ambb only when their lengths are non-zero.
                int nameLength = Data[offset];
                int descriptionLength = Data[offset + 1];
                int helpLength = Data[offset + 2];
                offset += 3;
                alzx[0] = offset;
                entry.aeev = lzx(Data, alzx, nameLength, helpLength);
                offset = alzx[0];
                if (helpLength != 0)
                {
                    alzx[0] = offset;
                    entry.aeew = ambb(Data, alzx, helpLength);
                    offset = alzx[0];
                }
                if (descriptionLength != 0)
                {
                    alzx[0] = offset;
                    entry.aeeu = ambb(Data, alzx, descriptionLength);
                    offset = alzx[0];
                }
                for (int i = 0; i < ruleCount; i++)
                {
                    ConditionRule rule = new ConditionRule();
                    entry.aeff().oej(rule);
                    rule.cbmz = BitConverter.ToUInt16(Data, offset);
                    // Each rule header is 4 bytes: a 16-bit value, then the low 14 bits of the
                    // next 16-bit value, with bit 6 of its high byte as a flag.
                    rule.cbna = BitConverter.ToInt16(Data, offset + 2) & 16383;
                    rule.cbnd = (Data[offset + 3] & 64) != 0;
                    offset += 4;
                }
                for (int i = 0; i < ruleCount; i++)
                {
                    ConditionRule rule = entry.aeff()[i];
                    alzx[0] = offset;
                    // The rule bodies are read in a second pass after all headers. If lzx reports
                    // failure, the whole group read stops.
                    if (lzx(alzx, reader, rule))
                    {
                        offset = alzx[0];
                    }
                    else
                    {
                        return;
                    }
                }
                // When bytes remain past the rule data, the next record is loaded if it is type 60
                // or 175. Any other type is given back and reading stops.
                if (offset + ruleCount * 2 < RecordLength)
                {
                    RecordType = reader.ReadUInt16(ReadBuffer);
                    if (RecordType == 60 || RecordType == 175)
                    {
                        this.amaz(reader, 0);
                        offset = 0;
                    }
                    else
                    {
                        reader.SeekRelative(-2);
                        return;
                    }
                }
            }
            else
            {
                reader.SeekRelative(-2);
                return;
            }
        }
    }

    /// <summary>
    /// Lays out a non-empty shape collection and recurses into the shapes of each chart.
    /// PrimaryCache and StyleState are created on the first call and put back onto the sheet on
    /// later calls, so shapes are laid out against the same column map and style state.
    /// </summary>
    private void ApplyShapeSet(ShapeCollection2 shapes)
    {
        if (shapes != null && shapes.Count > 0)
        {
            if (PrimaryCache == null)
            {
                PrimaryCache = new ColumnMap(axwc, 255);
            }
            else
            {
                axwc.aies = PrimaryCache;
            }
            if (StyleState == null)
            {
                axwc.aify().bigi(ColorValue.None);
                StyleState = axwc.aify().bigd;
            }
            else
            {
                axwc.aify().bigd = StyleState;
            }
            for (int i = 0; i < shapes.Count; i++)
            {
                CellData shape = shapes[i];
                if (shape.GetKind() == ShapeKind4.Picture)
                {
                    shape.GetShadowFormat().yjv();
                }
                if (shape.GetDrawingContext().agaj().ayrv() != null)
                {
                    Anchor anchor = shape.GetDrawingContext().agaj().ayru();
                    double scaleX = 0d;
                    double scaleY = 0d;
                    // Only group containers that are not reference shapes use the avsa and avsb
                    // scale factors. All others keep zero, which skips resizing.
                    if (shape.IsGroupContainer() && !shape.IsReferenceShape())
                    {
                        scaleX = shape.GetDrawingContext().agaj().ayrv().avsa;
                        scaleY = shape.GetDrawingContext().agaj().ayrv().avsb;
                    }
                    if (!shape.IsAttached() && !shape.IsReferenceShape())
                    {
                        shape.SetLinkedBounds(anchor, 0, 0, 0, 0, 0, 0, 0, 0);
                    }
                    if (scaleX != 0d && scaleY != 0d)
                    {
                        // Sizes are scaled and rounded by adding 0.5 before truncation. For
                        // example, a width of 101 at a scale of 1.5 becomes 152.
                        shape.SetWidthPixels((int)(shape.GetWidthPixels() * scaleX + 0.5));
                        shape.akxy((int)(shape.albv() * scaleY + 0.5));
                    }
                    // Free-floating shapes keep their position, and every other anchor is applied
                    // to the shape.
                    if (anchor != Anchor.FreeFloating)
                    {
                        shape.ApplyAnchor(anchor);
                    }
                    if (shape.GetKind() == ShapeKind4.Chart)
                    {
                        ChartItem chart = ((ViewBinding)(object)shape).GetTarget();
                        this.ApplyShapeSet(chart.bwqi());
                    }
                }
            }
            axwc.aige();
            axwc.aify().bigj();
        }
    }

    /// <summary>
    /// Finishes the current sheet. It passes a pending amam to atix, lays out shapes, sets the zoom
    /// to 100 for Normal and Preview modes unless keepZoom is set, and links each hyperlink entry
    /// to its matching pivot table in both directions.
    /// </summary>
    private void ApplyRecalcMode(bool keepZoom)
    {
        if (CurrentCell.orl() == null || CurrentCell.ork().Count != 0)
        {
            // amam is passed on only when orl() is null or ork() is non-empty. It is cleared in
            // every case, so it never carries over to the next sheet.
            if (amam != 0)
            {
                Workbook.bcxu().yws().atix((int)CurrentCell.cells.bauf().aiut().bcrq(), amam);
            }
        }
        amam = 0;
        this.ApplyShapeSet(CurrentCell.orl());
        if (!keepZoom)
        {
            switch (CurrentCell.ory())
            {
                case PrintMode.Normal:
                case PrintMode.Preview:
                    CurrentCell.opq(100);
                    break;
            }
        }
        if (CurrentCell.hyperlinks != null && CurrentCell.hyperlinks.Count > 0 && CurrentCell.pivotTables != null)
        {
            foreach (ListLink link in CurrentCell.hyperlinks)
            {
                Table table = CurrentCell.pivotTables.swy(link.awgs);
                if (table != null)
                {
                    link.awgd = table;
                    table.Target = link;
                }
            }
        }
    }

    private void ReadPageSetup(EofTrackingReader reader, HeaderInfo header)
    {
        this.amaz(reader, 15);
        if (header.aizz != null)
        {
            // The scale at offset 12 is stored in aizz[2] only when it is within 10 to 400. Other
            // values leave the slot unchanged.
            int scale = BitConverter.ToUInt16(Data, 12);
            if (scale >= 10)
            {
                if (scale <= 400)
                {
                    header.aizz[2] = scale;
                }
            }
        }
        // Bit 0 of byte 14 sets Layout mode, and a clear bit leaves aizy as it was. Bit 1 always
        // sets aizx.
        if ((Data[14] & 1) != 0)
        {
            header.aizy = PrintMode.Layout;
        }
        header.aizx = (Data[14] & 2) != 0;
    }

    /// <summary>
    /// Reads a range list from amae. For kind 3 the ranges and flags go to the active selection.
    /// For kind 2 a RangeListRecord is added to CurrentCell.ors(). Any other kind byte ends the
    /// method.
    /// </summary>
    private void HandleRangeList(EofTrackingReader reader)
    {
        amae.ReadBody();
        amae.Advance(12);
        RangeListRecord record;
        byte kind = amae.ReadByte();
        if (kind != 2)
        {
            if (kind != 3)
            {
                return;
            }
        }
        amae.Advance(6);
        int count = amae.ReadUInt16();
        amae.Advance(6);
        ArrayList ranges = new ArrayList();
        int index = 0;
        while (index < count)
        {
            CellRange6 range = default(CellRange6);
            range.bhlw = amae.ReadUInt16Checked();
            range.bhlx = amae.ReadUInt16Checked();
            range.bhly = amae.ReadUInt16Checked();
            range.bhlz = amae.ReadUInt16Checked();
            ranges.Add(range);
            index++;
        }
        int flags = amae.ReadInt32();
        if (kind == 3)
        {
            int selectionIndex = CurrentCell.ort().axyp();
            SelectionState3 selection = CurrentCell.ort()[selectionIndex];
            selection.aobz = ranges;
            selection.aoca = flags;
            return;
        }
        record = new RangeListRecord(CurrentCell.ors());
        record.afzh = ranges;
        bool hasExtra = flags != 0;
        // With fewer than 4 bytes left, the kind-2 record is dropped and nothing is added.
        if (amae.position + 4 > amae.blockLength)
        {
            return;
        }
        record.afzm(amae.ReadUInt16());
        amae.Advance(2);
        record.afzm(amae.ReadLongString());
        // When flags is non-zero, the extra block is copied with its 4-byte length prefix, found
        // by stepping back 4 bytes. For example, a length of 10 copies 14 bytes.
        if (hasExtra && amae.position + 4 < amae.blockLength)
        {
            int length = amae.ReadInt32();
            if (length >= 0 && length <= amae.blockLength - amae.position)
            {
                record.afzl = new byte[length + 4];
                amae.Advance(-4);
                amae.CopyBytes(record.afzl, 0, length + 4);
            }
        }
        CurrentCell.ors().aqup(record);
    }

    /// <summary>
    /// Parses a range list from the already loaded Data without calling amaz. The count is at
    /// offset 19, and 8-byte ranges start at offset 27. The record is added to CurrentCell.ors()
    /// only if the trailing fields fit.
    /// </summary>
    private void HandleRangeValues(EofTrackingReader reader)
    {
        RangeListRecord record = new RangeListRecord(CurrentCell.ors());
        int offset = 19;
        int count = BitConverter.ToUInt16(Data, offset);
        offset += 8;
        for (int i = 0; i < count; i++)
        {
            CellRange6 range = default(CellRange6);
            range.bhlw = BitConverter.ToUInt16(Data, offset);
            range.bhlx = BitConverter.ToUInt16(Data, offset + 2);
            // When the column half of a range crosses the record end, a type-2066 record continues
            // it, and any other type is given back. If exactly one byte was left, it is written
            // into Data[3] of the new record and offset becomes -1. The first column then reads
            // bytes 3 and 4, and the last column reads bytes 5 and 6.
            if (offset + 5 >= RecordLength)
            {
                int carried;
                if (offset + 5 != RecordLength)
                {
                    carried = -1;
                }
                else
                {
                    carried = Data[RecordLength - 1];
                }
                RecordType = reader.ReadUInt16(ReadBuffer);
                if (RecordType != 2066)
                {
                    reader.SeekRelative(-2);
                    return;
                }
                this.amaz(reader, 0);
                offset = 0;
                if (carried != -1)
                {
                    Data[3] = (byte)carried;
                    offset = -1;
                }
            }
            range.bhly = BitConverter.ToUInt16(Data, offset + 4);
            range.bhlz = BitConverter.ToUInt16(Data, offset + 6);
            record.afzm(range);
            offset += 8;
        }
        // Bit 0 of the byte after the ranges decides whether an extra length-prefixed block is
        // copied, including its 4-byte prefix, when it fits in Data.
        bool hasExtra = (Data[offset] & 1) != 0;
        offset += 4;
        if (offset + 4 > RecordLength)
        {
            return;
        }
        record.afzm(BitConverter.ToUInt16(Data, offset));
        offset += 4;
        record.afzm(amaz(Data, ref offset));
        if (hasExtra)
        {
            int length = BitConverter.ToInt32(Data, offset);
            if (length >= 0 && length <= Data.Length - offset - 4)
            {
                record.afzl = new byte[length + 4];
                Array.Copy(Data, offset, record.afzl, 0, length + 4);
            }
        }
        CurrentCell.ors().aqup(record);
    }
}
