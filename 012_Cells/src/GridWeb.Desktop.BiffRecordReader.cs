internal partial class BiffRecordReader : RecordReaderBase2 {
    /// <summary>
    /// Reads records until amay(a, true) returns false, dispatching on RecordType. Separate
    /// counters walk the arrays: rangeIndex for 81, 82 and 437 records, pageIndex for 210 records,
    /// and groupIndex with itemIndex for the 209/205 string lists. Record 208 has to come first,
    /// because it allocates b.zlf and b.zlg, which every other case indexes into.
    /// </summary>
    private void ReadConsolidation(EofTrackingReader a, ConsolidatedView b) {
        int rangeIndex = 0;
        int pageIndex = 0;
        // items holds the array made by the latest 209 record, and each 205 record writes into it,
        // so a 209 must come before any 205.
        string[] items = null;
        int groupIndex = 0;
        int itemIndex = 0;
        while (amay(a, true)) {
            switch (RecordType) {
            case 81:
                amaz(a, b.zlf[rangeIndex].bmdn);
                rangeIndex++;
                break;
            case 82:
                lzx(a, b.zlf[rangeIndex].bmdn);
                rangeIndex++;
                break;
            case 208:
                amaz(a, 0);
                b.zlf = new RowEntry2[(int)System.BitConverter.ToInt16(Data, 0)];
                // The 0x80 bit of Data[5] is the top bit of the 16-bit field at offset 4. The else
                // branch therefore reads that field as a group count only when it is non-negative;
                // with the bit set, a single group slot is made.
                b.zle = (Data[5] & 128) != 0;
                if (!b.zle) {
                    b.zlg = new string[(int)System.BitConverter.ToInt16(Data, 4)][];
                } else {
                    b.zlg = new string[1][];
                }
                for (int i = 0; i < b.zlf.Length; i++) {
                    // Every entry gets b and the same Int16 read from offset 2.
                    b.zlf[i] = new RowEntry2(b, System.BitConverter.ToInt16(Data, 2));
                }
                break;
            case 437:
                ambw(a, b.zlf[rangeIndex].bmdn);
                rangeIndex++;
                break;
            case 210: {
                    amaz(a, 0);
                    // One entry per little-endian 16-bit word, and an odd trailing byte is
                    // dropped, so 7 bytes give 3 entries. Values are read unsigned, so bytes FF FF
                    // give 65535.
                    int[] pageItems = new int[Data.Length / 2];
                    for (int i = 0; i < pageItems.Length; i++) {
                        pageItems[i] = System.BitConverter.ToUInt16(Data, i * 2);
                    }
                    // pageIndex is counted apart from rangeIndex, so 210 records fill b.zlf from
                    // index 0 whatever the range records have done.
                    b.zlf[pageIndex].bmdm = pageItems;
                    pageIndex++;
                    break;
                }
            case 209:
                amaz(a, 2);
                // The UInt16 at offset 0 is the item count. The new array goes into the next b.zlg
                // slot, and itemIndex restarts so the following 205 records fill it from 0.
                items = new string[(int)System.BitConverter.ToUInt16(Data, 0)];
                b.zlg[groupIndex] = items;
                groupIndex++;
                itemIndex = 0;
                break;
            case 205:
                amaz(a, 2);
                items[itemIndex] = StringCodec.afhn(Data, 0);
                itemIndex++;
                break;
            case 2148:
                amay(a, b.zlh);
                break;
            }
        }
    }
    /// <summary>
    /// Copies the Data of every record, in order, into one stream and stores the joined bytes in
    /// b.aiui after the loop; no record headers are written. For targets whose uzz() is External,
    /// each record is also passed to ApplyLinkedNameRecord while it is still in Data. The External
    /// check is repeated for every record.
    /// </summary>
    private void ReadLinkedNameData(EofTrackingReader a, LinkedNameTarget b) {
        System.IO.MemoryStream stream = new System.IO.MemoryStream();
        while (amay(a, true)) {
            ambz(a, (int)RecordType);
            stream.Write(Data, 0, Data.Length);
            if (b.uzz() == BuiltinKind.External) {
                ApplyLinkedNameRecord(b);
            }
        }
        stream.Flush();
        b.aiui = stream.ToArray();
    }
    /// <summary>
    /// Keeps state across calls. A 220 record sets the counts amah/amai and the builders amaf/amag,
    /// and later 205 records are appended to them. Example: with amah 2 and amai 1, the first two
    /// 205 records build amaf and the third builds amag.
    /// </summary>
    private void ApplyLinkedNameRecord(LinkedNameTarget a) {
        ushort recordType = RecordType;
        if (recordType == 205) {
            string text = ReadContinuedString(Data);
            // Text goes to amaf while its count is positive, otherwise to amag.
            if (amaf != null && amah > 0) {
                amaf.Append(text);
                amah--;
            } else {
                amag.Append(text);
                amai--;
            }
            // When a count reaches zero, the joined string is written to the target reached
            // through a.aiul.afcr, not to a itself. The count is then set to -1 so the zero test
            // fails for the rest of the run.
            if (amah == 0 && amaf != null && a.aiul.afcr.uzz() == BuiltinKind.External) {
                ((LinkedNameTarget)a.aiul.afcr).aiuk = amaf.ToString();
                amah = -1;
            }
            if (amai == 0 && amag != null && a.aiul.afcr.uzz() == BuiltinKind.External) {
                ((LinkedNameTarget)a.aiul.afcr).aiuj = amag.ToString();
                amai = -1;
            }
        } else if (recordType == 220) {
            // Bit 0 of the 16-bit value at offset 4 decides whether a second count, at offset 14,
            // is read. The count at offset 8 is read in every case.
            if ((System.BitConverter.ToInt16(Data, 4) & 1) > 0) {
                amai = System.BitConverter.ToInt16(Data, 14);
                amag = amai > 0 ? new System.Text.StringBuilder() : null;
            }
            amah = System.BitConverter.ToInt16(Data, 8);
            amaf = amah > 0 ? new System.Text.StringBuilder() : null;
        }
    }
    /// <summary>
    /// Reads a character count as an Int16 at offset 4, then decodes segments with StringCodec.afhn
    /// until their lengths add up to at least that count. The position sits in a one-element array
    /// that is passed to every afhn call, so one slot carries the offset between segments. A count
    /// of zero or less returns an empty string without decoding anything.
    /// </summary>
    private string ReadContinuedString(byte[] a) {
        int[] position = new int[1];
        position[0] = 4;
        int remaining = System.BitConverter.ToInt16(a, position[0]);
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        while (remaining > 0) {
            string part = StringCodec.afhn(a, position);
            remaining -= part.Length;
            builder.Append(part);
        }
        return builder.ToString();
    }
    /// <summary>
    /// Returns the index of the first link whose aofx() is true, after passing that index to
    /// Workbook.bcwp. With no match, a new Internal NameDefinition is appended. bcwp gets
    /// links.Count before Add, which is the index the new link takes (3 when three links exist),
    /// and the return value then comes from Workbook.bcwr().
    /// </summary>
    internal int EnsureInternalLink() {
        LinkCollection links = Workbook.bcwu();
        for (int i = 0; i < links.Count; i++) {
            if (links[i].aofx()) {
                Workbook.bcwp(i);
                return i;
            }
        }
        NameDefinition link = new NameDefinition(LinkKind.Internal);
        Workbook.bcwp(links.Count);
        links.Add(link);
        return Workbook.bcwr();
    }
    /// <summary>
    /// Builds one NameDefinition from the body read through amae and attaches each following
    /// type-35 record to it as a CellReference3. It then adds the link to Workbook.bcwu() and reads
    /// any type-89 records that follow from a through ReadCrnRecords. Both loops read one record
    /// type too far and step back, so the caller gets the next record.
    /// </summary>
    private void ReadSupBook(EofTrackingReader a) {
        amae.ReadBody();
        NameDefinition link = new NameDefinition();
        CellReference3 reference;
        // A 4-byte body has no names. Bytes 2-3 equal to 1,4 mark an internal link and 1,58 an
        // add-in; any other pair leaves the kind unset.
        if (amae.blockLength == 4) {
            if (amae.bodyBuffer[2] == 1 && amae.bodyBuffer[3] == 4) {
                link.aofs(LinkKind.Internal);
                // The current count of bcwu() equals the index this link takes when it is added at
                // the end of the method.
                Workbook.bcwp(Workbook.bcwu().Count);
            } else if (amae.bodyBuffer[2] == 1 && amae.bodyBuffer[3] == 58) {
                link.aofs(LinkKind.AddIn);
            }
        } else {
            // A sheet count of zero makes the link a DDE link for now; the checks below may change
            // it to External.
            int sheetCount = amae.ReadUInt16();
            link.aofs(sheetCount == 0 ? LinkKind.DDELink : LinkKind.External);
            link.aofx(amae.ReadString(true));
            int length = link.aogb() == null ? 0 : link.aogb().Length;
            if (sheetCount == 0) {
                if (length == 0) {
                    link.aofs(LinkKind.External);
                } else if (length > 1 && link.aogb()[0] == 1 || link.aogb().IndexOf('\u0003') == -1) {
                    link.aofs(LinkKind.External);
                }
            }
            NameDefinition.aoga(link.aogb());
            if (sheetCount != 0) {
                string[] sheetNames = new string[sheetCount];
                for (int i = 0; i < sheetCount; i++) {
                    string sheetName = amae.ReadLongString();
                    // Null sheet names are stored as empty strings, so the array holds no nulls.
                    sheetNames[i] = sheetName == null ? string.Empty : sheetName;
                }
                link.aofs(sheetNames);
            }
            if (sheetCount == 0) {
                if (link.aogb() == StringPool.Lookup(-187751097)) {
                    link.aofs(LinkKind.Same);
                }
            } else if (link.aoft()) {
                link.aofr = StringPool.Lookup(-187803658);
            } else if (sheetCount > 0 && length > 1 && link.aogb()[0] > 2 && link.aofs() == LinkKind.External && link.aogb().IndexOf('\u0003') == -1) {
                link.aofr = StringPool.Lookup(-187803658);
            }
        }
        while (true) {
            RecordType = amae.ReadHeader();
            if (RecordType != 35) {
                break;
            }
            amae.ReloadBody();
            reference = new CellReference3(link);
            reference.apdn(amae.ReadUInt16());
            reference.apdn(amae.ReadInt32());
            // When apdv() is true, the name is not read as text. Two bytes are skipped, and a byte
            // from 0 to 13 selects a pooled name string; any higher value leaves the reference
            // without a name from this switch.
            if (reference.apdv()) {
                amae.Advance(2);
                reference.apdm = amae.ReadByte();
                switch (reference.apdm) {
                case 0:
                    reference.apdn(StringPool.Lookup(-188251129));
                    break;
                case 1:
                    reference.apdn(StringPool.Lookup(-188251108));
                    break;
                case 2:
                    reference.apdn(StringPool.Lookup(-188250900));
                    break;
                case 3:
                    reference.apdn(StringPool.Lookup(-188250881));
                    break;
                case 4:
                    reference.apdn(StringPool.Lookup(-188250931));
                    break;
                case 5:
                    reference.apdn(StringPool.Lookup(-188250926));
                    break;
                case 6:
                    reference.apdn(StringPool.Lookup(-188250973));
                    break;
                case 7:
                    reference.apdn(StringPool.Lookup(-188250958));
                    break;
                case 8:
                    reference.apdn(StringPool.Lookup(-188250993));
                    break;
                case 9:
                    reference.apdn(StringPool.Lookup(-188250980));
                    break;
                case 10:
                    reference.apdn(StringPool.Lookup(-188250260));
                    break;
                case 11:
                    reference.apdn(StringPool.Lookup(-188250248));
                    break;
                case 12:
                    reference.apdn(StringPool.Lookup(-188250282));
                    break;
                case 13:
                    reference.apdn(StringPool.Lookup(-187941207));
                    break;
                }
            } else {
                reference.apdn(amae.ReadString(false));
            }
            reference.apdo(amae.ReadRemaining());
            // Only the first reference of a DDE link can turn it into an OLE link, when
            // amae.marker is 9 or apdy() is true. The check runs before Add, while aofu() is still
            // empty.
            if (link.aofs() == LinkKind.DDELink && link.aofu().Count == 0) {
                if (amae.marker == 9 || reference.apdy()) {
                    link.aofs(LinkKind.OLELink);
                }
            }
            link.aofu().Add(reference);
        }
        // The header that ended the loop has already been read, so the reader steps back to leave
        // it for the next read.
        amae.StepBack();
        Workbook.bcwu().Add(link);
        while (true) {
            // Type-89 records are read from a, not from amae. Each one goes to ReadCrnRecords with
            // this link, and the type that ends the loop is rewound with SeekRelative(-2).
            RecordType = a.ReadUInt16(ReadBuffer);
            if (RecordType != 89) {
                break;
            }
            ReadCrnRecords(a, link);
        }
        a.SeekRelative(-2);
    }
    /// <summary>
    /// Reads a count of row records at offset 0 and an optional sheet index at offset 2, which
    /// picks the cache through b.aoft. Each row record must be type 90 or 60; any other type is
    /// rewound and ends the method. The values of one row may run across type-60 continuation
    /// records, which are read as needed.
    /// </summary>
    private void ReadCrnRecords(EofTrackingReader a, NameDefinition b) {
        amaz(a, 4);
        int count = System.BitConverter.ToUInt16(Data, 0);
        int sheetIndex = 0;
        // A record shorter than 4 bytes uses the cache of sheet 0.
        if (RecordLength >= 4) {
            sheetIndex = System.BitConverter.ToUInt16(Data, 2);
        }
        CellRangeStyles sheetCache = b.aoft(sheetIndex);
        // A zero count returns after b.aoft has already been called for the sheet.
        if (count == 0) {
            return;
        }
        for (int i = 0; i < count; i++) {
            RecordType = a.ReadUInt16(ReadBuffer);
            if (RecordType != 90 && RecordType != 60) {
                a.SeekRelative(-2);
                return;
            }
            amaz(a, 0);
            // Byte 0 is the last column and byte 1 the first; if first exceeds last, the column
            // loop does not run.
            byte lastColumn = Data[0];
            byte firstColumn = Data[1];
            int row = System.BitConverter.ToUInt16(Data, 2);
            IndexEntry entry = sheetCache.ncb(row);
            int offset = 4;
            int previous = -1;
            // previous starts at -1, so the first column counts as adjacent only when it is column
            // 0.
            for (int column = firstColumn; column <= lastColumn; column++) {
                // Values are read from offset 4 onward. When the offset passes the end, the next
                // record must be a type-60 continuation, read from offset 0; otherwise its type is
                // rewound and the rest of this row is dropped.
                if (offset >= Data.Length) {
                    RecordType = a.ReadUInt16(ReadBuffer);
                    if (RecordType != 60) {
                        a.SeekRelative(-2);
                        break;
                    }
                    amaz(a, 0);
                    offset = 0;
                }
                // A non-string value needs its tag plus 8 bytes in one piece. When fewer bytes
                // remain, the unread tail is joined with the next continuation into a new Data: a
                // 20-byte record at offset 15 plus a 100-byte continuation gives 105 bytes, read
                // from 0. Strings are left to ReadCachedValue, which splits them itself.
                if (Data[offset] != 2 && offset + 9 > Data.Length) {
                    byte[] head = Data;
                    RecordType = a.ReadUInt16(ReadBuffer);
                    if (RecordType != 60) {
                        a.SeekRelative(-2);
                        break;
                    }
                    amaz(a, 0);
                    byte[] tail = Data;
                    Data = new byte[Data.Length + head.Length - offset];
                    System.Array.Copy(head, offset, Data, 0, head.Length - offset);
                    System.Array.Copy(tail, 0, Data, head.Length - offset, tail.Length);
                    offset = 0;
                }
                // Tag 0 is skipped along with its 8-byte slot and stores nothing. An unknown tag
                // ends the whole method, not just this row.
                switch (Data[offset]) {
                case 0:
                    offset += 9;
                    break;
                case 1:
                    offset = ReadCachedValue(a, entry, previous, column, EncodingKind.Number, offset + 1);
                    break;
                case 2:
                    offset = ReadCachedValue(a, entry, previous, column, EncodingKind.String, offset + 1);
                    break;
                case 4:
                    offset = ReadCachedValue(a, entry, previous, column, EncodingKind.Boolean, offset + 1);
                    break;
                case 16:
                    offset = ReadCachedValue(a, entry, previous, column, EncodingKind.Error, offset + 1);
                    break;
                default:
                    return;
                }
                // previous is set for every column handled, including skipped tag-0 ones, so
                // ReadCachedValue can tell whether a column follows directly.
                previous = column;
            }
        }
    }
    /// <summary>
    /// Appends one cached value to entry and returns the offset in Data just after it, which may
    /// lie in a continuation read here. The stored form is a tag byte (the kind, bit 8 for an
    /// explicit column, and the value itself for booleans and errors). An optional 2-byte column
    /// follows, then 8 number bytes or the string with its 3-byte header.
    /// </summary>
    private int ReadCachedValue(EofTrackingReader a, IndexEntry entry, int previous, int column, EncodingKind kind, int offset) {
        int size = 1;
        // Size counts the tag byte, 2 more for an explicit column, then the payload. Example:
        // column 5 after 2 holding a number gives 1+2+8 = 11. A 4-character 1-byte string right
        // after its neighbour gives 1+3+4 = 8, or 1+3+8 = 12 in 2-byte form. Booleans and errors
        // add nothing.
        if (column - previous != 1) {
            size += 2;
        }
        switch (kind) {
        case EncodingKind.Number:
            size += 8;
            break;
        case EncodingKind.String: {
                int length = System.BitConverter.ToUInt16(Data, offset);
                if (Data[offset + 2] == 0) {
                    size += 3 + length;
                } else {
                    size += 3 + length + length;
                }
                break;
            }
        }
        // acbs() gives the start, and acbp(start, 0, size) is called with the full size before any
        // byte of the value is written to entry.acbo.
        int start = entry.acbs();
        entry.acbp(start, 0, size);
        entry.acbo[start] = (byte)kind;
        int position = 1;
        // Only a gap after the previous column stores the column, as the first 2 bytes of
        // BitConverter.GetBytes(column), together with acbp(column). A directly following non-zero
        // column calls acbr() instead, and column 0 right after -1 does neither.
        if (column - previous != 1) {
            entry.acbo[start] |= 8;
            System.Array.Copy(System.BitConverter.GetBytes(column), 0, entry.acbo, start + position, 2);
            entry.acbp(column);
            position += 2;
        } else if (column != 0) {
            entry.acbr();
        }
        switch (kind) {
        case EncodingKind.Empty:
            offset += 8;
            break;
        case EncodingKind.Boolean:
            // A boolean is kept as bit 16 of the tag and an error as IndexEntry.acbp's result
            // shifted up by 4. Both skip their 8-byte slot in Data.
            if (Data[offset] == 1) {
                entry.acbo[start] |= 16;
            }
            offset += 8;
            break;
        case EncodingKind.Error:
            entry.acbo[start] |= (byte)(IndexEntry.acbp(Data[offset]) << 4);
            offset += 8;
            break;
        case EncodingKind.Number:
            System.Array.Copy(Data, offset, entry.acbo, start + position, 8);
            offset += 8;
            break;
        case EncodingKind.String: {
                // The string header is a 16-bit character count and a flag byte: 0 means 1 byte
                // per character, anything else 2. Example: 6 characters give 9 bytes with flag 0
                // and 15 with flag 1.
                int byteCount = System.BitConverter.ToUInt16(Data, offset);
                int charCount = byteCount;
                if (Data[offset + 2] == 0) {
                    byteCount = 3 + byteCount;
                } else {
                    byteCount = 3 + byteCount + byteCount;
                }
                // A string cut off by the record end is finished from the next type-60 record,
                // whose first byte is its own flag; head holds the bytes from offset to the record
                // end. If the next type isn't 60, it is rewound and offset is returned unchanged,
                // with nothing copied.
                if (offset + byteCount > GetDataEnd()) {
                    byte flag = Data[offset + 2];
                    byte[] head = new byte[RecordLength - offset];
                    System.Buffer.BlockCopy(Data, offset, head, 0, head.Length);
                    RecordType = a.ReadUInt16(ReadBuffer);
                    if (RecordType != 60) {
                        a.SeekRelative(-2);
                    } else {
                        amaz(a, 0);
                        // With the same flag, the head is copied as it is and the rest follows
                        // from byte 1 of the continuation; offset lands just past those bytes.
                        if (Data[0] == flag) {
                            int rest = byteCount - head.Length;
                            System.Buffer.BlockCopy(head, 0, entry.acbo, start + position, head.Length);
                            System.Buffer.BlockCopy(Data, 1, entry.acbo, start + position + head.Length, rest);
                            offset = rest + 1;
                        } else if (flag == 0) {
                            int restBytes = (byteCount - head.Length) * 2;
                            int headChars = head.Length - 3;
                            entry.acbp(start, 0, size + headChars);
                            byte[] wide = new byte[headChars * 2 + 3];
                            System.Buffer.BlockCopy(head, 0, wide, 0, 2);
                            wide[2] = 1;
                            for (int i = 0; i < headChars; i++) {
                                wide[3 + i * 2] = head[3 + i];
                            }
                            head = wide;
                            System.Buffer.BlockCopy(head, 0, entry.acbo, start + position, head.Length);
                            System.Buffer.BlockCopy(Data, 1, entry.acbo, start + position + head.Length, restBytes);
                            offset = restBytes + 1;
                        } else {
                            System.Buffer.BlockCopy(head, 0, entry.acbo, start + position, head.Length);
                            int restChars = charCount - (head.Length - 3) / 2;
                            for (int i = 0; i < restChars; i++) {
                                entry.acbo[start + position + head.Length + i * 2] = Data[1 + i];
                            }
                            offset = restChars + 1;
                        }
                    }
                } else {
                    System.Array.Copy(Data, offset, entry.acbo, start + position, byteCount);
                    offset += byteCount;
                }
                break;
            }
        }
        return offset;
    }
    /// <summary>
    /// Reads a colour index at offset 16 and, for a 40-byte record, a tab colour from offset 24.
    /// Both go to CurrentCell when b is null and to b otherwise. Indices above 65 are ignored, but
    /// the tab colour is read regardless of the index.
    /// </summary>
    private void ReadSheetExtension(EofTrackingReader a, EntryItem b) {
        amaz(a, 20);
        if (b == null) {
            int colorIndex = System.BitConverter.ToInt32(Data, 16);
            if (colorIndex <= 65) {
                CurrentCell.opz(colorIndex);
            }
            if (RecordLength == 40) {
                CurrentCell.tabColor = ReadValue(Data, 24);
            }
        } else {
            int colorIndex = System.BitConverter.ToInt32(Data, 16);
            if (colorIndex <= 65) {
                b.arbk(colorIndex);
            }
            if (RecordLength == 40) {
                b.arax = ReadValue(Data, 24);
            }
        }
    }
    /// <summary>
    /// Without the Palette flag in alzd, the record is skipped through ambq. Otherwise each 4-byte
    /// entry after the 2-byte count is packed as byte0&lt;&lt;16 | byte1&lt;&lt;8 | byte2, with the
    /// fourth byte unused. The results are written into the palette array from slot 8, so slots 0-7
    /// are never written.
    /// </summary>
    private void ReadPalette(EofTrackingReader a) {
        if ((alzd & RecordFlags.Palette) == 0) {
            ambq(a);
            return;
        }
        amaz(a, 2);
        ushort count = System.BitConverter.ToUInt16(Data, 0);
        int[] palette = Workbook.bcwf().pwe;
        // Takes the smallest of the stated count, the entries the data holds and the slots from 8
        // on. Example: count 56, 226 data bytes and 64 slots give min(56, 56, 56) = 56.
        int limit = System.Math.Min((int)count, System.Math.Min((Data.Length - 2) / 4, palette.Length - 8));
        for (int i = 0; i < limit; i++) {
            int index = 4 * i + 2;
            int color = Data[index] << 16 | Data[index + 1] << 8 | Data[index + 2];
            palette[i + 8] = color;
        }
    }
    /// <summary>
    /// The code at offset 0 is applied through bsmv in every case; the code at offset 2 only when
    /// bsnq() is zero.
    /// </summary>
    private void ReadCountry(EofTrackingReader a) {
        amaz(a, 2);
        Context.GetSettings().bsmv(ToCountryCode((int)System.BitConverter.ToUInt16(Data, 0)));
        if ((int)Context.GetSettings().bsnq() == 0) {
            Context.GetSettings().bsnp().bryl(ToCountryCode((int)System.BitConverter.ToUInt16(Data, 2)));
        }
    }
    /// <summary>
    /// Codes not listed here, including 0, return IFontProvider.Default.
    /// </summary>
    private IFontProvider ToCountryCode(int a) {
        switch (a) {
        case 1:
            return IFontProvider.USA;
        case 2:
            return IFontProvider.Canada;
        case 3:
            return IFontProvider.LatinAmerica;
        case 7:
            return IFontProvider.Russia;
        case 20:
            return IFontProvider.Egypt;
        case 30:
            return IFontProvider.Greece;
        case 31:
            return IFontProvider.Netherlands;
        case 32:
            return IFontProvider.Belgium;
        case 33:
            return IFontProvider.France;
        case 34:
            return IFontProvider.Spain;
        case 36:
            return IFontProvider.Hungary;
        case 39:
            return IFontProvider.Italy;
        case 41:
            return IFontProvider.Switzerland;
        case 43:
            return IFontProvider.Austria;
        case 44:
            return IFontProvider.UnitedKingdom;
        case 45:
            return IFontProvider.Denmark;
        case 46:
            return IFontProvider.Sweden;
        case 47:
            return IFontProvider.Norway;
        case 48:
            return IFontProvider.Poland;
        case 49:
            return IFontProvider.Germany;
        case 52:
            return IFontProvider.Mexico;
        case 55:
            return IFontProvider.Brazil;
        case 61:
            return IFontProvider.Australia;
        case 64:
            return IFontProvider.NewZealand;
        case 66:
            return IFontProvider.Thailand;
        case 81:
            return IFontProvider.Japan;
        case 82:
            return IFontProvider.SouthKorea;
        case 84:
            return IFontProvider.VietNam;
        case 86:
            return IFontProvider.China;
        case 90:
            return IFontProvider.Turkey;
        case 91:
            return IFontProvider.India;
        case 213:
            return IFontProvider.Algeria;
        case 216:
            return IFontProvider.Tunisia;
        case 218:
            return IFontProvider.Libya;
        case 351:
            return IFontProvider.Portugal;
        case 354:
            return IFontProvider.Iceland;
        case 358:
            return IFontProvider.Finland;
        case 420:
            return IFontProvider.CzechRepublic;
        case 886:
            return IFontProvider.Taiwan;
        case 961:
            return IFontProvider.Lebanon;
        case 962:
            return IFontProvider.Jordan;
        case 963:
            return IFontProvider.Syria;
        case 964:
            return IFontProvider.Iraq;
        case 965:
            return IFontProvider.Kuwait;
        case 966:
            return IFontProvider.SaudiArabia;
        case 971:
            return IFontProvider.UnitedArabEmirates;
        case 972:
            return IFontProvider.Israel;
        case 974:
            return IFontProvider.Qatar;
        case 981:
            return IFontProvider.Iran;
        default:
            return IFontProvider.Default;
        }
    }
    /// <summary>
    /// Indices above 4 move down by one (6 becomes 5) while 4 stays 4, the reverse of AddFont's
    /// numbering. An index past the end of Workbook.bcxb() falls back to 0. The chosen font is
    /// copied into a.bmkp() through tij, and the adjusted index is returned.
    /// </summary>
    internal int ApplyFont(CellFormat7 a, int b) {
        if (b > 4) {
            b--;
        }
        if (b >= Workbook.bcxb().Count) {
            b = 0;
        }
        a.bmkp().tij(Workbook.bcxb()[b], (CopyContext)null);
        return b;
    }
    /// <summary>
    /// The loop doesn't stop at a match, so the last entry whose xzv() equals b wins, and no match
    /// leaves bmjh unchanged. -129 is ~128: bit 128 of bmji is cleared for an empty string and
    /// otherwise set or cleared by ChartFactory.vah. bmkm(b) runs in every case.
    /// </summary>
    internal void ApplyNumberFormat(CellFormat7 a, int b) {
        for (int i = 0; i < Workbook.bcxc().Count; i++) {
            CellResult format = (CellResult)Workbook.bcxc()[i];
            if (format.xzv() == b) {
                if (format.xzu() == null || format.xzu() == string.Empty) {
                    a.bmjh = string.Empty;
                    a.bmji &= -129;
                } else {
                    a.bmjh = format.xzu();
                    if (ChartFactory.vah(a.bmjx(), a.bmjh)) {
                        a.bmji |= 128;
                    } else {
                        a.bmji &= -129;
                    }
                }
            }
        }
        a.bmkm(b);
    }
    /// <summary>
    /// Decodes the XF header into a: font index at 0 (adjusted by ApplyFont and returned), format
    /// index at 2, flags in byte 4 and alignment in byte 6. It also sets alzy, which
    /// ApplyUsedAttributes reads afterwards.
    /// </summary>
    internal int ReadXfHeader(CellFormat7 a, byte[] b) {
        int fontIndex = System.BitConverter.ToUInt16(b, 0);
        fontIndex = ApplyFont(a, fontIndex);
        ushort formatIndex = System.BitConverter.ToUInt16(b, 2);
        ApplyNumberFormat(a, (int)formatIndex);
        a.bmkq((b[4] & 1) != 0);
        a.bmkv((b[4] & 2) != 0);
        // Bit 8 can only set bmkz to true; when it is clear, the earlier value stays.
        if ((b[4] & 8) != 0) {
            a.bmkz(true);
        }
        a.bmjm((b[4] & 4) == 0);
        int value = 0;
        // The parent index is 12 bits: the high nibble of byte 4 plus byte 5 shifted left by 4.
        // Example: 0x35 and 0x01 give 3 + 16 = 19. It is 4095 when bmkd() is false, and 0 when all
        // 12 bits are set.
        if (!a.bmkd()) {
            a.bmix = 4095;
        } else if (b[5] == 255) {
            value = b[4] & 240;
            if (value == 240) {
                a.bmix = 0;
            } else {
                a.bmix = ((b[4] & 240) >> 4) + (b[5] << 4);
            }
        } else {
            a.bmix = ((b[4] & 240) >> 4) + (b[5] << 4);
        }
        // Bits 0-2 of byte 6 go to bits 0-2 of bmjg; the value 7 together with bit 128 also calls
        // bmjr(true).
        value = b[6] & 7;
        // alzy restarts false for each XF and becomes true when the alignment isn't General or
        // Bottom, or when bit 8 of byte 6 is set.
        alzy = false;
        a.bmjg = 0;
        a.bmjg |= (byte)value;
        if (value == 7 && (b[6] & 128) != 0) {
            a.bmjr(true);
        }
        if (a.bmkr() != Alignment8.General) {
            a.bmjl(BorderFlags3.HorizontalAlignment);
            alzy = true;
        }
        if (a.bmks() != Alignment8.Bottom) {
            a.bmjl(BorderFlags3.VerticalAlignment);
            alzy = true;
        }
        value = b[6] & 8;
        if (value == 0) {
            a.bmkn(false);
        } else {
            a.bmkn(true);
            alzy = true;
        }
        // Bits 4-6 of byte 6 go into bits 3-5 of bmjg; byte 6 = 0x21 gives 1 | 2<<3 = 17.
        value = (b[6] & 112) >> 4;
        a.bmjg |= (byte)(value << 3);
        return fontIndex;
    }
    /// <summary>
    /// When bmis is 0, both colours are reset with anij(true) and no flag is set. Otherwise the low
    /// 7 bits of b give the foreground and bits 7-13 the background, and an index of 64 or more is
    /// reset instead. Example: b = 8200 keeps foreground 8 and resets background 64.
    /// </summary>
    internal void ApplyFillColors(CellFormat7 a, int b) {
        if ((int)a.bmis == 0) {
            a.bmip.anij(true);
            a.bmio.anij(true);
            return;
        }
        a.bmjl(BorderFlags3.Pattern);
        int colorIndex = b & 127;
        if (colorIndex < 0 || colorIndex >= 64) {
            a.bmip.anij(true);
        } else {
            a.bmip.anii(ColorModel.Indexed, colorIndex);
            a.bmjl(BorderFlags3.ForegroundColor);
        }
        colorIndex = b >> 7 & 127;
        if (colorIndex < 0 || colorIndex >= 64) {
            a.bmio.anij(true);
            return;
        }
        a.bmio.anii(ColorModel.Indexed, colorIndex);
        a.bmjl(BorderFlags3.BackgroundColor);
    }
    /// <summary>
    /// With bmkd() true, the upper six bits of b[e] are kept as they are; otherwise they are
    /// inverted first, so 0x54 gives 0x54 or 0xA8. In the first case, when bmki() is false and alzy
    /// is set, bmjp(true) is called if the parent index is 0, is not below afme(), or points to a
    /// parent whose bmki() is false.
    /// </summary>
    internal void ApplyUsedAttributes(CellFormat7 a, byte[] b, int e) {
        if (a.bmkd()) {
            a.bmiy = (byte)(b[e] & 252);
            if (!a.bmki() && alzy) {
                if (a.bmix > 0 && a.bmix < a.bmjx().bcxe().afme()) {
                    if (!a.bmjx().bcxe().afmd(a.bmix).bmki()) {
                        a.bmjp(true);
                        return;
                    }
                } else {
                    a.bmjp(true);
                    return;
                }
            }
        } else {
            a.bmiy = (byte)(~b[e] & 252);
        }
    }
    /// <summary>
    /// Codes 1 to 13 set the matching style on side e; any other code, including 0, calls a.bmjt().
    /// </summary>
    internal void ApplyBorderStyle(CellFormat7 a, int b, BorderSide e) {
        switch (b) {
        case 1:
            a.bmju()[e].uvx(BorderStyle2.Thin);
            return;
        case 2:
            a.bmju()[e].uvx(BorderStyle2.Medium);
            return;
        case 3:
            a.bmju()[e].uvx(BorderStyle2.Dashed);
            return;
        case 4:
            a.bmju()[e].uvx(BorderStyle2.Dotted);
            return;
        case 5:
            a.bmju()[e].uvx(BorderStyle2.Thick);
            return;
        case 6:
            a.bmju()[e].uvx(BorderStyle2.Double);
            return;
        case 7:
            a.bmju()[e].uvx(BorderStyle2.Hair);
            return;
        case 8:
            a.bmju()[e].uvx(BorderStyle2.MediumDashed);
            return;
        case 9:
            a.bmju()[e].uvx(BorderStyle2.DashDot);
            return;
        case 10:
            a.bmju()[e].uvx(BorderStyle2.MediumDashDot);
            return;
        case 11:
            a.bmju()[e].uvx(BorderStyle2.DashDotDot);
            return;
        case 12:
            a.bmju()[e].uvx(BorderStyle2.MediumDashDotDot);
            return;
        case 13:
            a.bmju()[e].uvx(BorderStyle2.SlantedDashDot);
            return;
        default:
            a.bmjt();
            return;
        }
    }
    /// <summary>
    /// Bit 0x8000 marks a built-in style, named by ColorLookup.bbhb from bytes 2 and 3; other
    /// styles are named by ambb(a). The low 12 bits give the XF index, so 0x8010 is built-in with
    /// index 16. An empty name or an index at or past afme() applies nothing.
    /// </summary>
    private void ReadStyle(byte[] a) {
        int flags = System.BitConverter.ToUInt16(a, 0);
        int builtIn = flags & 32768;
        int index = flags & 4095;
        string name;
        int builtinId = -1;
        if (builtIn != 0) {
            builtinId = a[2];
            name = ColorLookup.bbhb(builtinId, (int)a[3]);
        } else {
            name = ambb(a);
        }
        if (!string.IsNullOrEmpty(name) && index < Workbook.bcxe().afme()) {
            CellFormat7 format = Workbook.bcxe().afmd(index);
            format.bmjl(name);
            if (builtinId != -1) {
                format.bmir = builtinId;
            }
        }
    }
    /// <summary>
    /// amaj is created once and grows across calls. The do-while handles the current record before
    /// any type check and goes on while the next type is 659, then rewinds the type that stopped
    /// it. Without IsEnabled, records are skipped with ambq and nothing is kept.
    /// </summary>
    private void ReadStyleRecords(EofTrackingReader a) {
        if (IsEnabled && amaj == null) {
            amaj = new System.Collections.ArrayList();
        }
        do {
            if (IsEnabled) {
                amaz(a, 2);
                amaj.Add(Data);
            } else {
                ambq(a);
            }
            RecordType = a.ReadUInt16(ReadBuffer);
        } while (RecordType == 659);
        a.SeekRelative(-2);
    }
    /// <summary>
    /// With either flag set, offsets 16 and 18 give two name lengths in UTF-16 characters, and the
    /// names start at offset 20; lengths 17 and 0 need 54 bytes. If they don't fit, the method
    /// returns before any following 2191 records are read.
    /// </summary>
    private void ReadTableStyles(EofTrackingReader a) {
        if ((alzd & RecordFlags.TableStyles) != 0 || (alzd & RecordFlags.PivotStyles) != 0) {
            amaz(a, 20);
            StyleCollection styles = Workbook.bcyq();
            int defaultTableLength = System.BitConverter.ToUInt16(Data, 16);
            int defaultPivotLength = System.BitConverter.ToUInt16(Data, 18);
            int offset = 20;
            if ((defaultTableLength + defaultPivotLength) * 2 + offset > GetDataEnd()) {
                return;
            }
            styles.SetStyleName(System.Text.Encoding.Unicode.GetString(Data, offset, defaultTableLength * 2));
            styles.ResolveStyleName();
            offset += defaultTableLength * 2;
            styles.SetCustomName(System.Text.Encoding.Unicode.GetString(Data, offset, defaultPivotLength * 2));
            while (true) {
                RecordType = a.ReadUInt16(ReadBuffer);
                if (RecordType != 2191) {
                    break;
                }
                ReadTableStyle(a);
            }
            a.SeekRelative(-2);
            return;
        }
        // Without either flag, this record and any directly following 2191 records are skipped
        // with ambq, and the next type is rewound.
        ambq(a);
        RecordType = a.ReadUInt16(ReadBuffer);
        if (RecordType == 2191) {
            ambq(a);
            while (true) {
                RecordType = a.ReadUInt16(ReadBuffer);
                if (RecordType != 2191) {
                    break;
                }
                ambq(a);
            }
            a.SeekRelative(-2);
            return;
        }
        a.SeekRelative(-2);
    }
    /// <summary>
    /// The name length at offset 18 counts UTF-16 characters read from offset 20. Bits 2 and 4 of
    /// byte 12 set two flags, and a new Document5 is attached before the 2192 records add elements
    /// to it.
    /// </summary>
    private void ReadTableStyle(EofTrackingReader a) {
        amaz(a, 20);
        CellStyle3 style = null;
        int nameLength = System.BitConverter.ToUInt16(Data, 18);
        string name = System.Text.Encoding.Unicode.GetString(Data, 20, nameLength * 2);
        int index = Workbook.bcyq().AddEntry(name);
        style = Workbook.bcyq()[index];
        style.bqzm((Data[12] & 2) != 0);
        style.bqzn((Data[12] & 4) != 0);
        Document5 elements = new Document5(style);
        style.bqzm(elements);
        while (true) {
            RecordType = a.ReadUInt16(ReadBuffer);
            if (RecordType != 2192) {
                break;
            }
            ReadTableStyleElement(style, a);
        }
        a.SeekRelative(-2);
    }
    /// <summary>
    /// Type, size and format index are 32-bit values at offsets 12, 16 and 20. For a style whose
    /// bqzp() is true, HeaderRow and FirstHeaderCell become their pivot forms. Any exception while
    /// mapping or adding drops this element, and reading goes on.
    /// </summary>
    private void ReadTableStyleElement(CellStyle3 a, EofTrackingReader b) {
        amaz(b, 24);
        Context3 elementType;
        SelectionState element;
        int type = System.BitConverter.ToInt32(Data, 12);
        int size = System.BitConverter.ToInt32(Data, 16);
        int formatIndex = System.BitConverter.ToInt32(Data, 20);
        try {
            elementType = BitCodec.camz(type);
            if (a.bqzp()) {
                if (elementType == Context3.HeaderRow) {
                    elementType = Context3.PivotHeaderRow;
                } else if (elementType == Context3.FirstHeaderCell) {
                    elementType = Context3.PivotFirstHeaderCell;
                }
            }
            element = new SelectionState(a.bqzo(), elementType);
            element.SetLevel(size);
            element.selectedIndex = formatIndex;
            a.bqzo().bhnf(element);
        } catch {
        }
    }
    /// <summary>
    /// Works like ReadStyleRecords for type 49 and 561 records kept in amak.
    /// </summary>
    private void ReadFontRecords(EofTrackingReader a) {
        if (IsEnabled && amak == null) {
            amak = new System.Collections.ArrayList();
        }
        while (true) {
            if (IsEnabled) {
                amaz(a, 6);
                amak.Add(Data);
            } else {
                ambq(a);
            }
            RecordType = a.ReadUInt16(ReadBuffer);
            if (RecordType != 49 && RecordType != 561) {
                break;
            }
        }
        a.SeekRelative(-2);
    }
    /// <summary>
    /// The height at offset 0 is stored only when non-zero. Bit 1 of byte 2 gives weight 700,
    /// otherwise 400. A colour index of 64 or more resets the colour. Byte 10 values 1, 2, 33 and
    /// 34 select Single, Double, Accounting and DoubleAccounting; any other value gives None.
    /// </summary>
    internal virtual void ReadFont(FontSpec a, byte[] b) {
        ushort height = System.BitConverter.ToUInt16(b, 0);
        if (height > 0) {
            a.thx = height;
        }
        a.tip(BorderFlags3.Font);
        if ((b[2] & 1) == 1) {
            a.thz = 700;
        } else {
            a.thz = 400;
        }
        a.tig((b[2] & 2) != 0);
        a.tit((b[2] & 8) != 0);
        int colorIndex = System.BitConverter.ToUInt16(b, 4);
        CellColor color = a.tii();
        if (colorIndex >= 64 || colorIndex < 0) {
            color.anij(true);
        } else {
            color.anii(ColorModel.Indexed, colorIndex);
        }
        a.tij(color);
        a.tih((int)System.BitConverter.ToUInt16(b, 6));
        switch (b[8]) {
        case 1:
            a.tix(true);
            break;
        case 2:
            a.tiz(true);
            break;
        }
        switch (b[10]) {
        case 1:
            a.tig(TextAlignment.Single);
            break;
        case 2:
            a.tig(TextAlignment.Double);
            break;
        case 33:
            a.tig(TextAlignment.Accounting);
            break;
        case 34:
            a.tig(TextAlignment.DoubleAccounting);
            break;
        default:
            a.tig(TextAlignment.None);
            break;
        }
        // alzx is a one-element offset array kept in a field; setting it to 14 makes ambb read the
        // name from byte 14 of b.
        alzx[0] = 14;
        a.tih(ambb(b, alzx));
        a.tig(b[11]);
        a.tig((int)b[12]);
        lzx(a.tih(), true);
        string name = a.tib;
        // After the name is read, two pooled names force weight 700 and a third calls tig(true),
        // overriding what the flag bits set above.
        if (name == StringPool.Lookup(-187905667) || name == StringPool.Lookup(-187905705)) {
            a.thz = 700;
        } else if (name == StringPool.Lookup(-187905755)) {
            a.tig(true);
        }
    }
    /// <summary>
    /// The first four fonts are numbered 0-3 and later ones count+1, so the fifth font gets 5 and 4
    /// stays unused, matching the shift in ApplyFont.
    /// </summary>
    private void AddFont(byte[] a) {
        FontSpec font = new FontSpec(Workbook, (object)null, false);
        ReadFont(font, a);
        if (Workbook.bcxb().Count > 3) {
            font.tjg(Workbook.bcxb().Count + 1);
        } else {
            font.tjg(Workbook.bcxb().Count);
        }
        Workbook.bcxb().bgfb(font);
    }
}
