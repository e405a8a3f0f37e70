/*
 * Decodes binary table, differential-format, header/footer and defined-name records from the
 * workbook stream into Table, Cell, format and page setup objects. ReadUntilEnd loops over records
 * of type 2162 or 2168 and passes each to ReadSheetRecord. ReadSheetRecord joins continuation
 * records through ReadContinuedData, creates a Table, and either decodes its columns itself or
 * hands a hidden table to ReadTableObject. ReadFormattedCell later attaches formats, options and
 * names to a table it finds by id. All decoders share this.Data, RecordType and RecordLength and
 * walk a running byte offset, so each field's position depends on the widths of the fields read
 * before it; ReadUntilEnd and ReadContinuedData step the reader back 2 bytes after reading a
 * record type that ends their loop.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;

internal partial class BiffRecordReader : RecordReaderBase2
{
    /// <summary>
    /// Adds data to a table that an earlier record created, found by the 32-bit id at byte 14
    /// through swy on the current cell's oqe() collection. The 16-bit subtype at byte 12 picks the
    /// layout: 0 carries area formats, 1 carries option bits and a style name, 2 carries two
    /// strings. Any other subtype, or an id with no table, leaves everything untouched.
    /// </summary>
    private void ReadFormattedCell(EofTrackingReader reader)
    {
        // When the ReadTables flag is clear in alzd, the record goes to ambq and is not decoded,
        // so no table data is loaded.
        if ((this.alzd & RecordFlags.ReadTables) == 0)
        {
            this.ambq(reader);
        }
        else
        {
            // After amaz(reader, 18), every read below indexes this.Data directly by byte
            // position.
            this.amaz(reader, 18);
            Table chart = this.CurrentCell.oqe().swy((int)BitConverter.ToInt32(this.Data, 14));
            // A null lookup means no table with this id is in the collection, so the record is
            // dropped.
            if (chart == null)
            {
                return;
            }
            int offset = 18;
            int serFormatOffset;
            int pointsOffset;
            int nonTitleCat;
            int valuesCat;
            int nonBubbleSize;
            int serName;
            // Subtype 0: six 32-bit lengths sit at bytes 18, 26, 34, 42, 46 and 50. Three more
            // ints at 22, 30 and 38 are read but not used, and the format blocks start at byte 54.
            if (BitConverter.ToInt16(this.Data, 12) == 0)
            {
                serFormatOffset = BitConverter.ToInt32(this.Data, 18);
                int plotGrowthOffset = BitConverter.ToInt32(this.Data, 22);
                pointsOffset = BitConverter.ToInt32(this.Data, 26);
                int plotGrowthStart = BitConverter.ToInt32(this.Data, 30);
                nonTitleCat = BitConverter.ToInt32(this.Data, 34);
                int plotGrowthEnd = BitConverter.ToInt32(this.Data, 38);
                valuesCat = BitConverter.ToInt32(this.Data, 42);
                nonBubbleSize = BitConverter.ToInt32(this.Data, 46);
                serName = BitConverter.ToInt32(this.Data, 50);
                // The blocks lie end to end in the order header, data, footer, totals, insert,
                // calculated, and only those with a non-zero length are present. Each amay call
                // returns the offset of the next block, so reordering these branches would decode
                // every later block from the wrong position. With only the data length non-zero,
                // for example, one block is read, starting at 54.
                offset = 54;
                if (serFormatOffset != 0)
                {
                    CellFormat7 serFormatData = new CellFormat7(this.Workbook);
                    // Each new format gets bmjm((byte)0) before amay fills it; the same call
                    // precedes every block in this subtype.
                    serFormatData.bmjm((byte)0);
                    offset = this.amay(offset, serFormatData, serFormatOffset);
                    chart.SetHeaderRowRange(serFormatData);
                }
                if (pointsOffset != 0)
                {
                    CellFormat7 pointsData = new CellFormat7(this.Workbook);
                    pointsData.bmjm((byte)0);
                    offset = this.amay(offset, pointsData, pointsOffset);
                    chart.SetDataRange(pointsData);
                }
                if (nonTitleCat != 0)
                {
                    CellFormat7 nonTitleCatData = new CellFormat7(this.Workbook);
                    nonTitleCatData.bmjm((byte)0);
                    offset = this.amay(offset, nonTitleCatData, nonTitleCat);
                    chart.SetFooterRange(nonTitleCatData);
                }
                if (valuesCat != 0)
                {
                    CellFormat7 valuesCatData = new CellFormat7(this.Workbook);
                    valuesCatData.bmjm((byte)0);
                    offset = this.amay(offset, valuesCatData, valuesCat);
                    chart.SetTotalRowRange(valuesCatData);
                }
                if (nonBubbleSize != 0)
                {
                    CellFormat7 nonBubbleSizeData = new CellFormat7(this.Workbook);
                    nonBubbleSizeData.bmjm((byte)0);
                    offset = this.amay(offset, nonBubbleSizeData, nonBubbleSize);
                    chart.SetInsertRowRange(nonBubbleSizeData);
                }
                if (serName != 0)
                {
                    CellFormat7 serNameData = new CellFormat7(this.Workbook);
                    serNameData.bmjm((byte)0);
                    // The calculated block is the last one, so its returned offset is not kept and
                    // the method returns once the block is applied.
                    this.amay(offset, serNameData, serName);
                    chart.SetCalculatedRange(serNameData);
                    return;
                }
            } // if (BitConverter.ToInt16(this.Data, 12) == 0)
            else if (BitConverter.ToInt16(this.Data, 12) == 1)
            {
                // Subtype 1: the byte at 18 holds four option bits, 1 expanded, 2 auto filter, 4
                // calculated and 8 sorted. A byte of 0x0B sets expanded, auto filter and sorted,
                // but not calculated.
                byte options = this.Data[18];
                chart.SetExpanded((options & 1) != 0);
                chart.SetAutoFilter((options & 2) != 0);
                chart.SetCalculated((options & 4) != 0);
                chart.SetSorted((options & 8) != 0);
                // Bytes 18 and 19 are skipped, so the style name's short string starts at byte 20.
                offset += 2;
                string sn = ReadShortString(this.Data, ref offset);
                // An empty or null name means the table has no named style, so the style kind is
                // set to None instead.
                if (!string.IsNullOrEmpty(sn))
                {
                    chart.SetTableStyleName(sn);
                }
                else
                {
                    chart.SetTableStyleKind(BuiltInTableStyle.None);
                }
                return;
            } // if (BitConverter.ToInt16(this.Data, 12) == 1)
            else if (BitConverter.ToInt16(this.Data, 12) == 2)
            {
                // Subtype 2: two short strings lie back to back from byte 18; the first becomes
                // the resolved name and the second the title. The shared offset carries the end of
                // the first string into the second read.
                chart.SetResolvedName(ReadShortString(this.Data, ref offset));
                chart.SetTitle(ReadShortString(this.Data, ref offset));
            } // if (BitConverter.ToInt16(this.Data, 12) == 2)
        }
    }

    /// <summary>
    /// Walks the same column layout as ReadSheetRecord for a table that ReadSheetRecord has taken
    /// out of the table collection, and keeps what it decodes in a new ObjectRecord added to the
    /// current cell's oqf() list. Many fields are read only to move the offset past them, so the
    /// widths and conditions here must match the column loop in ReadSheetRecord. On entry, offset
    /// points at the kind byte just after the group ranges.
    /// </summary>
    private void ReadTableObject(CellRange6 range, int offset, Table table)
    {
        ObjectRecord plotGroup3D = new ObjectRecord(this.CurrentCell);
        this.CurrentCell.oqf().bxfj(plotGroup3D);
        // The record gets the first group range and the id at offset+4, the same field
        // ReadSheetRecord passes to SetId.
        plotGroup3D.avgg = range;
        plotGroup3D.avgk(BitConverter.ToInt32(this.Data, offset + 4));
        // A byte of 1 at offset+8 turns off the error block at the end of each column. A kind byte
        // of 3 at offset gives each column four extra bytes.
        bool not3Ddata = this.Data[offset + 8] == 1;
        bool isQueryTable = this.Data[offset] == 3;
        // The five ints at offset+28 to offset+44 and the 16 bytes at offset+48 fill the 64-byte
        // fixed block that is skipped next.
        BitConverter.ToInt32(this.Data, offset + 28);
        BitConverter.ToInt32(this.Data, offset + 32);
        BitConverter.ToInt32(this.Data, offset + 36);
        BitConverter.ToInt32(this.Data, offset + 40);
        BitConverter.ToInt32(this.Data, offset + 44);
        byte[] uid = new byte[16];
        Array.Copy(this.Data, offset + 48, uid, 0, 16);
        offset += 64;
        // The name string is read and dropped; the ushort after it is the column count for the
        // loop.
        ReadShortString(this.Data, ref offset);
        int num = (int)BitConverter.ToUInt16(this.Data, offset);
        offset += 2;
        // Optional caption and label strings are present only when the table's read-only and dirty
        // states say so, the same checks ReadSheetRecord makes.
        if (table.IsReadOnly())
        {
            ReadShortString(this.Data, ref offset);
        }
        if (table.IsDirty())
        {
            ReadShortString(this.Data, ref offset);
        }
        // Each column starts with a 36-byte fixed header: position at +0, kind at +4, format index
        // at +8, value-format length at +16, flags at +24 and data-format length at +28. A new
        // ObjectSubRecord is added before the avgn().bhgb calls that follow.
        for (int i = 0; i < num; i++)
        {
            plotGroup3D.avgk(new ObjectSubRecord());
            plotGroup3D.avgn().bhgb(BitConverter.ToInt32(this.Data, offset));
            int fieldType = BitConverter.ToInt32(this.Data, offset + 4);
            int formatIndex = BitConverter.ToInt32(this.Data, offset + 8);
            int valueLength = BitConverter.ToInt32(this.Data, offset + 16);
            BitConverter.ToInt32(this.Data, offset + 20);
            uint flags = BitConverter.ToUInt32(this.Data, offset + 24);
            int dataLength = BitConverter.ToInt32(this.Data, offset + 28);
            BitConverter.ToInt32(this.Data, offset + 32);
            offset += 36;
            string upto = ReadShortString(this.Data, ref offset);
            plotGroup3D.avgn().bhgb(upto);
            // A second string follows only when the table is not hidden.
            if (!table.IsHidden())
            {
                string onlyOnError = ReadShortString(this.Data, ref offset);
                plotGroup3D.avgn().bhgb(onlyOnError);
            }
            // These format blocks are decoded only to move the offset; the results are not
            // attached to anything.
            if (valueLength > 0)
            {
                CellFormat7 valueData = new CellFormat7(this.Workbook);
                offset = this.amay(offset, valueData, valueLength);
            }
            if (dataLength > 0)
            {
                CellFormat7 cateData = new CellFormat7(this.Workbook);
                offset = this.amay(offset, cateData, dataLength);
            }
            // Flag 1: a 32-bit length, then token data starting six bytes in. The offset moves
            // past 6 plus the length whether or not tokens were read, so a length of 10 advances
            // it by 16.
            if ((flags & 1u) != 0u)
            {
                int numLen = BitConverter.ToInt32(this.Data, offset);
                if (numLen != 0)
                {
                    this.ReadToken(offset + 6, table.EnsureFilter());
                }
                offset += 6 + numLen;
            }
            // Flag 4: a 16-bit marker. When the marker is non-zero, a comment follows: a flag byte
            // whose bit 4 sets isMarked, three more bytes, a 32-bit index, and a string that
            // StringCodec.afhn reads while moving the offset itself.
            if ((flags & 4u) != 0u)
            {
                ushort marker = BitConverter.ToUInt16(this.Data, offset);
                offset += 2;
                if (marker > 0)
                {
                    RowInfo defBorder = new RowInfo();
                    defBorder.SetOwner(FontCatalog3.mcl(formatIndex));
                    defBorder.isMarked = (this.Data[offset] & 4) != 0;
                    offset += 4;
                    defBorder.SetIndex(BitConverter.ToInt32(this.Data, offset));
                    offset += 4;
                    defBorder.SetLabel(StringCodec.afhn(this.Data, ref offset));
                    plotGroup3D.avgn().bhgb(defBorder);
                }
            }
            if ((flags & 8u) != 0u)
            {
                // Flags 8 and 128 each mark a block with a 16-bit length prefix, skipped as length
                // plus 2 bytes; a prefix of 30 moves the offset by 32.
                int ltLen = (int)BitConverter.ToUInt16(this.Data, offset);
                offset += ltLen + 2;
            }
            if ((flags & 128u) != 0u)
            {
                int cmLen = (int)BitConverter.ToUInt16(this.Data, offset);
                offset += cmLen + 2;
            }
            if ((flags & 1024u) != 0u)
            {
                // Flag 1024 marks a caption string, which is read and dropped.
                ReadShortString(this.Data, ref offset);
            }
            // When byte 12 of the record is 1, each column carries 16 more bytes. Their last
            // dword, d3, says which optional parts follow, and the skip widths below match those
            // in ReadSheetRecord.
            if (this.Data[12] == 1)
            {
                BitConverter.ToInt32(this.Data, offset);
                offset += 4;
                BitConverter.ToInt32(this.Data, offset);
                offset += 4;
                BitConverter.ToUInt32(this.Data, offset);
                offset += 4;
                uint d3 = BitConverter.ToUInt32(this.Data, offset);
                offset += 4;
                // Bit 16 adds a value whose width depends on the column kind. Kinds 1, 8 and 11
                // take a 2-byte length and then dimLen+3 bytes, or 2*dimLen+3 when the byte two
                // past the length is non-zero; kinds 2, 4 and 6 take 8 bytes, kind 3 takes 4, and
                // other kinds take none. With dimLen 5 and a zero byte, the offset moves 2+8 = 10.
                if ((d3 & 16u) != 0u)
                {
                    switch (fieldType)
                    {
                        case 1:
                        case 8:
                        case 11:
                            {
                                int dimLen = (int)BitConverter.ToUInt16(this.Data, offset);
                                offset += 2;
                                offset += ((this.Data[offset + 2] == 0) ? (dimLen + 3) : (dimLen * 2 + 3));
                                break;
                            }
                        case 2:
                        case 6:
                            {
                                offset += 8;
                                break;
                            }
                        case 3:
                            {
                                offset += 4;
                                break;
                            }
                        case 4:
                            {
                                offset += 8;
                                break;
                            }
                    }
                }
                // Bit 64 adds a block with a 16-bit length prefix; 4 bytes then close this section
                // in every case.
                if ((d3 & 64u) != 0u)
                {
                    int xvsLen = (int)BitConverter.ToUInt16(this.Data, offset);
                    offset += 2 + xvsLen;
                }
                offset += 4;
            }
            if (isQueryTable)
            {
                offset += 4;
            }
            // The error block exists only when offset+8 was not 1 and the table is not hidden. It
            // holds a 32-bit length, the format when that length is non-zero, and, with flag 512,
            // a string that StringCodec.afhn decodes.
            if (!not3Ddata && !table.IsHidden())
            {
                int errorIndex = BitConverter.ToInt32(this.Data, offset);
                offset += 4;
                if (errorIndex != 0)
                {
                    CellFormat7 errorData = new CellFormat7(this.Workbook);
                    offset = this.amay(offset, errorData, errorIndex);
                }
                if ((flags & 512u) != 0u)
                {
                    StringCodec.afhn(this.Data, offset);
                }
            }
        }
    }

    /// <summary>
    /// Builds a Table from one table record and its continuations. The table is added to the
    /// current cell's oqe() collection before decoding starts, so an early return leaves a partly
    /// filled table there. The record holds a group count and 8-byte ranges, then a fixed 64-byte
    /// block, name strings, and one variable-length block per column.
    /// </summary>
    private void ReadSheetRecord(EofTrackingReader reader)
    {
        if ((this.alzd & RecordFlags.ReadTables) == 0)
        {
            this.ambq(reader);
        }
        else
        {
            // ReadContinuedData joins this record with the continuation records that follow into
            // one buffer, which replaces Data. A null result stops the method before any table is
            // created.
            this.Data = this.ReadContinuedData(reader);
            if (this.Data == null)
            {
                return;
            }
            Table chart = new Table(this.CurrentCell.oqe());
            // The style kind starts at None; ReadFormattedCell may later give this table a style
            // name, matched by its id.
            chart.SetTableStyleKind(BuiltInTableStyle.None);
            this.CurrentCell.oqe().swx(chart);
            bool autoSeriesColors = false;
            // Unless byte 12 is 5, the whole buffer is kept on the table and autoSeriesColors
            // becomes true. The method then returns once the kind and id are set, and the columns
            // are not decoded.
            if (this.Data[12] != 5)
            {
                chart.Data = this.Data;
                autoSeriesColors = true;
            }
            // The 16-bit group count sits at byte 19, and each group is four 16-bit values
            // starting at byte 27. With 3 groups, the ranges cover bytes 27 to 50 and offset ends
            // at 51.
            int groupCount = (int)BitConverter.ToUInt16(this.Data, 19);
            BitConverter.ToInt32(this.Data, 21);
            int offset = 27;
            // The ranges must end before GetDataEnd(); otherwise decoding stops, with the table
            // still in the collection.
            if (offset + 8 * groupCount > this.GetDataEnd())
            {
                return;
            }
            ArrayList plotGrowth = new ArrayList();
            for (int i = 0; i < groupCount; i++)
            {
                CellRange6 plotGrowth2 = default(CellRange6);
                plotGrowth2.bhlw = BitConverter.ToUInt16(this.Data, offset);
                plotGrowth2.bhlx = BitConverter.ToUInt16(this.Data, offset + 2);
                plotGrowth2.bhly = BitConverter.ToUInt16(this.Data, offset + 4);
                plotGrowth2.bhlz = BitConverter.ToUInt16(this.Data, offset + 6);
                offset += 8;
                plotGrowth.Add(plotGrowth2);
            }
            // Style flags from offset+28 are set before IsHidden(), IsReadOnly() and IsDirty() are
            // first asked; they are set again from the same bytes below.
            chart.SetStyleFlags(BitConverter.ToInt32(this.Data, offset + 28));
            CellRange6 plotGroup = (CellRange6)plotGrowth[0];
            // For a hidden table, the collection's last entry is removed and the table body goes
            // to ReadTableObject instead of onto the table.
            if (chart.IsHidden())
            {
                this.CurrentCell.oqe().RemoveAt(this.CurrentCell.oqe().Count - 1);
                this.ReadTableObject(plotGroup, offset, chart);
            }
            else
            {
                // The four range values map in order to first row, last row, first column and last
                // column.
                chart.SetFirstRow(plotGroup.bhlw);
                chart.SetLastRow(plotGroup.bhlx);
                chart.SetFirstColumn(plotGroup.bhly);
                chart.SetLastColumn(plotGroup.bhlz);
                // The kind byte at offset picks the source kind: 1 SharePoint, 2 Xml, 3
                // QueryTable, anything else Range. A SharePoint table keeps the raw buffer and,
                // like the byte-12 case above, stops decoding after the id.
                switch (this.Data[offset])
                {
                    case 1:
                        {
                            chart.btay = CellKind5.SharePoint;
                            chart.Data = this.Data;
                            autoSeriesColors = true;
                            break;
                        }
                    case 2:
                        {
                            chart.btay = CellKind5.Xml;
                            break;
                        }
                    case 3:
                        {
                            chart.btay = CellKind5.QueryTable;
                            break;
                        }
                    default:
                        {
                            chart.btay = CellKind5.Range;
                            break;
                        }
                }
                chart.SetId(BitConverter.ToInt32(this.Data, offset + 4));
                if (autoSeriesColors)
                {
                    return;
                }
                // A byte of 1 at offset+8 sets calc mode 1 only while the mode is still 0; any
                // other byte forces 0. The same byte also decides whether each column ends with an
                // error block.
                bool not3Ddata = this.Data[offset + 8] == 1;
                if (!not3Ddata)
                {
                    chart.SetCalcModeValue(0);
                }
                else if (chart.GetCalcMode() == 0)
                {
                    chart.SetCalcModeValue(1);
                }
                // The byte at offset+12 is the totals row count. Style bit 2 creates the filter
                // over the table's range through EnsureFilter().bnjm.
                chart.TotalsRowCount = this.Data[offset + 12];
                chart.SetStyleFlags(BitConverter.ToInt32(this.Data, offset + 28));
                if ((chart.GetStyleFlags() & 2) != 0)
                {
                    chart.EnsureFilter().bnjm(chart.GetRangeAddress(), false);
                }
                // Offset, depth, revision and source id fill offset+32 to offset+44, and 16 raw
                // bytes come from offset+48, which makes the fixed block 64 bytes long.
                chart.SetOffset(BitConverter.ToInt32(this.Data, offset + 32));
                chart.SetDepth(BitConverter.ToInt32(this.Data, offset + 36));
                chart.SetRevision(BitConverter.ToInt32(this.Data, offset + 40));
                chart.SetSourceId(BitConverter.ToInt32(this.Data, offset + 44));
                chart.SetRawValues(new byte[16]);
                Array.Copy(this.Data, offset + 48, chart.GetRawValues(), 0, 16);
                offset += 64;
                // The raw name string follows the fixed block, then a 16-bit column count. Caption
                // and label strings come next, in that order, each only when IsReadOnly() or
                // IsDirty() is true.
                chart.SetRawName(ReadShortString(this.Data, ref offset));
                int num3 = (int)BitConverter.ToUInt16(this.Data, offset);
                offset += 2;
                if (chart.IsReadOnly())
                {
                    chart.SetCaption(ReadShortString(this.Data, ref offset));
                }
                if (chart.IsDirty())
                {
                    chart.SetLabel(ReadShortString(this.Data, ref offset));
                }
                // One Cell per column is added to the table's column collection before its fields
                // are read. The 36-byte header holds position, ordinal, format type, a value-kind
                // byte at +12, value-format length at +16, flags at +24 and data-format length at
                // +28; the flags are stored on the cell as read.
                for (int j = 0; j < num3; j++)
                {
                    Cell plotGroup3D = new Cell(chart.GetColumns());
                    chart.GetColumns().bijo(plotGroup3D);
                    plotGroup3D.Position = BitConverter.ToInt32(this.Data, offset);
                    plotGroup3D.Ordinal = BitConverter.ToInt32(this.Data, offset + 4);
                    int type = BitConverter.ToInt32(this.Data, offset + 8);
                    plotGroup3D.AssignValueKind((ValueKind2)(int)this.Data[offset + 12]);
                    int num5 = BitConverter.ToInt32(this.Data, offset + 16);
                    BitConverter.ToInt32(this.Data, offset + 20);
                    uint flags = BitConverter.ToUInt32(this.Data, offset + 24);
                    plotGroup3D.Flags = flags;
                    int dataLength = BitConverter.ToInt32(this.Data, offset + 28);
                    BitConverter.ToInt32(this.Data, offset + 32);
                    offset += 36;
                    // The first string sets both the value and the group name; for a table that is
                    // not hidden, a second string then replaces the value.
                    string upto = ReadShortString(this.Data, ref offset);
                    plotGroup3D.SetValueSilently(upto);
                    plotGroup3D.SetGroupName(upto);
                    if (!chart.IsHidden())
                    {
                        string onlyOnError = ReadShortString(this.Data, ref offset);
                        plotGroup3D.SetValueSilently(onlyOnError);
                    }
                    // Two format blocks may follow, value format then data format, each only when
                    // its length is positive; amay returns the offset past each one.
                    if (num5 > 0)
                    {
                        CellFormat7 valueData = new CellFormat7(this.Workbook);
                        offset = this.amay(offset, valueData, num5);
                        plotGroup3D.SetRefIndex(valueData);
                    }
                    if (dataLength > 0)
                    {
                        CellFormat7 cateData = new CellFormat7(this.Workbook);
                        offset = this.amay(offset, cateData, dataLength);
                        plotGroup3D.SetTargetIndex(cateData);
                    }
                    // Flag 1 marks filter tokens: a 32-bit length, then tokens at offset+6, read
                    // into the table's filter when the length is non-zero. The offset advances by
                    // 6 plus the length in every case.
                    if ((flags & 1u) != 0u)
                    {
                        int xvsFromat = BitConverter.ToInt32(this.Data, offset);
                        if (xvsFromat != 0)
                        {
                            this.ReadToken(offset + 6, chart.EnsureFilter());
                        }
                        offset += 6 + xvsFromat;
                    }
                    // Flag 4 marks a comment with the same layout as in ReadTableObject, but here
                    // it is stored on the cell. Its owner comes from FontCatalog3.mcl of the
                    // format type.
                    if ((flags & 4u) != 0u)
                    {
                        ushort marker = BitConverter.ToUInt16(this.Data, offset);
                        offset += 2;
                        if (marker > 0)
                        {
                            RowInfo defBorder = new RowInfo();
                            defBorder.SetOwner(FontCatalog3.mcl(type));
                            defBorder.isMarked = (this.Data[offset] & 4) != 0;
                            offset += 4;
                            defBorder.SetIndex(BitConverter.ToInt32(this.Data, offset));
                            offset += 4;
                            defBorder.SetLabel(StringCodec.afhn(this.Data, ref offset));
                            plotGroup3D.SetComment(defBorder);
                        }
                    }
                    // Flags 8 and 128 keep their blocks as raw bytes, including the 2-byte length
                    // prefix, so a prefix of 20 copies 22 bytes. Flag 256 marks the value block as
                    // plain text.
                    if ((flags & 8u) != 0u)
                    {
                        int num11 = (int)BitConverter.ToUInt16(this.Data, offset);
                        plotGroup3D.FormulaData = new byte[num11 + 2];
                        Array.Copy(this.Data, offset, plotGroup3D.FormulaData, 0, num11 + 2);
                        offset += num11 + 2;
                    }
                    if ((flags & 128u) != 0u)
                    {
                        int num12 = (int)BitConverter.ToUInt16(this.Data, offset);
                        plotGroup3D.ValueData = new byte[num12 + 2];
                        Array.Copy(this.Data, offset, plotGroup3D.ValueData, 0, num12 + 2);
                        plotGroup3D.PlainTextFlag = ((flags & 256u) != 0u);
                        offset += num12 + 2;
                    }
                    // Flag 1024 supplies the column caption.
                    if ((flags & 1024u) != 0u)
                    {
                        plotGroup3D.Caption = ReadShortString(this.Data, ref offset);
                    }
                    // This section skips the same parts as in ReadTableObject. The switch uses the
                    // cell's Ordinal, read from the same +4 field as fieldType there.
                    if (this.Data[12] == 1)
                    {
                        BitConverter.ToInt32(this.Data, offset);
                        offset += 4;
                        BitConverter.ToInt32(this.Data, offset);
                        offset += 4;
                        BitConverter.ToUInt32(this.Data, offset);
                        offset += 4;
                        uint d2 = BitConverter.ToUInt32(this.Data, offset);
                        offset += 4;
                        if ((d2 & 16u) != 0u)
                        {
                            switch (plotGroup3D.Ordinal)
                            {
                                case 1:
                                case 8:
                                case 11:
                                    {
                                        int dimLen = (int)BitConverter.ToUInt16(this.Data, offset);
                                        offset += 2;
                                        offset += ((this.Data[offset + 2] == 0) ? (dimLen + 3) : (dimLen * 2 + 3));
                                        break;
                                    }
                                case 2:
                                case 6:
                                    {
                                        offset += 8;
                                        break;
                                    }
                                case 3:
                                    {
                                        offset += 4;
                                        break;
                                    }
                                case 4:
                                    {
                                        offset += 8;
                                        break;
                                    }
                            }
                        }
                        if ((d2 & 64u) != 0u)
                        {
                            int xvsLen = (int)BitConverter.ToUInt16(this.Data, offset);
                            offset += 2 + xvsLen;
                        }
                        offset += 4;
                    }
                    // Query-table columns carry a 32-bit marker value, which is kept on the cell.
                    if (chart.btay == CellKind5.QueryTable)
                    {
                        plotGroup3D.SetMarker(BitConverter.ToInt32(this.Data, offset));
                        offset += 4;
                    }
                    // The error block is read only when offset+8 was not 1 and the table is
                    // visible. The flag-512 string after it is read only to move the offset.
                    if (!not3Ddata && !chart.IsHidden())
                    {
                        int errorIndex = BitConverter.ToInt32(this.Data, offset);
                        offset += 4;
                        if (errorIndex != 0)
                        {
                            CellFormat7 errorData = new CellFormat7(this.Workbook);
                            offset = this.amay(offset, errorData, errorIndex);
                            plotGroup3D.SetSourceIndex(errorData);
                        }
                        if ((flags & 512u) != 0u)
                        {
                            ReadShortString(this.Data, ref offset);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads table records for as long as the next record type is 2162 or 2168, passing each to
    /// ReadSheetRecord. The loop ends on the first other type, then steps back 2 bytes so that the
    /// type word just read can be read again by the caller.
    /// </summary>
    private void ReadUntilEnd(EofTrackingReader reader)
    {
        while (true)
        {
            this.RecordType = reader.ReadUInt16(this.ReadBuffer);
            if (this.RecordType != 2162 && this.RecordType != 2168)
            {
                break;
            }
            this.ReadSheetRecord(reader);
        }
        reader.SeekRelative(-2);
    }

    /// <summary>
    /// Decodes a differential format starting at index i into the given format and returns the
    /// index just past it. A 32-bit mask and 16-bit flags come first. Mask bits 0x02000000,
    /// 0x04000000 (118 bytes), 0x08000000 (8), 0x10000000 (8), 0x20000000 (4) and 0x40000000 (2)
    /// each announce a block, laid out in that order, while low mask bits, when clear, enable
    /// fields inside a block. A mask with only the 0x04000000 and 0x10000000 bits returns i+6+118+8
    /// = i+132.
    /// </summary>
    internal static int ReadDifferentialFormat(byte[] srcData, int i, CellFormat7 font, int fontCount)
    {
        Workbook3 wbx = font.bmjx();
        int srcIndex = i;
        uint mask = BitConverter.ToUInt32(srcData, srcIndex);
        srcIndex += 4;
        ushort formatFlags = BitConverter.ToUInt16(srcData, srcIndex);
        // fltrgy is bit 0 of the first flag byte and chooses between the two layouts of the
        // 0x02000000 block.
        bool fltrgy = (srcData[srcIndex] & 1) != 0;
        srcIndex += 2;
        // A zero mask means no block follows, so only the 6 header bytes are consumed.
        if (mask == 0u)
        {
            return srcIndex;
        }
        if (((uint)mask & 33554432u) != 0u)
        {
            // With fltrgy clear, the block is 2 bytes and its second byte is an id. The first
            // bcxc() entry whose xzv() matches that id passes its xzu() text to bmjn, unless the
            // text is null or empty. The id is stored through bmkm whether or not a match is
            // found.
            if (!fltrgy)
            {
                int character = (int)srcData[srcIndex + 1];
                for (int m = 0; m < wbx.bcxc().Count; m++)
                {
                    CellResult entry = (CellResult)wbx.bcxc()[m];
                    if (entry.xzv() == character)
                    {
                        if (entry.xzu() == null || entry.xzu() == string.Empty)
                        {
                            break;
                        }
                        font.bmjn(entry.xzu());
                        break;
                    }
                }
                font.bmkm(character);
                font.bmjl(BorderFlags3.Symbol);
                srcIndex += 2;
            }
            else
            {
                // With fltrgy set, a 2-byte value comes first, followed by a short string only
                // when that value is non-zero; the string's text goes to bmjn.
                ushort fontNameLen = BitConverter.ToUInt16(srcData, srcIndex);
                srcIndex += 2;
                if (fontNameLen > 0)
                {
                    font.bmjn(BiffRecordReader.ReadShortString(srcData, ref srcIndex));
                }
            }
        }
        if (((uint)mask & 67108864u) != 0u)
        {
            // In the 118-byte block, the ints at +92, +96 and +100 and bits 2 and 128 of byte +88
            // gate individual fields; a zero value or a clear bit means the field applies.
            bool fBold_Hide = BitConverter.ToInt32(srcData, srcIndex + 92) == 0;
            bool bCharSet_Only = BitConverter.ToInt32(srcData, srcIndex + 96) == 0;
            bool fCondHide_Color = BitConverter.ToInt32(srcData, srcIndex + 100) == 0;
            bool fObj_Shadow = (srcData[srcIndex + 88] & 2) == 0;
            bool fIndxTTFont_FontPitchFamily = (srcData[srcIndex + 88] & 128) == 0;
            // The height at +64 is divided by 20, and -1 means it is not set; 240 becomes 12.
            int iHeight = BitConverter.ToInt32(srcData, srcIndex + 64);
            if (iHeight != -1)
            {
                font.bmkp().tit((int)(short)(iHeight / 20));
            }
            if (fObj_Shadow)
            {
                font.bmkp().tig((srcData[srcIndex + 68] & 2) != 0);
            }
            if (fCondHide_Color)
            {
                font.bmkp().tih((int)BitConverter.ToUInt16(srcData, srcIndex + 72));
            }
            if (fIndxTTFont_FontPitchFamily)
            {
                font.bmkp().tit((srcData[srcIndex + 68] & 128) != 0);
            }
            // The short at +74 applies only for the values 1 and 2. The short at +76 maps 0, 1, 2,
            // 33 and 34 to text alignments, and other values leave the setting alone.
            if (fBold_Hide)
            {
                switch (BitConverter.ToInt16(srcData, srcIndex + 74))
                {
                    case 1:
                    {
                        font.bmkp().tix(true);
                        break;
                    }
                    case 2:
                    {
                        font.bmkp().tiz(true);
                        break;
                    }
                }
            }
            if (bCharSet_Only)
            {
                switch (BitConverter.ToInt16(srcData, srcIndex + 76))
                {
                    case 0:
                    {
                        font.bmkp().tig(TextAlignment.Normal);
                        break;
                    }
                    case 1:
                    {
                        font.bmkp().tig(TextAlignment.Super);
                        break;
                    }
                    case 2:
                    {
                        font.bmkp().tig(TextAlignment.Sub);
                        break;
                    }
                    case 33:
                    {
                        font.bmkp().tig(TextAlignment.SuperScript);
                        break;
                    }
                    case 34:
                    {
                        font.bmkp().tig(TextAlignment.SubScript);
                        break;
                    }
                }
            }
            // A color index of -1 at +80 means none; other values are resolved through bcwf().pwh.
            int fontIndex = BitConverter.ToInt32(srcData, srcIndex + 80);
            if (fontIndex != -1)
            {
                font.bmkp().tig(wbx.bcwf().pwh(fontIndex));
            }
            srcIndex += 118;
        }
        // In the 8-byte block, a clear low mask bit (1 to 128) means its field applies. Byte 0
        // packs four fields in bits 0-2, bit 3, bits 4-6 and bit 7, so a byte of 0x23 gives 3 for
        // the first field and 2 for the third.
        if (((uint)mask & 134217728u) != 0u)
        {
            if (((uint)mask & 1u) == 0u)
            {
                font.bmjm(ColorConverter.sxc((int)(srcData[srcIndex] & 7), false));
            }
            if (((uint)mask & 2u) == 0u)
            {
                font.bmjl(ColorConverter.sxc((int)((srcData[srcIndex] & 112) >> 4), true));
            }
            if (((uint)mask & 4u) == 0u)
            {
                font.bmkn((srcData[srcIndex] & 8) != 0);
            }
            if (((uint)mask & 8u) == 0u)
            {
                font.bmjz((int)srcData[srcIndex + 1]);
            }
            if (((uint)mask & 16u) == 0u)
            {
                font.bmjr((srcData[srcIndex] & 128) != 0);
            }
            if (((uint)mask & 32u) == 0u)
            {
                // The value in byte 4 is used unless it is 255; in that case the low nibble of
                // byte 2 is used instead.
                int fontScheme = (int)(srcData[srcIndex + 2] & 15);
                int h = (int)srcData[srcIndex + 4];
                if (h != 255)
                {
                    font.bmjo(h);
                }
                else
                {
                    font.bmjo(fontScheme);
                }
            }
            if (((uint)mask & 64u) == 0u)
            {
                font.bmkw((srcData[srcIndex + 2] & 16) != 0);
            }
            if (((uint)mask & 128u) == 0u)
            {
                font.bmjq((srcData[srcIndex + 2] & 32) != 0);
            }
            // Unlike the fields above, direction is read only when mask bit 31 is set. Bits 6-7 of
            // byte 2 give 0 Context, 1 left to right and 2 right to left, and 3 leaves it unset.
            if (((uint)mask & 2147483648u) != 0u)
            {
                switch ((srcData[srcIndex + 2] & 192) >> 6)
                {
                    case 0:
                    {
                        font.bmjm(TextDirection2.Context);
                        break;
                    }
                    case 1:
                    {
                        font.bmjm(TextDirection2.LeftToRight);
                        break;
                    }
                    case 2:
                    {
                        font.bmjm(TextDirection2.RightToLeft);
                        break;
                    }
                }
            }
            srcIndex += 8;
        }
        // In the 8-byte border block, the first ushort holds four 4-bit styles for left, right,
        // top and bottom, from the low nibble up, so 0x2131 gives 1, 3, 1 and 2. Mask bits 1024,
        // 2048, 4096 and 8192, when clear, enable each side.
        if (((uint)mask & 268435456u) != 0u)
        {
            if ((formatFlags & 4) != 0)
            {
                font.bmju().biij = true;
            }
            ushort border = BitConverter.ToUInt16(srcData, srcIndex);
            // The second ushort holds the left color in bits 0-5, the right color in bits 7-13 and
            // the two diagonal flags in bits 14 and 15. It is then replaced by the dword at +4,
            // which holds the top and bottom colors in the same bit positions.
            uint border2 = (uint)BitConverter.ToUInt16(srcData, srcIndex + 2);
            int fontindex = 0;
            bool diagDown = false;
            bool diagUp = false;
            if (((uint)mask & 1024u) == 0u)
            {
                font.bmju()[BorderSide.LeftBorder].uvw((BorderStyle2)(border & 15));
                fontindex = (int)border2 & 63;
                font.bmju()[BorderSide.LeftBorder].uvw(wbx.bcwf().pwh(fontindex));
            }
            if (((uint)mask & 2048u) == 0u)
            {
                font.bmju()[BorderSide.RightBorder].uvw((BorderStyle2)((border & 240) >> 4));
                fontindex = (int)(border2 & 16256u) >> 7;
                font.bmju()[BorderSide.RightBorder].uvw(wbx.bcwf().pwh(fontindex));
            }
            diagDown = ((border2 & 16384u) != 0u);
            diagUp = ((border2 & 32768u) != 0u);
            border2 = BitConverter.ToUInt32(srcData, srcIndex + 4);
            if (((uint)mask & 4096u) == 0u)
            {
                font.bmju()[BorderSide.TopBorder].uvw((BorderStyle2)((border & 3840) >> 8));
                fontindex = (int)border2 & 63;
                font.bmju()[BorderSide.TopBorder].uvw(wbx.bcwf().pwh(fontindex));
            }
            if (((uint)mask & 8192u) == 0u)
            {
                font.bmju()[BorderSide.BottomBorder].uvw((BorderStyle2)((border & 61440) >> 12));
                fontindex = (int)(border2 & 16256u) >> 7;
                font.bmju()[BorderSide.BottomBorder].uvw(wbx.bcwf().pwh(fontindex));
            }
            // A diagonal is applied only when its mask bit (16384 or 32768) is clear and its flag
            // was set. Both diagonals share style bits 21-24 and color bits 14-20 of the dword.
            if (((uint)mask & 16384u) == 0u & diagDown)
            {
                font.bmju()[BorderSide.DiagonalDown].uvw((BorderStyle2)((border2 & 31457280u) >> 21));
                fontindex = (int)(border2 & 2080768u) >> 14;
                font.bmju()[BorderSide.DiagonalDown].uvw(wbx.bcwf().pwh(fontindex));
            }
            if (((uint)mask & 32768u) == 0u & diagUp)
            {
                font.bmju()[BorderSide.DiagonalUp].uvw((BorderStyle2)((border2 & 31457280u) >> 21));
                fontindex = (int)(border2 & 2080768u) >> 14;
                font.bmju()[BorderSide.DiagonalUp].uvw(wbx.bcwf().pwh(fontindex));
            }
            srcIndex += 8;
        }
        // The 4-byte block holds a style in the upper six bits of byte 1 and two color indexes:
        // bits 0-6 of byte 2, and bits 7-13 of the ushort at +2. Each is gated by a clear mask bit
        // 65536, 131072 or 262144.
        if (((uint)mask & 536870912u) != 0u)
        {
            if (((uint)mask & 65536u) == 0u)
            {
                font.bmjm((BorderStyle4)(srcData[srcIndex + 1] >> 2));
            }
            int fontindex = 0;
            if (((uint)mask & 131072u) == 0u)
            {
                fontindex = ((int)srcData[srcIndex + 2] & 127);
                font.bmjl(wbx.bcwf().pwh(fontindex));
            }
            if (((uint)mask & 262144u) == 0u)
            {
                fontindex = (-1 & (int)(BitConverter.ToUInt16(srcData, srcIndex + 2) & 16256)) >> 7;
                font.bmjm(wbx.bcwf().pwh(fontindex));
            }
            srcIndex += 4;
        }
        // The 2-byte block holds two booleans in bits 0 and 1 of its first byte, gated by mask
        // bits 256 and 512.
        if (((uint)mask & 1073741824u) != 0u)
        {
            if (((uint)mask & 256u) == 0u)
            {
                font.bmkq((srcData[srcIndex] & 1) != 0);
            }
            if (((uint)mask & 512u) == 0u)
            {
                font.bmkv((srcData[srcIndex] & 2) != 0);
            }
            srcIndex += 2;
        }
        return srcIndex;
    }

    /// <summary>
    /// Reads a string stored as a 16-bit character count, a flag byte and the characters, and moves
    /// index past it. A zero flag means one ASCII byte per character; any other flag means two
    /// UTF-16 bytes per character. A count of 5 advances index by 8 or by 13.
    /// </summary>
    private static string ReadShortString(byte[] bytes, ref int index)
    {
        int length = (int)BitConverter.ToUInt16(bytes, index);
        string result;
        if (bytes[index + 2] == 0)
        {
            result = Encoding.ASCII.GetString(bytes, index + 3, length);
            index = index + 3 + length;
        }
        else
        {
            result = Encoding.Unicode.GetString(bytes, index + 3, length * 2);
            index = index + 3 + length * 2;
        }
        return result;
    }

    /// <summary>
    /// Reads the current record and appends each directly following record of type 2066 or 2165,
    /// returning the joined bytes. A 2066 continuation drops its first 4 bytes and a 2165
    /// continuation its first 12, so a 100-byte record followed by a 20-byte 2066 record yields 116
    /// bytes. The loop ends on any other type and steps back 2 bytes so that type is read again.
    /// </summary>
    private byte[] ReadContinuedData(EofTrackingReader reader)
    {
        this.amaz(reader, 0);
        byte[] destData = this.Data;
        while (true)
        {
            this.RecordType = reader.ReadUInt16(this.ReadBuffer);
            if (this.RecordType != 2165)
            {
                if (this.RecordType != 2066)
                {
                    break;
                }
                this.amaz(reader, 0);
                // RecordLength here is the length of the continuation just read; the new array
                // holds the old bytes followed by that continuation's body.
                byte[] newDestData = new byte[destData.Length + (int)this.RecordLength - 4];
                Array.Copy(destData, 0, newDestData, 0, destData.Length);
                Array.Copy(this.Data, 4, newDestData, destData.Length, (int)this.RecordLength - 4);
                destData = newDestData;
            }
            else
            {
                this.amaz(reader, 0);
                byte[] newDestData = new byte[destData.Length + (int)this.RecordLength - 12];
                Array.Copy(destData, 0, newDestData, 0, destData.Length);
                Array.Copy(this.Data, 12, newDestData, destData.Length, (int)this.RecordLength - 12);
                destData = newDestData;
            }
        }
        reader.SeekRelative(-2);
        return destData;
    }

    /// <summary>
    /// Reads up to four header and footer strings into the page setup. Four 16-bit lengths at bytes
    /// 30 to 36 say which strings exist, and bits 1 and 2 of bmpq() choose which pairs are read.
    /// Each string repeats its length, then has a flag byte and ASCII or UTF-16 text, and
    /// PageSetup.bmnq splits it into a three-element array.
    /// </summary>
    private void ReadHeaderFooterText(PageSetup rtfCtrl, EofTrackingReader reader, byte[] data)
    {
        this.amaz(reader, 12);
        // A record shorter than 38 bytes cannot hold the fixed part that precedes the first
        // string, so nothing is read.
        if (this.RecordLength < 38)
        {
            return;
        }
        int offset = 28;
        // The byte at 28 is given to bmnq before bmpq() is first read.
        rtfCtrl.bmnq(this.Data[offset]);
        offset += 2;
        int lhdLen = (int)BitConverter.ToUInt16(this.Data, offset);
        int rhdLen = (int)BitConverter.ToUInt16(this.Data, offset + 2);
        int ltdLen = (int)BitConverter.ToUInt16(this.Data, offset + 4);
        int rtdLen = (int)BitConverter.ToUInt16(this.Data, offset + 6);
        offset += 8;
        // The strings are packed back to back from byte 38, so each read starts where the previous
        // one ended. Each bounds check returns early and keeps the strings already stored.
        if ((rtfCtrl.bmpq() & 1) != 0)
        {
            if (lhdLen != 0)
            {
                lhdLen = (int)BitConverter.ToUInt16(this.Data, offset);
                offset += 2;
                if (offset + lhdLen > (int)this.RecordLength)
                {
                    return;
                }
                string lhd = null;
                if (this.Data[offset] == 0)
                {
                    lhd = Encoding.ASCII.GetString(this.Data, offset + 1, lhdLen);
                    offset += 1 + lhdLen;
                }
                else
                {
                    lhd = Encoding.Unicode.GetString(this.Data, offset + 1, lhdLen * 2);
                    offset += 1 + lhdLen * 2;
                }
                rtfCtrl.bmmb = new string[3];
                PageSetup.bmnq(lhd, rtfCtrl.bmmb);
            }
        }
        if ((rtfCtrl.bmpq() & 1) != 0 && rhdLen != 0)
        {
            if (offset + 2 > (int)this.RecordLength)
            {
                return;
            }
            rhdLen = (int)BitConverter.ToUInt16(this.Data, offset);
            offset += 2;
            if (offset + rhdLen > (int)this.RecordLength)
            {
                return;
            }
            string rhd = null;
            if (this.Data[offset] == 0)
            {
                rhd = Encoding.ASCII.GetString(this.Data, offset + 1, rhdLen);
                offset += 1 + rhdLen;
            }
            else
            {
                rhd = Encoding.Unicode.GetString(this.Data, offset + 1, rhdLen * 2);
                offset += 1 + rhdLen * 2;
            }
            rtfCtrl.bmmc = new string[3];
            PageSetup.bmnq(rhd, rtfCtrl.bmmc);
        }
        if ((rtfCtrl.bmpq() & 2) != 0 && ltdLen != 0)
        {
            ltdLen = (int)BitConverter.ToUInt16(this.Data, offset);
            offset += 2;
            if (offset + ltdLen > (int)this.RecordLength)
            {
                return;
            }
            string ltd = null;
            if (this.Data[offset] == 0)
            {
                ltd = Encoding.ASCII.GetString(this.Data, offset + 1, ltdLen);
                offset += 1 + ltdLen;
            }
            else
            {
                ltd = Encoding.Unicode.GetString(this.Data, offset + 1, ltdLen * 2);
                offset += 1 + ltdLen * 2;
            }
            rtfCtrl.bmme = new string[3];
            PageSetup.bmnq(ltd, rtfCtrl.bmme);
        }
        if ((rtfCtrl.bmpq() & 2) != 0 && rtdLen != 0)
        {
            rtdLen = (int)BitConverter.ToUInt16(this.Data, offset);
            offset += 2;
            // The last string gets its array even when it does not fit the record; in that case
            // the array stays as created and bmnq is not called.
            string rtd = null;
            if (this.Data[offset] == 0)
            {
                if (rtdLen + offset + 1 <= (int)this.RecordLength)
                {
                    rtd = Encoding.ASCII.GetString(this.Data, offset + 1, rtdLen);
                    offset += 1 + rtdLen;
                }
            }
            else if (rtdLen * 2 + offset + 1 <= (int)this.RecordLength)
            {
                rtd = Encoding.Unicode.GetString(this.Data, offset + 1, rtdLen * 2);
                offset += 1 + rtdLen * 2;
            }
            rtfCtrl.bmmd = new string[3];
            if (rtd != null)
            {
                PageSetup.bmnq(rtd, rtfCtrl.bmmd);
            }
        }
    }

    /// <summary>
    /// Reads a defined name and its formula text and registers both through boka on the current
    /// cell's osp(). The name has a byte count at 6 and ASCII bytes from 7. The 32-bit size at 2 is
    /// the formula length in bytes of UTF-16 text that follows the name.
    /// </summary>
    private void ReadDefinedName(EofTrackingReader reader)
    {
        this.amaz(reader, 6);
        int srcOffset = 7;
        int mstrSize = BitConverter.ToInt32(this.Data, 2);
        int nameLen = (int)this.Data[6];
        // A name that runs past the record, or a negative size, drops the record.
        if (nameLen + 7 > (int)this.RecordLength || mstrSize < 0)
        {
            return;
        }
        string name = Encoding.ASCII.GetString(this.Data, 7, nameLen);
        srcOffset += nameLen;
        int remainLen = (int)this.RecordLength - srcOffset;
        string formulaStr = string.Empty;
        // When the formula is longer than the rest of this record, it continues in following
        // records of type 1084 or 60, and srcOffset then counts the bytes gathered so far. For a
        // size of 100 with 40 bytes left and an 80-byte continuation, 60 bytes come from the
        // continuation and the loop ends at 100.
        if (mstrSize > remainLen)
        {
            MemoryStream srcData = new MemoryStream();
            srcData.Write(this.Data, srcOffset, remainLen);
            srcOffset = remainLen;
            while (srcOffset < mstrSize)
            {
                this.RecordType = reader.ReadUInt16(this.ReadBuffer);
                if (this.RecordType != 1084 && this.RecordType != 60)
                {
                    break;
                }
                this.amaz(reader, 0);
                int count = Math.Min((int)this.RecordLength, mstrSize - srcOffset);
                srcData.Write(this.Data, 0, count);
                srcOffset += count;
            }
            // Only the bytes written are decoded, since GetBuffer can return an array longer than
            // the stream's length.
            formulaStr = Encoding.Unicode.GetString(srcData.GetBuffer(), 0, (int)srcData.Length);
        }
        else
        {
            formulaStr = Encoding.Unicode.GetString(this.Data, srcOffset, mstrSize);
        }
        this.CurrentCell.osp().boka(name, formulaStr);
    }
}
