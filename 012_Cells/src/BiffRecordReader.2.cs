/*
 * Turns a binary stream of records into workbook, sheet, settings, drawing and cache objects. Each
 * record is a 16-bit type, a 16-bit length and then a payload. ReadSheetRecords is the main loop:
 * it reads only the type and hands off to a handler, and the handler must read the length and
 * payload so the stream ends up on the next type. Handlers that gather a run of records read one
 * type ahead and then seek back two bytes, which leaves that type for the caller. The fields
 * RecordType, RecordLength and Data hold the current record between calls, and ReadRecordData is
 * the usual way to fill them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

internal partial class BiffRecordReader : RecordReaderBase2 {
    /// <summary>
    /// Loads the whole record and then parses it in place. A 16-bit options word comes first, then
    /// three length bytes, then up to three strings. Each string becomes a CellFormat9 item on the
    /// current cell's range formatter, with themeIndex 0, 1 or 2 by position, and options bits 1, 2
    /// and 3 choose each item's palette.
    /// </summary>
    internal virtual void ReadNameRecord(EofTrackingReader reader) {
        this.ReadRecordData(reader, 0);
        SheetRangeFormatter formatter = CurrentCell.GetRangeFormatter();
        int offset = 0;
        short options = BitConverter.ToInt16(GetData(), offset);
        offset += 2;
        formatter.SetVertical((options & 1) != 0);
        formatter.SetSkipBlanks((options & 16) != 0);
        // Keeps bits 5 to 9 of the options word; for example, options 0x0160 (352) shifted right
        // by 5 gives 11, and 11 & 31 stays 11.
        formatter.flags = (byte)(options >> 5 & 31);
        // The three lengths sit at bytes 2, 3 and 4, so the first string starts at offset 5.
        int firstLength = Data[offset++];
        int secondLength = Data[offset++];
        int thirdLength = Data[offset++];
        if (firstLength > 0) {
            // Reads the string only if offset plus length stays within Data, where the length is
            // doubled when the byte at offset is nonzero; for example, length 5 needs 5 bytes in
            // the first case and 10 in the second. A skipped string leaves offset unchanged, so
            // the next check starts from the same place.
            if (offset + (Data[offset] == 0 ? firstLength : firstLength << 1) <= Data.Length) {
                // ReadString moves offset forward by ref, so the second and third strings are read
                // from where this one ends.
                string firstText = StringCodec.ReadString(Data, ref offset, firstLength);
                CellFormat9 firstItem = new CellFormat9(formatter);
                firstItem.themeIndex = 0;
                firstItem.palette = (options & 2) == 0 ? AlignmentKind2.Default : AlignmentKind2.Alternate;
                firstItem.label = firstText;
                formatter.AddItem(firstItem);
            }
        }
        if (secondLength > 0) {
            if (offset + (Data[offset] == 0 ? secondLength : secondLength << 1) <= Data.Length) {
                string secondText = StringCodec.ReadString(Data, ref offset, secondLength);
                CellFormat9 secondItem = new CellFormat9(formatter);
                secondItem.themeIndex = 1;
                secondItem.palette = (options & 4) == 0 ? AlignmentKind2.Default : AlignmentKind2.Alternate;
                secondItem.label = secondText;
                formatter.AddItem(secondItem);
            }
        }
        if (thirdLength > 0) {
            if (offset + (Data[offset] == 0 ? thirdLength : thirdLength << 1) <= Data.Length) {
                string thirdText = StringCodec.ReadString(Data, ref offset, thirdLength);
                CellFormat9 thirdItem = new CellFormat9(formatter);
                thirdItem.themeIndex = 2;
                thirdItem.palette = (options & 8) == 0 ? AlignmentKind2.Default : AlignmentKind2.Alternate;
                thirdItem.label = thirdText;
                formatter.AddItem(thirdItem);
            }
        }
    }

    /// <summary>
    /// Skips whole records until the type read equals recordType. It stops just after that type, so
    /// the matching record's length has not yet been read when it returns.
    /// </summary>
    private void SkipToRecord(ushort recordType, EofTrackingReader reader) {
        while (true) {
            RecordType = reader.ReadUInt16(ReadBuffer);
            if (RecordType == recordType) {
                break;
            }
            RecordLength = reader.ReadUInt16(ReadBuffer);
            reader.SeekRelative(RecordLength);
        }
    }

    /// <summary>
    /// Like SkipToRecord, but also stops on stopType. On a match it returns true with the length
    /// still unread. On stopType it steps back two bytes so the caller reads that type again, and
    /// returns false.
    /// </summary>
    private bool FindRecord(ushort recordType, ushort stopType, EofTrackingReader reader) {
        while (true) {
            RecordType = reader.ReadUInt16(ReadBuffer);
            if (RecordType == recordType) {
                return true;
            }
            if (RecordType == stopType) {
                reader.SeekRelative(-2);
                return false;
            }
            RecordLength = reader.ReadUInt16(ReadBuffer);
            reader.SeekRelative(RecordLength);
        }
    }

    /// <summary>
    /// Starts a fresh amab table and reads a run of consecutive records of type 30 or 1054. The
    /// caller has already read the first type, which is why the loop is a do-while. The one type
    /// read past the run is pushed back at the end.
    /// </summary>
    private void ReadRecordGroup2(EofTrackingReader reader) {
        amab = new Hashtable();
        do {
            if (IsEnabled) {
                CellResult result = ReadColumnInfo(reader);
                // Every parsed result is appended to the workbook's number-format list, whether or
                // not it also gets an index entry below.
                Workbook.GetNumberFormats().Add(result);
                // A record of two bytes or fewer gets no index entry. Otherwise its first UInt16
                // is the key in amab and can raise the workbook's maximum; for example, key 170
                // with a current maximum of 164 sets the maximum to 170.
                if (RecordLength > 2) {
                    int formatIndex = BitConverter.ToUInt16(Data, 0);
                    amab[formatIndex] = result;
                    if (formatIndex > Workbook.GetMaxFormatIndex()) {
                        Workbook.SetMaxFormatIndex((ushort)formatIndex);
                    }
                }
            } else {
                // When reading is disabled, the payload is still skipped so the stream stays on
                // record boundaries.
                SkipRecord3(reader);
            }
            RecordType = reader.ReadUInt16(ReadBuffer);
        } while (RecordType == 1054 || RecordType == 30);
        reader.SeekRelative(-2);
    }

    /// <summary>
    /// Call this after the type has been read: it reads the length and seeks past the payload
    /// without keeping it.
    /// </summary>
    internal void SkipRecord3(EofTrackingReader reader) {
        RecordLength = reader.ReadUInt16(ReadBuffer);
        reader.SeekRelative(RecordLength);
    }

    /// <summary>
    /// Skips the payload like SkipRecord3, but first throws InvalidData when the declared length is
    /// below minLength. Returns the length.
    /// </summary>
    internal int SkipRecordChecked(EofTrackingReader reader, int minLength) {
        RecordLength = reader.ReadUInt16(ReadBuffer);
        if (RecordLength < minLength) {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188251093));
        }
        reader.SeekRelative(RecordLength);
        return RecordLength;
    }

    /// <summary>
    /// Reads the length, checks it against minLength, and loads the payload into a new Data array.
    /// A zero length leaves Data null, so callers that pass minLength 0 must check RecordLength or
    /// Data before indexing. For example, minLength 2 with a declared length of 1 throws before any
    /// payload byte is read.
    /// </summary>
    internal int ReadRecordData(EofTrackingReader reader, int minLength) {
        RecordLength = reader.ReadUInt16(ReadBuffer);
        if (RecordLength < minLength) {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188251093));
        }
        if (RecordLength != 0) {
            Data = new byte[RecordLength];
            reader.ReadBytes(Data);
        } else {
            Data = null;
        }
        return RecordLength;
    }

    /// <summary>
    /// Collects the payloads of back-to-back records of types 67, 224, 579 and 1091 into the amac
    /// list, creating it on first use. Each record must hold at least 6 bytes. Reading stops at the
    /// first other type, which is pushed back.
    /// </summary>
    private void ReadContinuedRecords2(EofTrackingReader reader) {
        if (IsEnabled && amac == null) {
            amac = new ArrayList();
        }
        while (true) {
            if (IsEnabled) {
                this.ReadRecordData(reader, 6);
                amac.Add(Data);
            } else {
                SkipRecord3(reader);
            }
            RecordType = reader.ReadUInt16(ReadBuffer);
            ushort nextType = RecordType;
            if (nextType != 67 && nextType != 224 && nextType != 579 && nextType != 1091) {
                break;
            }
        }
        reader.SeekRelative(-2);
    }

    /// <summary>
    /// Works only on the Data already loaded; the reader argument is not read. A name is read from
    /// offset 6, using alzx as the cursor, and cut to 31 characters. It is matched to a workbook
    /// sheet, and that sheet then gets an id, a visibility byte and a kind. Any exception in here
    /// is turned into an InvalidData FormulaException.
    /// </summary>
    private void ReadOutlineLevels(EofTrackingReader reader) {
        try {
            alzx[0] = 6;
            string sheetName = ReadShortString(Data, alzx);
            if (sheetName.Length >= 32) {
                sheetName = sheetName.Substring(0, 31);
            }
            int sheetIndex = Workbook.IndexOfSheet(sheetName);
            // amad is kept aligned with sheet positions. If the sheet index is past the end, it is
            // padded with -1; for example, a count of 2 and an index of 4 add -1 at positions 2
            // and 3, and the Add below then lands at position 4.
            if (sheetIndex > amad.GetCount()) {
                ErrorLogger.Warn(StringPool.Lookup(-188245691));
                for (int index = amad.GetCount(); index < sheetIndex; index++) {
                    amad.Add(-1);
                }
            }
            Worksheet3 sheet = Workbook[sheetIndex];
            // Uses the table built by record type 317 when one exists and covers this sheet.
            // MaxSheetId is then set from the largest value seen in that table.
            if (RowStyles != null && sheetIndex < RowStyles.Length) {
                sheet.sheetId = RowStyles[sheetIndex];
                Workbook.MaxSheetId = MaxStyleIndex;
            }
            // Bytes 0 to 3 are kept as an Int32 in amad, byte 4 is the visibility, and byte 5
            // picks the kind. Kind values other than 0, 1, 2 and 6 all map to Other.
            amad.Add(BitConverter.ToInt32(Data, 0));
            sheet.SetVisibility(Data[4]);
            switch (Data[5]) {
            case 0:
                sheet.SetSheetKind(SheetState.Worksheet);
                break;
            case 1:
                sheet.SetSheetKind(SheetState.Macro);
                break;
            case 2:
                sheet.SetSheetKind(SheetState.Chart);
                break;
            case 6:
                sheet.SetSheetKind(SheetState.VbaModule);
                break;
            default:
                sheet.SetSheetKind(SheetState.Other);
                break;
            }
        } catch {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188245760));
        }
    }

    /// <summary>
    /// When ReadsSharedStrings is set, it gathers the first payload (at least 8 bytes) and the
    /// payloads of all type-60 records that follow, then passes them to RecordReader3 to parse as
    /// one unit. Otherwise it skips the same records. In both cases the first non-60 type is pushed
    /// back.
    /// </summary>
    [Toggle(true)]
    private void ReadChartObjects(EofTrackingReader reader) {
        if (ReadsSharedStrings) {
            ArrayList records = new ArrayList();
            this.ReadRecordData(reader, 8);
            records.Add(Data);
            while (true) {
                RecordType = reader.ReadUInt16(ReadBuffer);
                if (RecordType != 60) {
                    break;
                }
                this.ReadRecordData(reader, 0);
                records.Add(Data);
            }
            reader.SeekRelative(-2);
            RecordReader3 stringReader = new RecordReader3(records, Workbook);
            stringReader.ReadAllEntries();
            return;
        }
        SkipRecord3(reader);
        while (true) {
            RecordType = reader.ReadUInt16(ReadBuffer);
            if (RecordType != 60) {
                break;
            }
            SkipRecord3(reader);
        }
        reader.SeekRelative(-2);
    }

    /// <summary>
    /// Skips records until type 10, then seeks past the two length bytes that follow it. The
    /// payload of the type-10 record itself is not skipped.
    /// </summary>
    private void SkipToEndMarker(EofTrackingReader reader) {
        while (true) {
            RecordType = reader.ReadUInt16(ReadBuffer);
            if (RecordType == 10) {
                break;
            }
            RecordLength = reader.ReadUInt16(ReadBuffer);
            reader.SeekRelative(RecordLength);
        }
        reader.SeekRelative(2);
    }

    /// <summary>
    /// Main dispatch loop over the record stream. It reads a type, then either the case handles the
    /// record or a helper reads its length and payload. It returns true when a type-10 record
    /// completes the read. It returns false if the stream ends first or if the encryption check
    /// fails. amae is created only once, on the first call, from the underlying stream.
    /// </summary>
    [Toggle(true)]
    internal bool ReadSheetRecords(EofTrackingReader reader) {
        ReadHeader(reader);
        if (amae == null) {
            amae = new BinaryBlockReader(reader.baseStream);
        }
        while (!reader.endOfStream) {
            RecordType = reader.ReadUInt16(ReadBuffer);
            switch (RecordType) {
            case 10: {
                    // Steps over the length field of the type-10 record.
                    reader.SeekRelative(2);
                    // When alzz is false, pending records are flushed if amak holds any. If amak
                    // is null, the cell-format collection is given its defaults instead.
                    if (!alzz) {
                        if (amak != null) {
                            FlushPendingRecords();
                        } else {
                            ((DefinedNameCollection2)Workbook.GetCellFormats()).InitializeDefaults();
                        }
                    }
                    // Integer division runs before the conversion to double. For example,
                    // CharWidth 7 and Padding 5 give (56+5)/8 = 7, then (7+1)*8 = 64, then 64-5 =
                    // 59, and 59/7 ≈ 8.43.
                    double columnWidth = (double)(((Workbook.CharWidth * 8 + Workbook.Padding) / 8 + 1) * 8 - Workbook.Padding) / (double)Workbook.CharWidth;
                    for (int sheetIndex = 0; sheetIndex < Workbook.Count; sheetIndex++) {
                        Workbook[sheetIndex].GetCells().GetColumns().DefaultColumnWidth = columnWidth;
                    }
                    MessageHelper.Notify(Context);
                    return true;
                }
            case 14:
                this.ReadRecordData(reader, 2);
                // A zero first byte turns on precision-as-displayed; any other value leaves the
                // setting unchanged.
                if (Data[0] == 0) {
                    Context.Settings.CalcSettings.SetPrecisionAsDisplayed(true);
                }
                break;
            case 18:
                this.ReadRecordData(reader, 0);
                // Checking RecordLength first matters because a zero-length record leaves Data
                // null.
                if (RecordLength != 0 && Data[0] == 1) {
                    Workbook.GetProtection().ProtectStructure = true;
                }
                break;
            case 19: {
                    this.ReadRecordData(reader, 2);
                    ushort passwordHash = BitConverter.ToUInt16(Data, 0);
                    // A zero hash means no password, so the protection settings are not touched.
                    if (passwordHash != 0) {
                        Workbook.GetProtection().SetPasswordHash(passwordHash);
                    }
                    break;
                }
            case 23:
                ReadRowHeights(reader);
                break;
            case 24:
                ReadContinuedRecords(reader);
                break;
            case 25:
                this.ReadRecordData(reader, 0);
                if (RecordLength != 0 && Data[0] == 1) {
                    Workbook.GetProtection().ProtectWindows = true;
                }
                break;
            case 30:
            case 1054:
                ReadRecordGroup2(reader);
                break;
            case 34:
                this.ReadRecordData(reader, 0);
                // Checking Data for null covers a zero-length record, which leaves Data null.
                if (Data != null && Data[0] != 0) {
                    Context.GetSettings().SetDate1904(true);
                }
                break;
            case 47:
                // A failed encryption step ends the whole read with false.
                if (!ReadEncryption(reader)) {
                    return false;
                }
                break;
            case 49:
            case 561:
                ReadFont(reader);
                break;
            case 60:
                // A stray type-60 record is just skipped. A run of them after type 252 is consumed
                // by ReadChartObjects instead.
                SkipRecord3(reader);
                break;
            case 61:
                ReadPageSetup(reader);
                break;
            case 66:
                ReadZoomScale(reader);
                break;
            case 67:
            case 224:
            case 579:
            case 1091:
                ReadContinuedRecords2(reader);
                break;
            case 91: {
                    this.ReadRecordData(reader, 4);
                    WriteProtection fileSharing = Context.GetSettings().GetFileSharing();
                    fileSharing.SetReadOnlyRecommended(Data[0] == 1);
                    fileSharing.SetPasswordHash(BitConverter.ToUInt16(Data, 2));
                    break;
                }
            case 92:
            case 193:
            case 194:
            case 195:
            case 225:
            case 226:
                ReadSharedRecord(reader);
                break;
            case 96:
                // Marks the document as a template and skips the payload.
                Context.Format = DocumentFormat2.Template;
                RecordLength = reader.ReadUInt16(ReadBuffer);
                reader.SeekRelative(RecordLength);
                break;
            case 133:
                ReadDrawingRecords(reader);
                break;
            case 134:
                this.ReadRecordData(reader, 0);
                break;
            case 140:
                ReadCountry(reader);
                break;
            case 141:
                this.ReadRecordData(reader, 2);
                // Values other than 0, 1 and 2 leave the object-display setting as it was.
                switch (Data[0]) {
                case 0:
                    Context.GetSettings().SetObjectDisplay(ObjectDisplay.ShowAll);
                    break;
                case 1:
                    Context.GetSettings().SetObjectDisplay(ObjectDisplay.Placeholders);
                    break;
                case 2:
                    Context.GetSettings().SetObjectDisplay(ObjectDisplay.HideAll);
                    break;
                }
                break;
            case 146:
                ReadPalette(reader);
                break;
            case 156:
                this.ReadRecordData(reader, 2);
                Workbook.GetPreservedRecords().SetFunctionGroupCount(BitConverter.ToUInt16(Data, 0));
                break;
            case 211:
                RecordLength = reader.ReadUInt16(ReadBuffer);
                if (RecordLength != 0) {
                    reader.SeekRelative(RecordLength);
                }
                // The VBA flag is set only when alzd asks for VBA projects; the payload is skipped
                // either way.
                if ((alzd & RecordFlags.VbaProject) != 0) {
                    Workbook.SetHasVbaProject(true);
                }
                break;
            case 213:
                ReadExternalLinks(reader);
                break;
            case 218:
                this.ReadRecordData(reader, 2);
                Context.GetSettings().SetBookOptions(BitConverter.ToInt16(Data, 0));
                break;
            case 222: {
                    this.ReadRecordData(reader, 8);
                    // Bytes 0 and 1 are not used here. Rows are UInt16 values at offsets 2 and 4,
                    // and columns are single bytes at 6 and 7.
                    int firstRow = BitConverter.ToUInt16(Data, 2);
                    int lastRow = BitConverter.ToUInt16(Data, 4);
                    int firstColumn = Data[6];
                    int lastColumn = Data[7];
                    Workbook.SetOleSize(firstRow, lastRow, firstColumn, lastColumn);
                    break;
                }
            case 235:
                // Object records are parsed only when alzd includes Drawings; otherwise they are
                // skipped.
                if ((alzd & RecordFlags.Drawings) != 0) {
                    this.ReadObjects(reader, Workbook.GetDrawingGroup());
                } else {
                    SkipRecord3(reader);
                }
                break;
            case 252:
                ReadChartObjects(reader);
                break;
            case 317:
                this.ReadRecordData(reader, 0);
                if (RecordLength <= 0) {
                    break;
                }
                // Holds one UInt16 per entry, so an odd trailing byte is ignored. A zero entry
                // discards the whole table and resets MaxStyleIndex to 1. Otherwise MaxStyleIndex
                // only grows; for example, bytes 01 00 03 00 02 00 give the table [1, 3, 2] and
                // raise the maximum to at least 3.
                RowStyles = new int[RecordLength / 2];
                for (int tabIndex = 0; tabIndex < RowStyles.Length; tabIndex++) {
                    RowStyles[tabIndex] = BitConverter.ToUInt16(Data, tabIndex * 2);
                    if (RowStyles[tabIndex] == 0) {
                        RowStyles = null;
                        MaxStyleIndex = 1;
                        break;
                    }
                    if (RowStyles[tabIndex] > MaxStyleIndex) {
                        MaxStyleIndex = RowStyles[tabIndex];
                    }
                }
                break;
            case 352:
                this.ReadRecordData(reader, 2);
                // The flag is set when either of the first two bytes is nonzero.
                if (Data[0] != 0 || Data[1] != 0) {
                    Workbook.SetUsesNaturalLanguage(true);
                }
                break;
            case 425:
                ReadDataCacheHeader(reader);
                break;
            case 430:
                ReadSupBook(reader);
                break;
            case 431:
                this.ReadRecordData(reader, 2);
                Workbook.GetPreservedRecords().SetRevisionProtection(Data);
                break;
            case 442:
                this.ReadRecordData(reader, 3);
                // Resets the shared cursor to the start of Data before reading the code name.
                alzx[0] = 0;
                Workbook.SetCodeName(ReadString(Data, alzx));
                break;
            case 444:
                this.ReadRecordData(reader, 2);
                Workbook.GetPreservedRecords().SetRevisionPassword(Data);
                break;
            case 445:
                RecordLength = reader.ReadUInt16(ReadBuffer);
                if (RecordLength != 0) {
                    reader.SeekRelative(RecordLength);
                }
                Workbook.SetNoMacros(true);
                break;
            case 449: {
                    this.ReadRecordData(reader, 8);
                    // Only a positive Int32 at offset 4 is stored, as a decimal string; zero or a
                    // negative value leaves the calc id unchanged.
                    int calcId = BitConverter.ToInt32(Data, 4);
                    if (calcId > 0) {
                        Context.Settings.CalcSettings.SetCalcId(calcId.ToString());
                    }
                    break;
                }
            case 659:
                ReadStyle(reader);
                break;
            case 2147:
                // The extension block needs at least 20 bytes and is loaded only when alzd
                // includes Extended.
                if ((alzd & RecordFlags.Extended) != 0) {
                    this.ReadRecordData(reader, 20);
                    Context.GetSettings().GetBookExtension().Load(Data);
                } else {
                    SkipRecord3(reader);
                }
                break;
            case 2148:
                if ((alzd & RecordFlags.Extended) != 0) {
                    this.ReadRecordData(reader, 0);
                    Workbook.GetPreservedRecords().GetExtraRecords().Add(Data);
                } else {
                    SkipRecord3(reader);
                }
                break;
            case 2150:
                if ((alzd & RecordFlags.Drawings) != 0) {
                    this.ReadObjects(reader, Workbook.GetShapeGroup());
                } else {
                    SkipRecord3(reader);
                }
                break;
            case 2166:
                ReadChartSeries(reader);
                break;
            case 2172:
                ValidateCount(reader);
                break;
            case 2173:
                ReadTable(reader);
                break;
            case 2180:
                ReadAdditionalRecords(reader);
                break;
            case 2188:
                this.ReadRecordData(reader, 2);
                // The minimum is 2 bytes, but byte 12 is read only when the record is longer than
                // 12. A zero there turns the compatibility check on.
                if (RecordLength > 12) {
                    Context.GetSettings().SetCompatibilityCheck(Data[12] == 0);
                }
                break;
            case 2189:
                ReadCellFormat(reader);
                break;
            case 2190:
                ReadTableStyles(reader);
                break;
            case 2196:
                ReadStringRecord(reader);
                break;
            case 2198:
                ReadEmbeddedData(reader);
                break;
            default:
                // Unknown types are skipped by their length, which keeps the loop on record
                // boundaries.
                RecordLength = reader.ReadUInt16(ReadBuffer);
                reader.SeekRelative(RecordLength);
                break;
            }
        }
        // Reached only when the stream ends before a type-10 record.
        return false;
    }

    /// <summary>
    /// Reads a 16-bit key and a 16-bit hash from Data at offset and offset+2, and checks them
    /// against the settings password. A null or empty password is replaced by a pooled default
    /// string. A mismatch throws IncorrectPassword. On success, encryption is cleared and the
    /// streams are written with amau, using settings built from the same password.
    /// </summary>
    internal void VerifyPassword(EofTrackingReader reader, int offset) {
        string password = Context.GetSettings().GetPassword();
        if (Context.GetSettings().GetPassword() == null || Context.GetSettings().GetPassword() == string.Empty) {
            password = StringPool.Lookup(-187817197);
        }
        ushort key = BitConverter.ToUInt16(Data, offset);
        ushort hash = BitConverter.ToUInt16(Data, offset + 2);
        if (!ExternalSettings.Verify(password, hash, key)) {
            throw new FormulaException(ErrorKind.IncorrectPassword, StringPool.Lookup(-187817281));
        }
        Context.GetSettings().SetEncryptionType(ColorSet.None);
        this.WriteStreams(reader.baseStream, amau, new ExternalSettings(password));
    }

    /// <summary>
    /// Calls WriteRecordHeader for each record in a run, then appends the current Data to
    /// FutureRecords, creating the list on first use. The run continues while the next type is 2175
    /// or falls between 2180 and 2186. The type that ends the run is pushed back.
    /// </summary>
    private void ReadAdditionalRecords(EofTrackingReader reader) {
        while (true) {
            this.WriteRecordHeader(reader, RecordType);
            if (Workbook.GetPreservedRecords().FutureRecords == null) {
                Workbook.GetPreservedRecords().FutureRecords = new List<byte[]>();
            }
            Workbook.GetPreservedRecords().FutureRecords.Add(Data);
            RecordType = reader.ReadUInt16(ReadBuffer);
            ushort nextType = RecordType;
            // The unsigned subtraction tests a range with one compare: 2186 gives 6 and stays in
            // the run, while 2179 wraps to 4294967295 and ends it.
            if (nextType != 2175 && (uint)(nextType - 2180) > 6u) {
                break;
            }
        }
        reader.SeekRelative(-2);
    }

    /// <summary>
    /// Builds one drawing item from a record of at least 12 bytes. position is a one-element array
    /// used as a shared cursor, so each string reader below moves it forward. The fields are read
    /// in a fixed order, and each step's skip sizes put the cursor on the next field. Behaviour
    /// differs by kind: kinds 4, 5 and 7 get their own refresh handling, and kinds 1, 4, 5 and 6
    /// each read their own tail before the common name, text, URL and payload fields.
    /// </summary>
    private void ReadChartSeries(EofTrackingReader reader) {
        this.ReadRecordData(reader, 12);
        int[] position = new int[1];
        position[0] = 4;
        BaseItem item;
        // Bytes 0 to 3 are not used here. The kind, which chooses the element type, is an Int16 at
        // offset 4.
        int kind = BitConverter.ToInt16(Data, position[0]);
        position[0] += 2;
        item = DrawingCollection.CreateElement(kind, Context);
        Context.GetDrawings().Add(item);
        // Index is the item's 1-based position, because it is set after the Add.
        item.Index = Context.GetDrawings().Count;
        int options = BitConverter.ToInt16(Data, position[0]);
        position[0] += 2;
        item.SetRememberCredentials((options & 1) != 0);
        bool hasExtraText = false;
        // Only kind 4 is cast to NodeState. Its option bit 1 sets the dirty flag, and bit 2 says
        // whether an extra string appears after the five fixed strings.
        if (kind == 4) {
            ((NodeState)item).SetDirty((options & 2) != 0);
            hasExtraText = (options & 4) != 0;
        }
        item.SetSaved((options & 8) != 0);
        item.SetTrusted((options & 16) != 0);
        item.SetLogging((options & 32) != 0);
        item.SetReadOnly((options & 64) != 0);
        item.SetEncrypted((options & 128) != 0);
        item.SetCompressed((options & 256) != 0);
        // The argument count is an Int16, but the cursor moves 4 bytes, so the two bytes after it
        // are skipped.
        int argumentCount = BitConverter.ToInt16(Data, position[0]);
        position[0] += 4;
        int connectionFlags = BitConverter.ToInt16(Data, position[0]);
        position[0] += 2;
        item.SetAutoReconnect((connectionFlags & 1) != 0);
        item.SetPooled((connectionFlags & 2) != 0);
        if (kind == 4) {
            NodeState state = (NodeState)item;
            state.SetSelected((connectionFlags & 4) != 0);
            state.SetEnabled((connectionFlags & 128) != 0);
        }
        item.IsDirty = (connectionFlags & 16) != 0;
        short refreshFlags = BitConverter.ToInt16(Data, position[0]);
        position[0] += 2;
        // Kinds 5 and 7 pass false and true respectively to the same ApplyOptions routine. Other
        // kinds ignore the refresh flags.
        switch (kind) {
        case 4:
            SheetRecordParser.ApplyOptions(item, refreshFlags);
            break;
        case 5:
            SheetRecordParser.ApplyOptions(item, refreshFlags, false);
            break;
        case 7:
            SheetRecordParser.ApplyOptions(item, refreshFlags, true);
            break;
        }
        // Three single bytes in a row: source type, version and retries.
        item.SourceType = Data[position[0]];
        item.Version = Data[position[0] + 1];
        item.Retries = Data[position[0] + 2];
        position[0] += 3;
        item.Timeout = BitConverter.ToInt16(Data, position[0]);
        position[0] += 2;
        int accessor = BitConverter.ToInt16(Data, position[0]);
        // Accessor values other than 1 to 3 leave Protocol unchanged. The cursor still moves 2
        // bytes.
        switch (accessor) {
        case 1:
            item.Protocol = AccessorKind.Odbc;
            break;
        case 2:
            item.Protocol = AccessorKind.Dao;
            break;
        case 3:
            item.Protocol = AccessorKind.Other;
            break;
        }
        position[0] += 2;
        // The reconnect value is an Int16 followed by two bytes that are skipped, hence the 4-byte
        // step.
        int reconnect = BitConverter.ToInt16(Data, position[0]);
        position[0] += 4;
        switch (reconnect) {
        case 0:
            item.ReconnectionMethod = AccessLevel3.Required;
            break;
        case 1:
            item.ReconnectionMethod = AccessLevel3.Always;
            break;
        case 2:
            item.ReconnectionMethod = AccessLevel3.Never;
            break;
        }
        // The credentials method is one byte followed by a skipped byte. Values above 3 leave the
        // method unset.
        byte credentials = Data[position[0]];
        position[0] += 2;
        switch (credentials) {
        case 0:
            item.SetCredentialsMethod(PlatformKind.Integrated);
            break;
        case 1:
            item.SetCredentialsMethod(PlatformKind.None);
            break;
        case 2:
            item.SetCredentialsMethod(PlatformKind.Prompt);
            break;
        case 3:
            item.SetCredentialsMethod(PlatformKind.Stored);
            break;
        }
        // The five strings must be read in exactly this order, because each read moves the shared
        // cursor.
        item.Secret = ReadLongString(Data, position);
        item.Domain = ReadLongString(Data, position);
        item.Server = ReadLongString(Data, position);
        item.SetLabel(ReadLongString(Data, position));
        item.SetUserName(ReadLongString(Data, position));
        if (hasExtraText) {
            string extraText = ReadLongString(Data, position);
            if (kind == 4) {
                ((NodeState)item).ExtraText = extraText;
            }
        }
        // Arguments are parsed only when the count is positive and the trusted flag (option bit 4)
        // is set.
        if (argumentCount > 0 && item.IsTrusted()) {
            ChartSeriesList arguments = item.GetEntries();
            for (int argumentIndex = 0; argumentIndex < argumentCount; argumentIndex++) {
                ArgumentRecord2 argument = new ArgumentRecord2(item);
                arguments.Add(argument);
                argument.Name = ReadLongString(Data, position);
                // The low three bits of this byte give the value kind. The cursor then skips 4
                // bytes to a flags byte whose bit 0 marks the argument as required, and skips 2
                // more.
                int valueKind = Data[position[0]] & 7;
                position[0] += 4;
                argument.IsRequired = (Data[position[0]] & 1) != 0;
                position[0] += 2;
                // Kind 0 carries a text value and kind 1 a typed value; for any other kind,
                // nothing further is consumed.
                if (valueKind == 0) {
                    argument.DataType = DataType2.Text;
                    argument.SetValue(ReadLongString(Data, position));
                    continue;
                }
                if (valueKind != 1) {
                    continue;
                }
                argument.DataType = DataType2.Value;
                // Each typed value takes an 8-byte slot. For type 2 the slot is skipped and a long
                // string follows. Types other than 1, 2, 4 and 2048 do not move the cursor.
                int valueType = BitConverter.ToInt16(Data, position[0]);
                switch (valueType) {
                case 1:
                    argument.SetValue(BitConverter.ToDouble(Data, position[0]));
                    position[0] += 8;
                    break;
                case 2:
                    position[0] += 8;
                    argument.SetValue(ReadLongString(Data, position));
                    break;
                case 4:
                    argument.SetValue((Data[position[0]] & 15) != 0);
                    position[0] += 8;
                    break;
                case 2048:
                    argument.SetValue(BitConverter.ToInt32(Data, position[0]));
                    position[0] += 8;
                    break;
                }
            }
        }
        // Reads the kind-specific tail. Kind 1 reads a command text. Kind 4 reads notes and a
        // display name. Kind 5 reads an id and up to four id/text pairs. Kind 6 hands the rest to
        // ReadClassDefinition.
        switch (kind) {
        case 1:
            ((PropertyRecord)item).CommandText = ReadLongString(Data, position);
            break;
        case 4:
            NodeState node = (NodeState)item;
            node.SetNotes(ReadUnicodeString(Data, position));
            node.SetDisplayName(ReadUnicodeString(Data, position));
            break;
        case 5:
            PropertyRecord record = (PropertyRecord)item;
            item.GetExtensions().Id = BitConverter.ToInt32(Data, position[0]);
            position[0] += 4;
            int count = BitConverter.ToInt16(Data, position[0]);
            position[0] += 2;
            // At most four ids are allowed; a negative count or one above 4 throws InvalidData.
            if (count < 0 || count > 4) {
                throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-188251093));
            }
            int[] ids = new int[count];
            for (int idIndex = 0; idIndex < count; idIndex++) {
                ids[idIndex] = BitConverter.ToInt16(Data, position[0]);
                position[0] += 2;
            }
            // The id area has room for four slots, so unused slots are skipped, plus two more
            // bytes. For example, a count of 1 reads one id and then skips 6 + 2 bytes.
            position[0] = position[0] + 2 * (4 - count);
            position[0] += 2;
            string[] texts = new string[count];
            for (int textIndex = 0; textIndex < count; textIndex++) {
                texts[textIndex] = ReadLongString(Data, position);
                // The text whose id is zero becomes the command text; the others are read only to
                // move the cursor.
                if (ids[textIndex] == 0) {
                    record.CommandText = texts[textIndex];
                }
            }
            break;
        case 6:
            // ReadClassDefinition returns the new cursor, or -1, which ends parsing here and
            // leaves the payload unset.
            position[0] = SheetRecordParser.ReadClassDefinition((ClassDefinition)item, Data, position[0]);
            if (position[0] == -1) {
                return;
            }
            break;
        }
        // The name, text and URL strings are read for every kind so the cursor stays aligned, but
        // each is only applied to the kinds shown.
        string name = ReadUnicodeString(Data, position);
        if (kind == 1 || kind == 5) {
            ((PropertyRecord)item).Name(name);
        }
        string text = ReadUnicodeString(Data, position);
        if (kind == 1 && !string.IsNullOrEmpty(text)) {
            ((PropertyRecord)item).CommandText = text;
        }
        string url = ReadUnicodeString(Data, position);
        if (kind == 4) {
            ((NodeState)item).SetEditPageUrl(url);
        }
        // The payload kind byte is 1 for a long string, or 2 for an Int16 cache index, which is
        // also linked to the cache list. Any other value leaves the payload unset.
        byte payloadKind = Data[position[0]];
        position[0]++;
        switch (payloadKind) {
        case 1:
            item.Payload = ReadLongString(Data, position);
            return;
        case 2:
            int cacheIndex = BitConverter.ToInt16(Data, position[0]);
            item.Payload = cacheIndex;
            this.LinkConnection(item, cacheIndex, kind);
            return;
        }
    }

    /// <summary>
    /// Finds the first cache entry whose StartIndex matches, skipping entries that are not
    /// External. For an External match, it records the item's 1-based Index as the target's
    /// connection id. For kind 1 or 5 PropertyRecord items, it also copies the target's source text
    /// and name. A null cache list or no match changes nothing.
    /// </summary>
    private void LinkConnection(BaseItem item, int cacheIndex, int kind) {
        if (Context.GetWorksheets().CacheList == null) {
            return;
        }
        foreach (EntryBase entry in Context.GetWorksheets().CacheList) {
            if (entry.StartIndex != cacheIndex) {
                continue;
            }
            if (entry.Definition.Kind() == BuiltinKind.External) {
                LinkedNameTarget target = (LinkedNameTarget)entry.Definition;
                target.ConnectionId = item.Index;
                if (item is PropertyRecord && (kind == 1 || kind == 5)) {
                    ((PropertyRecord)item).Text(target.SourceText);
                    ((PropertyRecord)item).Name(target.SourceName);
                }
                return;
            }
        }
    }

    /// <summary>
    /// Takes the cursor as an array so that the caller's position moves past the string.
    /// </summary>
    private static string ReadLongString(byte[] data, int[] position) {
        StringBuilder builder = new StringBuilder();
        AppendStringChunks(builder, data, position);
        return builder.ToString();
    }

    /// <summary>
    /// Reads an Int32 character count, then appends chunks from StringCodec until that many
    /// characters have arrived. For example, a count of 300 met by chunks of 200 and 100 takes two
    /// passes. A count of zero or less appends nothing but still uses up the 4 count bytes.
    /// </summary>
    private static void AppendStringChunks(StringBuilder builder, byte[] data, int[] position) {
        int offset = position[0];
        int remaining = BitConverter.ToInt32(data, offset);
        position[0] = offset + 4;
        while (remaining > 0) {
            string chunk = StringCodec.ReadString(data, position);
            remaining -= chunk.Length;
            builder.Append(chunk);
        }
    }

    /// <summary>
    /// Reads an Int16 count of long-string segments and joins them. A count of zero returns an
    /// empty string after using up 2 bytes.
    /// </summary>
    internal static string ReadUnicodeString(byte[] data, int[] position) {
        int offset = position[0];
        int chunkCount = BitConverter.ToInt16(data, offset);
        offset += 2;
        position[0] = offset;
        StringBuilder builder = new StringBuilder();
        for (int index = 0; index < chunkCount; index++) {
            AppendStringChunks(builder, data, position);
        }
        return builder.ToString();
    }

    /// <summary>
    /// Runs only when alzd includes Extended. It gathers a package byte stream from this record
    /// (bytes past 16) and from each following type-2175 record (bytes past 12). It then extracts
    /// one entry, feeds it to ThemeReader, and may rename scheme fonts. All records are read before
    /// the try block, so a swallowed failure still leaves the stream on the next record.
    /// </summary>
    private void ReadEmbeddedData(EofTrackingReader reader) {
        if ((alzd & RecordFlags.Extended) == 0) {
            SkipRecord3(reader);
            return;
        }
        this.ReadRecordData(reader, 0);
        MemoryStream stream;
        byte[] content;
        FontSpec font;
        int themeVersion = 0;
        // The Int32 at offset 12 is stored as the palette-state version, and only when the record
        // holds at least 16 bytes.
        if (RecordLength >= 16) {
            themeVersion = BitConverter.ToInt32(Data, 12);
            Context.GetPaletteState().Version = themeVersion;
        }
        stream = new MemoryStream();
        if (RecordLength > 16) {
            stream.Write(Data, 16, RecordLength - 16);
        }
        while (true) {
            RecordType = reader.ReadUInt16(ReadBuffer);
            if (RecordType != 2175) {
                reader.SeekRelative(-2);
                break;
            }
            this.ReadRecordData(reader, 0);
            if (RecordLength > 12) {
                stream.Write(Data, 12, RecordLength - 12);
            }
        }
        content = null;
        try {
            bool loaded = false;
            if (stream.Length != 0L) {
                stream.Position = 0L;
                content = Compressor.ExtractEntry(Package.Open((Stream)stream), StringPool.Lookup(-188055758), false);
                if (content != null) {
                    loaded = true;
                }
            } else if (themeVersion == 124226) {
                content = Encoding.UTF8.GetBytes(DocumentPartWriter.BuildDefaultContent());
                loaded = true;
                Context.GetPaletteState().IsDefault = true;
            }
            if (content != null) {
                ThemeReader themeReader = new ThemeReader(Context.GetPaletteState());
                themeReader.Read(content, loaded);
                // Font renaming runs only when no records were collected into amac. Formats whose
                // font scheme is Major get HeaderText, those with Minor get FooterText, and the
                // fonts are refreshed afterwards.
                if (amac == null) {
                    LoadHeaderFooter();
                    if (HeaderText != null || FooterText != null) {
                        foreach (object format in (DefinedNameCollection2)Workbook.GetCellFormats()) {
                            if (format != null) {
                                font = ((CellFormat7)format).GetFont();
                                if (font != null) {
                                    if (font.GetScheme() == LinkTarget.Major) {
                                        if (HeaderText != null) {
                                            font.SetName(HeaderText);
                                        }
                                    } else if (font.GetScheme() == LinkTarget.Minor && FooterText != null) {
                                        font.SetName(FooterText);
                                    }
                                }
                            }
                        }
                        Workbook.RefreshFonts();
                    }
                }
            }
        } catch {
        }
    }

    /// <summary>
    /// Language 0 means no language is set in settings, so the current culture's LCID is used. The
    /// two font-name lookups differ only by their boolean argument.
    /// </summary>
    private void LoadHeaderFooter() {
        int lcid;
        if ((int)Context.GetSettings().GetLanguage() == 0) {
            lcid = CultureInfo.CurrentCulture.LCID;
        } else {
            lcid = CultureHelper.ToLcid(Context.GetSettings().GetLanguage());
        }
        CalcPolicy policy = Context.GetPaletteState();
        HeaderText = policy.Fonts.GetFontName(lcid, true);
        FooterText = policy.Fonts.GetFontName(lcid, false);
    }

    private void ReadExternalLinks(EofTrackingReader reader) {
        // Steps back so that TryReadLinkRecord reads the type-213 record again as the first one of
        // the loop.
        reader.SeekRelative(-2);
        // Without the PivotCaches flag, every record up to a stop type is skipped.
        if ((alzd & RecordFlags.PivotCaches) == 0) {
            while (this.TryReadLinkRecord(reader, false)) {
                SkipRecord3(reader);
            }
            return;
        }
        EntryBase entry = null;
        // External definitions get consecutive connection ids starting at 1, in stream order.
        int connectionId = 1;
        while (this.TryReadLinkRecord(reader, false)) {
            ushort linkType = RecordType;
            // A type-213 record opens a new cache entry. Its first UInt16 is the start index,
            // which can raise the collection's MaxIndex.
            if (linkType == 213) {
                this.ReadRecordData(reader, 0);
                entry = new SheetTable(Workbook.GetCaches());
                Workbook.GetCaches().Add(entry);
                entry.StartIndex = BitConverter.ToUInt16(Data, 0);
                if (entry.StartIndex > Workbook.GetCaches().MaxIndex) {
                    Workbook.GetCaches().MaxIndex = entry.StartIndex;
                }
            } else if (linkType == 227) {
                this.ReadRecordData(reader, 0);
                BuiltinKind kind = ColorConverter.ToBuiltinKind(BitConverter.ToUInt16(Data, 0));
                entry.Definition = CellStore.CreateDefinition(entry, kind);
                switch (kind) {
                case BuiltinKind.Sheet:
                    this.ReadNameFormula(reader, (NameFormula)entry.Definition);
                    break;
                case BuiltinKind.Consolidation:
                    this.ReadConsolidatedView(reader, (ConsolidatedView)entry.Definition);
                    break;
                case BuiltinKind.Scenario:
                    this.ReadLinkedNameTarget(reader, (LinkedNameTarget)entry.Definition);
                    break;
                case BuiltinKind.External:
                    ((LinkedNameTarget)entry.Definition).ConnectionId = connectionId++;
                    this.ReadLinkedNameTarget(reader, (LinkedNameTarget)entry.Definition);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Reads the next type and reports whether the link loop should handle it. Types 133, 140, 352,
    /// 425 and 2198 belong to the main loop, so they are pushed back and false is returned. Type
    /// 213 stops only nested reads (stopAtCache true), so the outer loop can start a new entry. All
    /// other types return true with the length still unread.
    /// </summary>
    private bool TryReadLinkRecord(EofTrackingReader reader, bool stopAtCache) {
        RecordType = reader.ReadUInt16(ReadBuffer);
        switch (RecordType) {
        case 133:
        case 140:
        case 352:
        case 425:
        case 2198:
            reader.SeekRelative(-2);
            return false;
        case 213:
            if (stopAtCache) {
                reader.SeekRelative(-2);
                return false;
            }
            return true;
        default:
            return true;
        }
    }

    /// <summary>
    /// Rows are UInt16 values at offsets 0 and 2, and columns are bytes at 4 and 5. A sheet name
    /// starts at offset 6. The range is formatted with 65535 and 255 as row and column limits and
    /// then qualified with the sheet name.
    /// </summary>
    private void ReadAreaFormula(EofTrackingReader reader, NameFormula target) {
        this.ReadRecordData(reader, 6);
        int offset = 0;
        int firstRow = BitConverter.ToUInt16(Data, offset);
        int lastRow = BitConverter.ToUInt16(Data, offset + 2);
        int firstColumn = Data[offset + 4];
        int lastColumn = Data[offset + 5];
        offset += 6;
        string sheetName = ReadUnicodeString(Data, offset);
        string formula = this.QualifyReference(sheetName, RangeOps.FormatRangeList(firstRow, firstColumn, lastRow, lastColumn, 65535, 255));
        target.formulaText = formula;
    }

    /// <summary>
    /// The first byte selects a built-in name, one byte is skipped, and a sheet name follows from
    /// offset 2.
    /// </summary>
    private void ReadBuiltinNameFormula(EofTrackingReader reader, NameFormula target) {
        this.ReadRecordData(reader, 2);
        int offset = 0;
        string builtinName = NameEntry.GetBuiltinName(Data[offset]);
        offset += 2;
        string sheetName = ReadUnicodeString(Data, offset);
        string formula = this.QualifyReference(sheetName, builtinName);
        target.formulaText = formula;
    }

    /// <summary>
    /// Copies everything after the first 4 bytes. The 4-byte minimum keeps the copy length at zero
    /// or more.
    /// </summary>
    private void ReadLayoutData(EofTrackingReader reader, EntryBase entry) {
        this.ReadRecordData(reader, 4);
        byte[] content = new byte[Data.Length - 4];
        Array.Copy(Data, 4, content, 0, content.Length);
        entry.Layout.Load(content);
    }

    /// <summary>
    /// Dispatches records until a stop type or the next type 213. Types 81, 82, 437 and 2148 fill
    /// in the formula or layout; any other type is skipped.
    /// </summary>
    private void ReadNameFormula(EofTrackingReader reader, NameFormula target) {
        while (this.TryReadLinkRecord(reader, true)) {
            switch (RecordType) {
            case 81:
                this.ReadAreaFormula(reader, target);
                break;
            case 82:
                ReadSheetDefinedName(reader, target);
                break;
            case 437:
                ReadBuiltinNameFormula(reader, target);
                break;
            case 2148:
                this.ReadLayoutData(reader, target.owner);
                break;
            default:
                SkipRecord3(reader);
                break;
            }
        }
    }

    /// <summary>
    /// A null or empty sheet name returns the reference unchanged. A name that IsLikelyReference
    /// flags is wrapped in pooled delimiters, with embedded delimiters replaced. Any other name is
    /// joined to the reference with a pooled separator.
    /// </summary>
    internal string QualifyReference(string sheetName, string reference) {
        if (sheetName == null || sheetName == string.Empty) {
            return reference;
        }
        if (FormatUtilities.IsLikelyReference(sheetName)) {
            return StringPool.Lookup(-187750150) + sheetName.Replace(StringPool.Lookup(-187750150), StringPool.Lookup(-187721590)) + StringPool.Lookup(-187720210) + reference;
        }
        return sheetName + StringPool.Lookup(-187751250) + reference;
    }
}
