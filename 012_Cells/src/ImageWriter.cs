/*
 * Writes one worksheet into a ByteSink2 as a sequence of binary records. WriteImage drives the
 * pass. It writes a header record, a placeholder index sized from the row block, and the
 * sheet-level settings from WriteOffset. It then writes the row block with its index, and
 * everything in WriteTables. Each of these hands off to small private writers for lists, page
 * breaks, column data, protected ranges, pivot tables and range formats. The worksheet and the
 * objects derived from it in the constructor are read throughout. packetWriter and recordVersion
 * are set by WriteImage and read later by the hyperlink records, so calling WriteTables alone
 * falls back to a new packet writer and version 3.
 */
using System;
using System.Collections;

internal sealed class ImageWriter
{
    /// <summary>
    /// Source worksheet; every record written is read from it or from the objects the constructor
    /// derives from it.
    /// </summary>
    [Tracked]
    private Worksheet3 worksheet;

    /// <summary>
    /// Result of worksheet.opj(). WriteImage installs layout objects on it for the duration of a
    /// write and removes them in its finally block.
    /// </summary>
    [Tracked]
    private Worksheet2 sheet;

    [Tracked]
    private Workbook workbook;

    /// <summary>
    /// Obtained from workbook.GetWorksheets(); it is passed to MetadataWriter and to
    /// UnitConverter.lgi when a custom default width is written.
    /// </summary>
    [Tracked]
    private Workbook3 sheetBook;

    /// <summary>
    /// Row data laid out by the caller. WriteImage writes it and its row index, and WriteTables
    /// reads its HyperlinkTable.
    /// </summary>
    [Tracked]
    private RowBlock rowBlock;

    [Tracked]
    private SaveOptions saveOptions;

    /// <summary>
    /// Used only to construct the MetadataWriter in WriteTables.
    /// </summary>
    [Tracked]
    private System.IO.Stream stream;

    /// <summary>
    /// Set by WriteImage to the caller's writer and shared by every hyperlink record; WriteTables
    /// creates one lazily if it is still null.
    /// </summary>
    private BinaryPacketWriter packetWriter;

    /// <summary>
    /// Starts at 3 and is replaced by byte 13 of the header payload in WriteImage; it is passed to
    /// each MetadataSerializer.
    /// </summary>
    private byte recordVersion = 3;

    /// <summary>
    /// Resolves sheet, workbook and sheetBook once here. WriteOffset and WriteTables still call
    /// worksheet.opj() directly in places.
    /// </summary>
    internal ImageWriter(Worksheet3 worksheet, RowBlock rowBlock, SaveOptions saveOptions, System.IO.Stream stream)
    {
        this.worksheet = worksheet;
        sheet = this.worksheet.opj();
        workbook = worksheet.oph();
        sheetBook = workbook.GetWorksheets();
        this.rowBlock = rowBlock;
        this.saveOptions = saveOptions;
        this.stream = stream;
    }

    /// <summary>
    /// Order matters here: header, optional fixed block, placeholder index, settings, dimension
    /// values, the row block, its index, then tables. The layout setup on the sheet is undone in
    /// finally even when a write throws, but the closing jmu record is written only if the try
    /// block completes.
    /// </summary>
    internal void WriteImage(ByteSink2 sink, BinaryPacketWriter writer)
    {
        packetWriter = writer;
        end header = new end(worksheet.opn());
        // Read before the header is written so the same version is used for hyperlink records
        // later in the pass.
        recordVersion = header.GetPayload()[13];
        header.Write(sink);
        // Evaluated once so that the teardown in finally mirrors exactly the setup done here.
        bool hasMetadata = worksheet.orl() != null && worksheet.orl().Count > 0;
        try
        {
            // The ColumnMap and the aify().bigi call are paired with aige and bigj in finally and
            // happen only when metadata exists.
            sheet.aiet = new LayoutMarker(sheet, -1, 255);
            if (hasMetadata)
            {
                sheet.aies = new ColumnMap(sheet, 255);
                sheet.aify().bigi(default(ColorValue));
            }
            // This fixed six-byte block is emitted only when the workbook setting reports true.
            if (workbook.GetSettings().bspy().caif())
            {
                sink.bucc(new byte[6]
                {
                    94,
                    0,
                    2,
                    0,
                    0,
                    0
                });
            }
            // The position before the index header. Both WriteOffset and WriteRowBlockIndex
            // compute locations from it.
            long indexPosition = sink.bucd();
            WriteIndexHeader(sink, rowBlock.rowIndexes.bmrm());
            WriteOffset(sink, indexPosition);
            // Two values follow, then 14 zero bytes; blockStart is taken after them, so blockStart
            // - 14 in WriteRowBlockIndex points back to where the zero bytes begin.
            sink.bucd(512u);
            sink.bucd(14u);
            for (int t = 0; t < 14; t++)
            {
                sink.bucc((byte)0);
            }
            int blockStart = (int)sink.bucd();
            rowBlock.WriteTo(sink);
            // Must follow rowBlock.WriteTo, because it uses the sink position after the block as
            // the end position.
            WriteRowBlockIndex(rowBlock, sink, indexPosition, blockStart);
            WriteTables(sink);
            // aigk runs only when bash() is true, and only if every preceding write succeeded.
            if (saveOptions.bash())
            {
                sheet.aigk();
            }
        }
        finally
        {
            sheet.aigf();
            if (hasMetadata)
            {
                sheet.aige();
                sheet.aify().bigj();
            }
        }
        // Skipped when an exception propagates out of the try block, since it sits after the
        // finally.
        new jmu().Write(sink);
    }

    /// <summary>
    /// Writes the sheet-level settings records in a fixed order. The offset argument matters only
    /// when StandardWidth is non-negative, in which case it goes to WriteIndex truncated to uint.
    /// </summary>
    internal void WriteOffset(ByteSink2 sink, long offset)
    {
        PageSetup pageSetup = null;
        CalcState calcState = worksheet.oph().Settings.bslc;
        // Each simple setting is written as three values: a code, 2 or 8, then the value. Here 2
        // precedes one-word flags and 8 precedes the cahy value and the four page values below.
        sink.bucd(13u);
        sink.bucd(2u);
        // Min writes 2 through the ushort overload, MinMedium writes 0, and every other mode
        // writes 1.
        if (calcState.cahu() == CalcMode.Min)
        {
            sink.bucc((ushort)2);
        }
        else if (calcState.cahu() == CalcMode.MinMedium)
        {
            sink.bucd(0u);
        }
        else
        {
            sink.bucd(1u);
        }
        sink.bucd(12u);
        sink.bucd(2u);
        sink.bucc((ushort)calcState.cahx());
        sink.bucd(15u);
        sink.bucd(2u);
        // Inverted: 1 is written when caia() is false.
        sink.bucd((uint)(!calcState.caia() ? 1 : 0));
        sink.bucd(17u);
        sink.bucd(2u);
        if (calcState.cahw())
        {
            sink.bucd(1u);
        }
        else
        {
            sink.bucd(0u);
        }
        sink.bucd(16u);
        sink.bucd(8u);
        sink.bucc(calcState.cahy());
        sink.bucd(95u);
        sink.bucd(2u);
        if (calcState.cahr())
        {
            sink.bucd(1u);
        }
        else
        {
            sink.bucd(0u);
        }
        // Read again from the worksheet rather than using the cached sheet field; the page setup
        // for all remaining records comes from it.
        Worksheet2 currentSheet = worksheet.opj();
        pageSetup = currentSheet.aiga();
        sink.bucd(42u);
        sink.bucd(2u);
        if (pageSetup.bmoq())
        {
            sink.bucd(1u);
        }
        else
        {
            sink.bucd(0u);
        }
        sink.bucd(43u);
        sink.bucd(2u);
        if (pageSetup.bmos())
        {
            sink.bucd(1u);
        }
        else
        {
            sink.bucd(0u);
        }
        sink.bucd(130u);
        sink.bucd(2u);
        sink.bucd(1u);
        // Written only when at least one outline count is positive. For aihm() = 2 the second word
        // becomes 17 + 2 * 12 = 41 and the trailing byte 3; a zero count leaves that half at the
        // PacketHeader default.
        if (currentSheet.aihm() > 0 || currentSheet.aihn() > 0)
        {
            PacketHeader outlineHeader = new PacketHeader();
            if (currentSheet.aihm() > 0)
            {
                outlineHeader.SetSecondWord((ushort)(17 + currentSheet.aihm() * 12));
                outlineHeader.SetTrailingByte((byte)(currentSheet.aihm() + 1));
            }
            if (currentSheet.aihn() > 0)
            {
                outlineHeader.SetFirstWord((ushort)(17 + currentSheet.aihn() * 12));
                outlineHeader.SetLeadingByte((byte)(currentSheet.aihn() + 1));
            }
            outlineHeader.Write(sink);
        }
        WriteSelection(sink);
        sink.bucc(131201);
        // Copies the worksheet flags and patches individual bits. Bit 0 of byte 1 is cleared when
        // bmok() is true and set otherwise. In byte 0, bit 4 (16) is set for SheetState.Move, and
        // bits 6 (64) and 7 (128) follow oru().auba and oru().aubb. With flags 0, auba true, aubb
        // false, bmok false and another state, the result starts 64, 1.
        byte[] value = BitConverter.GetBytes(worksheet.flags);
        if (pageSetup.bmok())
        {
            value[1] = (byte)(value[1] & 0xFEu);
        }
        else
        {
            value[1] |= 1;
        }
        if (worksheet.opn() == SheetState.Move)
        {
            value[0] |= 16;
        }
        if (worksheet.oru().auba)
        {
            value[0] |= 64;
        }
        else
        {
            value[0] = (byte)(value[0] & 0xBFu);
        }
        if (worksheet.oru().aubb)
        {
            value[0] |= 128;
        }
        else
        {
            value[0] = (byte)(value[0] & 0x7Fu);
        }
        sink.bucc(value);
        // Both lists are skipped when empty, but they must not be null, since Count is read.
        WriteList(sink, worksheet.oqh());
        WriteList(sink, worksheet.oqi());
        // The gng flag selects which break list is written: true with bmmg, false with bmmf.
        gng columnBreaks = new gng(true);
        columnBreaks.bgkt(pageSetup.bmmg);
        columnBreaks.Write(sink);
        gng rowBreaks = new gng(false);
        rowBreaks.bgkt(pageSetup.bmmf);
        rowBreaks.Write(sink);
        sink.bucd(131u);
        sink.bucd(2u);
        if (pageSetup.bmny())
        {
            sink.bucd(1u);
        }
        else
        {
            sink.bucd(0u);
        }
        sink.bucd(132u);
        sink.bucd(2u);
        if (pageSetup.bmnz())
        {
            sink.bucd(1u);
        }
        else
        {
            sink.bucd(0u);
        }
        // Each of the four values is written only when its check getter is non-negative, so a
        // negative value suppresses the record.
        if (pageSetup.bmog() >= 0.0)
        {
            sink.bucd(38u);
            sink.bucd(8u);
            sink.bucc(pageSetup.bmoh());
        }
        if (pageSetup.bmoi() >= 0.0)
        {
            sink.bucd(39u);
            sink.bucd(8u);
            sink.bucc(pageSetup.bmoj());
        }
        if (pageSetup.bmol() >= 0.0)
        {
            sink.bucd(40u);
            sink.bucd(8u);
            sink.bucc(pageSetup.bmon());
        }
        if (pageSetup.bmop() >= 0.0)
        {
            sink.bucd(41u);
            sink.bucd(8u);
            sink.bucc(pageSetup.bmor());
        }
        if (pageSetup.bmof() != null)
        {
            asq printerData = new asq();
            printerData.vek(pageSetup.bmof());
            printerData.Write(sink);
        }
        // Unlike the printer data above, this record and the header writer are emitted
        // unconditionally; passing null gives HeaderWriter3 no extra bytes.
        hyc pageData = new hyc();
        pageData.SetPayload(pageSetup.bmpi());
        pageData.Write(sink);
        HeaderWriter3 headerWriter = new HeaderWriter3();
        headerWriter.ska(pageSetup, (byte[])null);
        headerWriter.Write(sink);
        // osl() may hold an ArrayList of byte arrays, written raw one after another, or a single
        // byte array that is re-encoded through BitmapEncoder. Any other type writes nothing.
        object images = worksheet.osl();
        if (images != null)
        {
            if (images is ArrayList)
            {
                foreach (byte[] item in (ArrayList)images)
                {
                    sink.bucc(item);
                }
            }
            else if (images is byte[])
            {
                BitmapEncoder encoder = new BitmapEncoder();
                encoder.EncodeImage((byte[])images);
                encoder.Write(sink);
            }
        }
        if (worksheet.osq() != null && worksheet.osp().Count > 0)
        {
            for (int i = 0; i < worksheet.osp().Count; i++)
            {
                new wf(worksheet.osp()[i]).ptz(sink);
            }
        }
        // Each of the three ope() checks that returns false emits its code with the value 1. The
        // wcu() value, truncated to a short, follows only when at least one was emitted and wct()
        // is non-zero.
        if (worksheet.protection != null)
        {
            bool protectionWritten = false;
            if (!worksheet.ope().wcm())
            {
                sink.bucd(18u);
                sink.bucd(2u);
                sink.bucd(1u);
                protectionWritten = true;
            }
            if (!worksheet.ope().wcq())
            {
                sink.bucd(221u);
                sink.bucd(2u);
                sink.bucd(1u);
                protectionWritten = true;
            }
            if (!worksheet.ope().wco())
            {
                sink.bucd(99u);
                sink.bucd(2u);
                sink.bucd(1u);
                protectionWritten = true;
            }
            if (protectionWritten && worksheet.ope().wct() != 0)
            {
                sink.bucd(19u);
                sink.bucd(2u);
                sink.bucc(BitConverter.GetBytes((short)worksheet.ope().wcu()));
            }
        }
        // A negative StandardWidth skips the index record entirely; column ranges are written
        // either way.
        if (currentSheet.aihl().StandardWidth >= 0.0)
        {
            WriteIndex(sink, (uint)offset);
        }
        WriteColumnRanges(sink);
        // One clo record covers the whole list, followed by one EntryTableBuilder record per entry
        // in list order.
        if (worksheet.headerFooter != null && worksheet.headerFooter.Count > 0)
        {
            new clo(worksheet.headerFooter).Write(sink);
            for (int j = 0; j < worksheet.headerFooter.Count; j++)
            {
                new EntryTableBuilder(worksheet.headerFooter[j]).WriteTo(sink);
            }
        }
        WriteSheetOptions(sink);
        // hasInvalidField is read from the header even when BuildHeader returns false and nothing
        // was written. In that case definedNames still go through WriteRangeFormats when the flag
        // is set.
        bool hasInvalidField = false;
        if (worksheet.definedNames != null)
        {
            HeaderRecord5 header = new HeaderRecord5();
            if (header.BuildHeader(worksheet.definedNames))
            {
                header.Write(sink);
            }
            hasInvalidField = header.hasInvalidField;
        }
        if (hasInvalidField)
        {
            WriteRangeFormats(worksheet.definedNames, sink);
        }
    }

    /// <summary>
    /// Writes the record tables that follow the row block, in a fixed order. Each section is
    /// skipped when its source is null or empty, except sheetViews, column infos, cell blocks and
    /// the protected-range and link writers, which do their own checks.
    /// </summary>
    internal void WriteTables(ByteSink2 sink)
    {
        // MetadataWriter receives the save options twice: once at construction and once in
        // WriteAll.
        if (worksheet.orl() != null && worksheet.orl().Count != 0)
        {
            new MetadataWriter(sheetBook, worksheet, worksheet.orl(), sink, saveOptions, stream).WriteAll(saveOptions);
        }
        if (worksheet.opj().aiga().bmqb() != null && worksheet.opj().aiga().bmqb().Count != 0)
        {
            azv validationWriter = new azv();
            validationWriter.xcu(sheet.aiga().bmqb());
            validationWriter.xcv(sink);
        }
        AnchorCollection anchors = worksheet.ord();
        if (worksheet.ord().Count > 0)
        {
            foreach (DiagramShape shape in anchors)
            {
                // Shapes whose IsLocked() returns false produce no record.
                if (!shape.IsLocked())
                {
                    continue;
                }
                bmh shapeRecord = new bmh();
                // Width is cast to ushort and Height to byte, so a height of 300 is written as 44.
                shapeRecord.aaqi((ushort)shape.Width(), (byte)shape.Height(), (ushort)shape.Drawing().alaa(), shape.IsVisible(), shape.Label);
                shapeRecord.Write(sink);
            }
        }
        if (worksheet.images != null && worksheet.images.Count != 0)
        {
            foreach (SheetGraphic graphic in worksheet.images)
            {
                new WorkbookWriter3(graphic).WriteWorkbook(sink);
            }
        }
        // Each view writes its header, then optional records. An extra hva record is written when
        // ajak() differs from 100, a gzip header when the print mode is Text, a selection record
        // when aizs is set, and one record per column.
        foreach (HeaderInfo view in worksheet.sheetViews)
        {
            HeaderBuilder2 viewBuilder = new HeaderBuilder2();
            viewBuilder.WriteHeader(view);
            viewBuilder.Write(sink);
            if (view.ajak() != 100)
            {
                new hva(view.ajak()).Write(sink);
            }
            if (view.ajal() == PrintMode.Text)
            {
                GzipHeaderWriter gzipWriter = new GzipHeaderWriter();
                gzipWriter.WriteHeader(view);
                gzipWriter.Write(sink);
            }
            if (view.aizs != null)
            {
                aiw selectionWriter = new aiw();
                // ajad() picks which of the two encodings is written for the same aizs value.
                if (view.ajad())
                {
                    selectionWriter.WriteHeader(view.aizs);
                }
                else
                {
                    selectionWriter.WriteTrailer(view.aizs);
                }
                selectionWriter.Write(sink);
            }
            SheetList columns = view.aizt;
            if (columns != null && columns.Count > 0)
            {
                foreach (ColumnBuilder column in columns)
                {
                    BinaryRecordWriter recordWriter = new BinaryRecordWriter();
                    recordWriter.WriteRecord(column);
                    recordWriter.Write(sink);
                }
            }
        }
        WriteColumnInfos(sink);
        if (worksheet.metadata != null)
        {
            WriteMetadataSheets(sink);
        }
        WriteCellBlocks(sink);
        WriteProtectedRanges(sink);
        WriteLinks(sink);
        // First pass: records whose aijj(validation) accepts are kept, and recordCount is the sum
        // of each record's aijg / aijf rounded up. For aijg = 10 and aijf = 4 that is 2, plus 1
        // for the remainder, giving 3.
        if (worksheet.orr().Count != 0)
        {
            ArrayList arrayList = new ArrayList();
            int recordCount = 0;
            for (int k = 0; k < worksheet.orr().Count; k++)
            {
                DataValidation validation = worksheet.orr()[k];
                cuu validationRecord = new cuu(worksheet);
                if (validationRecord.aijj(validation))
                {
                    arrayList.Add(validationRecord);
                    recordCount += validationRecord.aijg / validationRecord.aijf;
                    if (validationRecord.aijg % validationRecord.aijf != 0)
                    {
                        recordCount++;
                    }
                }
            }
            // The header carries the total before any record is written, so the count must be
            // final here. Each kept record then writes once per true result of aijj().
            if (recordCount > 0)
            {
                fxd validationHeader = new fxd();
                validationHeader.bcqj(worksheet.orr(), recordCount);
                validationHeader.Write(sink);
                for (int l = 0; l < arrayList.Count; l++)
                {
                    cuu pendingRecord = (cuu)arrayList[l];
                    while (pendingRecord.aijj())
                    {
                        pendingRecord.Write(sink);
                    }
                }
            }
        }
        if (rowBlock.HyperlinkTable != null)
        {
            // Hyperlinks attached to the row block are written before the worksheet's own
            // hyperlink list.
            new RecordPacketWriter().WriteRecords(rowBlock.HyperlinkTable, sink);
        }
        if (worksheet.hyperlinks != null && worksheet.hyperlinks.Count > 0)
        {
            for (int m = 0; m < worksheet.hyperlinks.Count; m++)
            {
                ListLink link = worksheet.hyperlinks[m];
                if (packetWriter == null)
                {
                    packetWriter = new BinaryPacketWriter(sink, 8224u);
                }
                // Every link shares one packet writer and the recordVersion taken from the header
                // in WriteImage.
                new MetadataSerializer(workbook, link, packetWriter, recordVersion).WriteBody();
            }
        }
        if (!string.IsNullOrEmpty(worksheet.codeName))
        {
            fby codeNameRecord = new fby();
            codeNameRecord.axyl(worksheet.codeName);
            codeNameRecord.Write(sink);
        }
        // Entries from oso() are written as raw bytes without any framing.
        if (worksheet.oso() != null)
        {
            foreach (byte[] array in worksheet.oso())
            {
                sink.bucc(array);
            }
        }
        if (worksheet.protection != null)
        {
            FileOptionsWriter optionsWriter = new FileOptionsWriter();
            optionsWriter.WriteFileOptions(worksheet.protection);
            optionsWriter.Write(sink);
        }
        // Pivot tables come after the protection options and before comments, outline ranges and
        // the tab color.
        WritePivotTables(sink);
        if (worksheet.comments != null && worksheet.comments.Count > 0)
        {
            for (int n = 0; n < worksheet.comments.Count; n++)
            {
                hxd commentWriter = new hxd();
                commentWriter.bpaz(worksheet.comments[n]);
                commentWriter.Write(sink);
            }
        }
        if (worksheet.ors() != null)
        {
            OutlineSettings outline = worksheet.ors();
            for (int index = 0; index < outline.Count; index++)
            {
                RangeListRecord range = outline[index];
                dey rangeWriter = new dey();
                rangeWriter.alyy(range);
                rangeWriter.Write(sink);
            }
        }
        // When the color index is 64, the color is resolved against the workbook palette.
        // pwh(color) finds a palette index, and pwh(index) gives that entry's color, whose ARGB
        // value is written with the index. Other indexes are written directly.
        if (!worksheet.tabColor.anij())
        {
            int colorIndex = worksheet.osd();
            if (colorIndex != 64)
            {
                new SessionRequestPacket(colorIndex, worksheet.tabColor).Write(sink);
            }
            else if (colorIndex == 64)
            {
                System.Drawing.Color color = worksheet.tabColor.anii(worksheet.oph());
                int paletteIndex = worksheet.workbook.bcwf().pwh(color);
                int argb = worksheet.workbook.bcwf().pwh(paletteIndex).ToArgb();
                new SessionRequestPacket(paletteIndex, argb, worksheet.tabColor).Write(sink);
            }
        }
    }

    /// <summary>
    /// Writes an euf marker and then table and connection records. It returns before writing
    /// anything when both the pivotTables and connections lists are null or empty.
    /// </summary>
    private void WritePivotTables(ByteSink2 sink)
    {
        if ((worksheet.pivotTables == null || worksheet.pivotTables.Count <= 0) && (worksheet.connections == null || worksheet.connections.Count == 0))
        {
            return;
        }
        new euf().Write(sink);
        ShapeCollection tables = worksheet.pivotTables;
        if (tables != null && tables.Count > 0)
        {
            for (int i = 0; i < tables.Count; i++)
            {
                Table table = tables[i];
                // Each table is written with its position i. The field records built by bzop are
                // then written in GetColumns() order, skipping columns that have no entry or whose
                // caca is null.
                jqx tableWriter = new jqx(2162);
                tableWriter.bzop(i, table);
                tableWriter.bzoo(sink);
                czl viewWriter = new czl();
                viewWriter.ajzt(table);
                viewWriter.Write(sink);
                Hashtable fieldRecords = tableWriter.bzom;
                if (fieldRecords != null)
                {
                    foreach (Cell item in table.GetColumns())
                    {
                        jts fieldRecord = (jts)fieldRecords[item];
                        if (fieldRecord != null && fieldRecord.caca != null)
                        {
                            fieldRecord.caca.Write(sink);
                        }
                    }
                }
                // Three czl writers on the same table are used: view first, then the field
                // records, then extended, then style.
                czl extendedWriter = new czl();
                extendedWriter.ajzv(table);
                extendedWriter.Write(sink);
                czl styleWriter = new czl();
                styleWriter.ajzu(table);
                styleWriter.Write(sink);
            }
        }
        // Connections get only the jqx record and a view record, numbered from 0 separately from
        // the tables.
        ConnectionList connections = worksheet.connections;
        if (connections == null || connections.Count <= 0)
        {
            return;
        }
        for (int j = 0; j < connections.Count; j++)
        {
            ObjectRecord connection = connections[j];
            jqx connectionWriter = new jqx(2162);
            connectionWriter.bzop(j, connection);
            connectionWriter.bzoo(sink);
            czl connectionViewWriter = new czl();
            connectionViewWriter.ajzt(connection);
            connectionViewWriter.Write(sink);
        }
    }

    /// <summary>
    /// For each metadata entry it writes the entry record, its column records, and a page-setup
    /// section that repeats WriteOffset's. It then writes an optional 157-coded value and row
    /// records, and ends each entry with an elz record.
    /// </summary>
    private void WriteMetadataSheets(ByteSink2 sink)
    {
        for (int i = 0; i < worksheet.metadata.Count; i++)
        {
            EntryItem entry = worksheet.metadata[i];
            cwm entryWriter = new cwm();
            entryWriter.ajgs(entry);
            entryWriter.Write(sink);
            SheetList columns = entry.arak.aizt;
            if (columns != null && columns.Count > 0)
            {
                foreach (ColumnBuilder column in columns)
                {
                    BinaryRecordWriter recordWriter = new BinaryRecordWriter();
                    recordWriter.WriteRecord(column);
                    recordWriter.Write(sink);
                }
            }
            PageSetup pageSetup = entry.arbe();
            WriteList(sink, entry.arbf());
            WriteList(sink, entry.arbg());
            gng columnBreaks = new gng(true);
            columnBreaks.bgkt(pageSetup.bmmg);
            columnBreaks.Write(sink);
            gng rowBreaks = new gng(false);
            rowBreaks.bgkt(pageSetup.bmmf);
            rowBreaks.Write(sink);
            sink.bucd(131u);
            sink.bucd(2u);
            if (pageSetup.bmny())
            {
                sink.bucd(1u);
            }
            else
            {
                sink.bucd(0u);
            }
            sink.bucd(132u);
            sink.bucd(2u);
            if (pageSetup.bmnz())
            {
                sink.bucd(1u);
            }
            else
            {
                sink.bucd(0u);
            }
            if (pageSetup.bmog() >= 0.0)
            {
                sink.bucd(38u);
                sink.bucd(8u);
                sink.bucc(pageSetup.bmoh());
            }
            if (pageSetup.bmoi() >= 0.0)
            {
                sink.bucd(39u);
                sink.bucd(8u);
                sink.bucc(pageSetup.bmoj());
            }
            if (pageSetup.bmol() >= 0.0)
            {
                sink.bucd(40u);
                sink.bucd(8u);
                sink.bucc(pageSetup.bmon());
            }
            if (pageSetup.bmop() >= 0.0)
            {
                sink.bucd(41u);
                sink.bucd(8u);
                sink.bucc(pageSetup.bmor());
            }
            if (pageSetup.bmof() != null)
            {
                asq printerData = new asq();
                printerData.vek(pageSetup.bmof());
                printerData.Write(sink);
            }
            hyc pageData = new hyc();
            pageData.SetPayload(pageSetup.bmpi());
            pageData.Write(sink);
            HeaderWriter3 headerWriter = new HeaderWriter3();
            // Unlike the worksheet-level call, this passes the entry's own arap bytes to the
            // header writer.
            headerWriter.ska(pageSetup, entry.arap.ToByteArray());
            headerWriter.Write(sink);
            // Written only when arba() is non-zero; the value is truncated to ushort.
            if (entry.arba() != 0)
            {
                sink.bucd(157u);
                sink.bucd(2u);
                sink.bucc((ushort)entry.arba());
            }
            // Rows for which bkan returns null are skipped, without affecting the indexes of later
            // rows.
            if (entry.arag != null && entry.arbb().bnjh != null && entry.arbb().bnjh.Count > 0)
            {
                RowSource rows = entry.arbb().bnjh;
                for (int j = 0; j < rows.Count; j++)
                {
                    CodeEmitter2 emitter = rows.bkan(j);
                    if (emitter != null)
                    {
                        jts record = new jts();
                        record.cacb(emitter);
                        record.Write(sink);
                    }
                }
            }
            new elz().Write(sink);
        }
    }

    /// <summary>
    /// Writes nothing for an empty collection; a null collection throws when Count is read.
    /// </summary>
    private void WriteList(ByteSink2 sink, RangeCollection ranges)
    {
        RangeCollection entries = ranges;
        if (entries.Count > 0)
        {
            RecordWriter7 writer = new RecordWriter7();
            writer.WriteEntries(ranges);
            writer.Write(sink);
        }
    }

    private void WriteList(ByteSink2 sink, CountSource counts)
    {
        CountSource entries = counts;
        if (entries.Count > 0)
        {
            jfz writer = new jfz();
            writer.bvzw(counts);
            writer.Write(sink);
        }
    }

    /// <summary>
    /// Writes offset + 16, then the current sink position twice (as uint and as long), then
    /// StandardWidth truncated to ushort. A width of 8.43 is written as 8.
    /// </summary>
    private void WriteIndex(ByteSink2 sink, uint offset)
    {
        long position = sink.bucd();
        sink.bucc((long)(offset + 16u));
        sink.bucc((uint)position);
        sink.bucc(position);
        new za((ushort)sheet.aihl().StandardWidth).Write(sink);
    }

    private void WriteColumnRanges(ByteSink2 sink)
    {
        ColumnInfoCollection columns = sheet.aihl();
        foreach (ResultRecordBuilder item in columns.BuildColumnRanges())
        {
            ResultRecordBuilder range = item;
            range.Write(sink);
        }
    }

    /// <summary>
    /// When aifq() is negative, the gfp record is written with its default content.
    /// </summary>
    private void WriteSelection(ByteSink2 sink)
    {
        gfp selection = new gfp();
        if (sheet.aifq() >= 0)
        {
            selection.beme(sheet.aifs(), (ushort)sheet.aifq());
        }
        selection.Write(sink);
    }

    /// <summary>
    /// Writes the index header followed by one zero placeholder per row. The length 16 + 4 * count,
    /// for example 28 with 3 rows, matches the four zero values plus one four-byte slot per row.
    /// </summary>
    private void WriteIndexHeader(ByteSink2 sink, int count)
    {
        sink.bucc((short)523);
        sink.bucc((short)(16 + 4 * count));
        sink.bucc(0);
        sink.bucc(0);
        sink.bucc(0);
        sink.bucc(0);
        for (int i = 0; i < count; i++)
        {
            sink.bucc(0);
        }
    }

    /// <summary>
    /// Writes the row-block index from positions captured during WriteImage. Each row offset is
    /// made absolute by adding blockStart: a stored index of 40 with blockStart 1000 becomes 1040.
    /// The position reached before these writes is appended last.
    /// </summary>
    private void WriteRowBlockIndex(RowBlock block, ByteSink2 sink, long indexPosition, int blockStart)
    {
        int endPosition = (int)sink.bucd();
        sink.bucc((long)(blockStart - 14));
        sink.bucc(block.firstRow);
        sink.bucc(block.lastRow);
        sink.bucc((short)rowBlock.firstColumn);
        sink.bucc((short)rowBlock.maxColumn);
        // Offsets 8 and 20 past indexPosition refer to locations inside the index header written
        // by WriteIndexHeader.
        sink.bucc(indexPosition + 8);
        sink.bucc(block.firstRow);
        sink.bucc(block.lastRow);
        sink.bucc(indexPosition + 20);
        int rowCount = block.rowIndexes.bmrm();
        for (int i = 0; i < rowCount; i++)
        {
            sink.bucc(block.rowIndexes[i] + blockStart);
        }
        sink.bucc((long)endPosition);
    }

    /// <summary>
    /// One byte per column from aarf(), truncated to a byte, collected into a single record. The
    /// default-width record follows only when the width is marked custom.
    /// </summary>
    private void WriteColumnInfos(ByteSink2 sink)
    {
        lx widthRecord = new lx();
        ColumnInfoCollection columns = sheet.aihl();
        for (int i = 0; i < columns.Count; i++)
        {
            ColumnInfo2 info = columns.GetEntryAt(i);
            widthRecord.mst((byte)info.aarf());
        }
        widthRecord.Write(sink);
        if (sheet.aihl().IsWidthCustom)
        {
            new izq(sheet.aihl().GetDefaultWidth(), UnitConverter.lgi(sheetBook)).Write(sink);
        }
    }

    /// <summary>
    /// Lists of up to 1024 items go into a single record; longer ones are chunked. For 2500 items
    /// the ranges are 0–1024, 1024–2048 and 2048–2500. The loop ends once start reaches the count,
    /// because end is clamped to the count on the last step.
    /// </summary>
    private void WriteCellBlocks(ByteSink2 sink)
    {
        if (sheet.aiff.Count <= 0)
        {
            return;
        }
        if (sheet.aiff.Count <= 1024)
        {
            new xc(sheet.aiff).Write(sink);
            return;
        }
        int start = 0;
        int end = 1024;
        while (true)
        {
            if (start >= sheet.aiff.Count)
            {
                break;
            }
            new xc(sheet.aiff, start, end).Write(sink);
            start = end;
            end = ((end + 1024 >= sheet.aiff.Count) ? sheet.aiff.Count : (end + 1024));
        }
    }

    /// <summary>
    /// First it splits any group with more than 1026 spans. It then builds a per-group ordered list
    /// of FormulaCell3 entries and writes group records. Groups that were fully written in the
    /// second pass are dropped from the final pass, which writes each remaining cell with jjw.
    /// </summary>
    private void WriteProtectedRanges(ByteSink2 sink)
    {
        if (worksheet.protectedRanges == null || worksheet.protectedRanges.Count == 0)
        {
            return;
        }
        CellRowCollection ranges = worksheet.protectedRanges;
        // count is read before splitting, so both later loops visit only the first count groups,
        // including their trimmed originals.
        int count = ranges.Count;
        if (count < 1)
        {
            return;
        }
        CopyContext copyContext = new CopyContext(default(CopyScope), ranges.Owner, ranges.Owner, (CellRange4)null);
        int total = 0;
        int maxSpans = 1026;
        int i;
        for (i = 0; i < count; i++)
        {
            RangeGroup group = ranges[i];
            total += group.EntryCount();
            int spanCount = group.SpanCount();
            if (spanCount <= maxSpans)
            {
                continue;
            }
            int j;
            // For 2500 spans, the first part is trimmed with ajxl down to spans 1026–2051 and the
            // second to 2052–2499. The original group is then cut back to its first 1026 spans on
            // the line after the loop.
            for (j = maxSpans; j < spanCount; j += maxSpans)
            {
                int chunk = spanCount - j;
                if (chunk > maxSpans)
                {
                    chunk = maxSpans;
                }
                RangeGroup part = new RangeGroup(ranges);
                part.CopyFrom(group, copyContext);
                if (j + chunk < spanCount)
                {
                    part.spans.ajxl(j + chunk, spanCount - (j + chunk));
                }
                part.spans.ajxl(0, j);
                ranges.AddRow(part);
            }
            group.spans.ajxl(maxSpans, spanCount - maxSpans);
        }
        // Sized from the entry totals gathered above. total is reset and reused as the fill
        // position, then rolled back per group when that group needs no final-pass records.
        FormulaCell3[] cells = new FormulaCell3[total];
        total = 0;
        for (int k = 0; k < count; k++)
        {
            RangeGroup group = ranges[k];
            int formulaCount = 0;
            int groupStart = total;
            int entryCount = group.EntryCount();
            for (int l = 0; l < entryCount; l++)
            {
                // Each cell is given the number of formula cells (buqw true) seen so far in its
                // group.
                FormulaCell3 cell = new FormulaCell3(k, group[l], formulaCount);
                if (l == 0)
                {
                    cells[total++] = cell;
                }
                else
                {
                    int priority = cell.buqq.arqb;
                    FormulaCell3 previous = cells[groupStart + l - 1];
                    // Insertion step: a cell whose arqb is lower than its predecessor's moves
                    // ahead of every earlier cell with a higher arqb. Each displaced cell has buqr
                    // incremented. Equal arqb values keep their arrival order.
                    if (priority < previous.buqq.arqb)
                    {
                        previous.buqr++;
                        i = l - 2;
                        while (i > -1)
                        {
                            previous = cells[groupStart + i];
                            if (priority >= previous.buqq.arqb)
                            {
                                break;
                            }
                            previous.buqr++;
                            i--;
                        }
                        // At the front of the group the new cell's buqr is 0; otherwise it is one
                        // more than the buqr of the cell it now follows. For arqb values 5 then 3,
                        // the 3 moves first with buqr 0, and the 5 has its buqr raised by one.
                        if (i < 0)
                        {
                            i = 0;
                            cell.buqr = 0;
                        }
                        else
                        {
                            i++;
                            cell.buqr = previous.buqr + 1;
                        }
                        // Shifts the tail of this group's slice one slot right to open the
                        // insertion point.
                        Array.Copy(cells, groupStart + i, cells, groupStart + i + 1, total - (groupStart + i));
                        cells[groupStart + i] = cell;
                        total++;
                    }
                    else
                    {
                        cells[total++] = cell;
                    }
                }
                if (cell.buqw())
                {
                    formulaCount++;
                }
            }
            // A group with no formula cells is written here in full (a jwn header plus one formula
            // record per entry) unless its first entry has that specific kind and the CustomSet
            // palette. Its cells are then dropped from the final pass either way.
            if (formulaCount < 1)
            {
                if (group[0].arqz() != (CellKind7)131072 || group[0].arrc().wng() != ColorPalette2.CustomSet)
                {
                    jwn groupWriter = new jwn();
                    groupWriter.carq(group, group.EntryCount(), k);
                    groupWriter.Write(sink);
                    for (int m = 0; m < entryCount; m++)
                    {
                        FormulaRecordWriter formulaWriter = new FormulaRecordWriter();
                        formulaWriter.WriteFormulaRecord(cells[groupStart + m]);
                        formulaWriter.Write(sink);
                    }
                }
                total = groupStart;
                continue;
            }
            // A group with formula cells gets a TableWriter header carrying the formula count,
            // plus one TypeMapper record per formula cell.
            TableWriter tableWriter = new TableWriter();
            tableWriter.WriteHeader(group, formulaCount, k);
            tableWriter.Write(sink);
            bool allShared = true;
            for (int n = 0; n < entryCount; n++)
            {
                FormulaCell3 entry = cells[groupStart + n];
                if (entry.buqw())
                {
                    TypeMapper mapper = new TypeMapper();
                    mapper.kxp(entry);
                    mapper.Write(sink);
                    if (allShared && entry.buqx())
                    {
                        allShared = false;
                    }
                }
                else
                {
                    allShared = false;
                }
            }
            // The group's cells are dropped from the final pass only when every entry is a formula
            // cell and none reports buqx().
            if (allShared)
            {
                total = groupStart;
            }
        }
        for (i = 0; i < total; i++)
        {
            FormulaCell3 entry = cells[i];
            jjw entryWriter = new jjw();
            // Formula cells are written as a single jjw record. Other cells write jjw from buqu
            // followed by a formula record.
            if (entry.buqw())
            {
                entryWriter.bxfh(entry);
                entryWriter.Write(sink);
            }
            else
            {
                entryWriter.bxfh(entry.buqu);
                entryWriter.Write(sink);
                FormulaRecordWriter formulaWriter = new FormulaRecordWriter();
                formulaWriter.WriteFormulaRecord(entry);
                formulaWriter.Write(sink);
            }
        }
    }

    /// <summary>
    /// Returns early when worksheet.ranges is null or empty; the links themselves come from oqj().
    /// Links with an empty path produce nothing, and a note record follows only when the note is
    /// non-empty.
    /// </summary>
    private void WriteLinks(ByteSink2 sink)
    {
        if (worksheet.ranges == null || worksheet.ranges.Count == 0)
        {
            return;
        }
        cpw links = worksheet.oqj();
        for (int i = 0; i < links.Count; i++)
        {
            CellLink link = links[i];
            if (!string.IsNullOrEmpty(link.GetPath()))
            {
                new CertificateEncoder(link.GetAddress(), link.DisplayText, link.GetPath(), link).Write(sink);
                if (!string.IsNullOrEmpty(link.GetNote()))
                {
                    HeaderRecordWriter noteWriter = new HeaderRecordWriter();
                    noteWriter.WriteNamedRecord(link.GetAddress(), link.GetNote());
                    noteWriter.Write(sink);
                }
            }
        }
    }

    /// <summary>
    /// Does nothing unless oqp() is true. It writes an optional 155 value, the 157-coded value from
    /// bnkc(), one record per non-null row emitter, and then the range formats from bnjp().
    /// </summary>
    private void WriteSheetOptions(ByteSink2 sink)
    {
        if (!worksheet.oqp())
        {
            return;
        }
        if (worksheet.oqn().bnka())
        {
            sink.bucc(155);
        }
        sink.bucd(157u);
        sink.bucd(2u);
        sink.bucc((ushort)worksheet.oqn().bnkc());
        if (worksheet.oqn().bnjh != null && worksheet.oqn().bnjh.Count > 0)
        {
            // bnjx() runs before the rows are read whenever bnjg is set, so the row list seen
            // below is the one it leaves.
            if (worksheet.oqn().bnjg)
            {
                worksheet.oqn().bnjx();
            }
            RowSource rows = worksheet.oqn().bnjh;
            for (int i = 0; i < rows.Count; i++)
            {
                CodeEmitter2 emitter = rows.bkan(i);
                if (emitter != null)
                {
                    jts record = new jts();
                    record.cacb(emitter);
                    record.Write(sink);
                }
            }
        }
        WriteRangeFormats(worksheet.oqn().bnjp(), sink);
    }

    /// <summary>
    /// Skips null formatters or ones with no commands. It writes a header for the current range,
    /// then one record per command, each with a target range narrowed to that command's index.
    /// </summary>
    private void WriteRangeFormats(SheetRangeFormatter formatter, ByteSink2 sink)
    {
        if (formatter == null || formatter.Commands().Count <= 0)
        {
            return;
        }
        CellRange6 range = formatter.CurrentRange();
        HeaderWriter5 headerWriter = new HeaderWriter5();
        headerWriter.WriteHeader(formatter, range);
        headerWriter.Write(sink);
        foreach (CellFormat9 item in formatter.Commands())
        {
            CellFormat9 format = item;
            CellRecordEncoder encoder = new CellRecordEncoder();
            CellRange6 target = default(CellRange6);
            // For a vertical formatter, both bhlw and bhlx take the command's index while bhly and
            // bhlz are copied from the range; otherwise the roles swap. With range (2, 5, 0, 9),
            // vertical, and index 4, the target is (4, 4, 0, 9).
            if (formatter.IsVertical())
            {
                target.bhlw = format.GetThemeIndex();
                target.bhlx = format.GetThemeIndex();
                target.bhly = range.bhly;
                target.bhlz = range.bhlz;
            }
            else
            {
                target.bhlw = range.bhlw;
                target.bhlx = range.bhlx;
                target.bhly = format.GetThemeIndex();
                target.bhlz = format.GetThemeIndex();
            }
            encoder.WriteRecord(format, target);
            encoder.Write(sink);
        }
    }
}
