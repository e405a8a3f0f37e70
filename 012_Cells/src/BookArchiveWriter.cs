/*
 * Turns the export context's sheets into one record-based database and writes it to the output
 * stream. The constructor prepares and checks the source options and makes sure the save settings
 * are a concrete SaveSettings. WriteBook has each sheet exporter send its sections to a collector,
 * which splits them into resources and at most one text item per sheet. The text is cut into
 * size-limited records. The style stream, index and sheet tables, resources, chunk index and
 * manifest follow, all kept as one ordered list of streams. A header record reserved at slot 0 is
 * built last, once every stream position is known, and then every record is written with its info
 * entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class BookArchiveWriter : IStreamTarget, IDisposable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private HeaderOptions options;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SaveSettings settings;

    /// <summary>
    /// The source is prepared for export and checked against a limit of 32768 before it is stored.
    /// Any ISaveSettings that is not already a SaveSettings is wrapped in a new one, so later code
    /// can rely on the concrete type.
    /// </summary>
    public BookArchiveWriter(HeaderOptions source, ISaveSettings saveSettings)
    {
        source.PrepareForExport(true);
        ExportLimits.Check(source, 32768);
        options = source;
        if (!(saveSettings is SaveSettings))
        {
            settings = new SaveSettings(saveSettings);
            return;
        }
        settings = (SaveSettings)saveSettings;
    }

    public void WriteFromStream(Stream output)
    {
        WriteBook(output);
    }

    internal void WriteBook(Stream output)
    {
        // This encoding, with UTF-8 as the fallback, is used only for the style stream; sheet text
        // is written as UTF-8 whatever the settings say.
        Encoding encoding = settings.GetEncoding();
        if (encoding == null)
        {
            encoding = Encoding.UTF8;
        }

        // Sheet exporters get this copy, whose sink is the collector, so the sections they produce
        // are gathered here for sorting.
        SaveSettings exportSettings = new SaveSettings(settings);
        SectionCollector collector = new SectionCollector();
        exportSettings.SetSink(collector);
        ExportContext context = new ExportContext(options, null, exportSettings);
        List<DecodedSection> resources = new List<DecodedSection>();
        MemoryStream styleStream = new MemoryStream();
        EncodedWriter styleWriter = new EncodedWriter(styleStream, encoding, settings.GetWriterOptions());
        BookStyleWriter bookStyleWriter = new BookStyleWriter(context);
        bookStyleWriter.Write(styleWriter);

        List<Stream> streams = new List<Stream>();
        ArchiveWriter archive = new ArchiveWriter();
        // Slot 0 is reserved with an empty placeholder so that the header becomes the first
        // record. It is replaced by archive.BuildPayload() near the end, once all counts and
        // offsets are known.
        uint headerIndex = (uint)streams.Count;
        streams.Add(new MemoryStream());

        uint textLength = 0u;
        ushort recordCount = 0;
        byte[] textBuffer = null;
        List<Chunk> chunks = new List<Chunk>();
        List<TableInfo> tables = new List<TableInfo>();
        // This is the upper bound on each text record's body. It starts at 4096 and is raised
        // below to the byte length of any single sheet text longer than that.
        ushort maxRecordSize = 4096;
        MemoryStream textStream = new MemoryStream();
        try
        {
            StreamWriter textWriter = new StreamWriter(textStream, Encoding.UTF8, 4096);
            try
            {
                int textStart = (int)textStream.Position;
                for (int sheet = 0; sheet < context.Sheets.Length; sheet++)
                {
                    // sheetKey is the sheet index times 1000000; for example, sheet 2 gives
                    // 2000000. It goes into the entry name.
                    uint sheetKey = (uint)(sheet * 1000000);
                    SheetExporter exporter = new SheetExporter(context, sheet, exportSettings);
                    exporter.Export(exportSettings);

                    int textItem = -1;
                    // First pass: every resource item of this sheet is wrapped and kept. Resource
                    // records are added after the tables.
                    for (int i = 0; i < collector.Items.Count; i++)
                    {
                        if (collector.Infos[i].IsResource)
                        {
                            DecodedSection resource = new DecodedSection(new Section(collector.Items[i]), null);
                            resources.Add(resource);
                        }
                    }

                    // Second pass: only the first non-resource item becomes the sheet's text.
                    // Later non-resource items of the same sheet are skipped because textItem is
                    // no longer -1.
                    for (int i = 0; i < collector.Items.Count; i++)
                    {
                        if (!collector.Infos[i].IsResource && textItem == -1)
                        {
                            textItem = i;
                            byte[] itemBytes = collector.Items[textItem];
                            // Item bytes are always read as UTF-8, then written by textWriter
                            // as UTF-8.
                            string text = Encoding.UTF8.GetString(itemBytes, 0, itemBytes.Length);
                            int rowStart = (int)textStream.Position;
                            int tagPosition = (int)textStream.Position;
                            textWriter.Write(text);
                            textWriter.Flush();
                            int afterText = (int)textStream.Position;
                            // textSize is the UTF-8 byte count, which matches the bytes written.
                            byte[] textBytes = Encoding.UTF8.GetBytes(text);
                            int textSize = textBytes.Length;
                            int entryOffset = (int)textStream.Position - afterText;
                            List<FontTableEntry> entries = new List<FontTableEntry>();
                            int entryLength = (int)textStream.Position - afterText - entryOffset;

                            FontTableEntry entry = new FontTableEntry();
                            // The tag is the text's start offset in the combined text stream. Its
                            // decimal text later becomes this entry's row key in the index table.
                            entry.tag = (uint)tagPosition;
                            entry.name = StringTable.Get(-1669457999) + ByteArrays.ToText(sheetKey) + StringTable.Get(-1669526754);
                            entry.offset = (uint)entryOffset;
                            entry.length = (uint)entryLength;
                            entries.Add(entry);

                            TableInfo table = new TableInfo();
                            table.cells = entries;
                            // rowCount and colCount hold the text's start offset and its UTF-8
                            // byte length. For example, a first sheet with 300 bytes of text gives
                            // 0 and 300.
                            table.rowCount = (uint)rowStart;
                            table.colCount = (uint)textSize;
                            tables.Add(table);

                            if (textBytes.Length > maxRecordSize)
                            {
                                maxRecordSize = (ushort)textBytes.Length;
                            }
                        }
                    }

                    // Clearing the collector after each sheet stops this sheet's items from being
                    // scanned again with the next sheet's.
                    collector.Clear();
                }

                // The single text chunk spans from the position before the first sheet's text to
                // the end of the last sheet's text.
                int textEnd = (int)textStream.Position;
                Chunk textChunk = new Chunk();
                textChunk.Start = (uint)textStart;
                textChunk.End = (uint)textEnd;
                chunks.Add(textChunk);

                // Length and the buffer are read here, before the finally block disposes
                // textWriter, because disposing a StreamWriter created this way also closes
                // textStream. GetBuffer can return an array longer than the data, so textLength,
                // not the array length, bounds the record loop.
                textLength = (uint)textStream.Length;
                textBuffer = textStream.GetBuffer();
            }
            finally
            {
                textWriter.Dispose();
            }

            uint recordsSize = 0u;
            uint position = 0u;
            // Worked example: with maxRecordSize 4096 and two sheets of 3000 bytes each
            // (textLength 6000), the first record takes bytes 0 to 4095 and the second takes bytes
            // 4096 to 5999.
            while (position < textLength)
            {
                ushort size = (ushort)Math.Min(textLength - position, (uint)maxRecordSize);
                MemoryStream record = new MemoryStream();
                streams.Add(record);
                record.Write(textBuffer, (int)position, size);

                // If a slice ends inside a multi-byte UTF-8 character, up to 15 following
                // continuation bytes (of the form 10xxxxxx) are also copied into this record.
                // Position still advances only by size, so those bytes also start the next record.
                // The last byte written is the count of these extra bytes, which is 0 when the
                // slice ends on a character boundary.
                byte trailing = 0;
                for (; trailing < 15; trailing++)
                {
                    long index = position + size + trailing;
                    if (index >= textBuffer.Length)
                    {
                        break;
                    }

                    byte value = textBuffer[(int)index];
                    if ((value & 0xC0) != 0x80)
                    {
                        break;
                    }

                    record.WriteByte(value);
                }

                record.WriteByte(trailing);
                position += size;
                // recordsSize counts every record byte, including the extra continuation bytes and
                // the count byte. In the example above, the two records total 4097 + 1905 = 6002
                // bytes.
                recordsSize += (uint)record.Length;
                recordCount++;
            }

            Chunk styleChunk = new Chunk();
            chunks.Add(styleChunk);
            styleChunk.Data = styleStream.GetBuffer();
            // The style chunk sits right after the text records. For example, recordsSize 6002 and
            // 500 style bytes give Start 6002 and End 6502.
            styleChunk.Start = recordsSize;
            styleChunk.End = (uint)(recordsSize + styleStream.Length);
            streams.Add(styleStream);

            // (~recordsSize + 1) & 3 equals -recordsSize mod 4, the number of bytes needed to
            // bring recordsSize up to a multiple of 4. 6002 gives 2, and 6004 gives 0, in which
            // case no padding stream is added.
            uint padding = (~recordsSize + 1u) & 3u;
            if (padding != 0u)
            {
                MemoryStream paddingStream = new MemoryStream(new byte[(int)padding]);
                streams.Add(paddingStream);
            }
        }
        finally
        {
            textStream.Dispose();
        }

        // Several setters below receive streams.Count at the moment of the call, which is the
        // index the next added stream will take. Their calls must therefore stay between the
        // stream groups they mark.
        archive.SetLayoutOffset(textLength);
        archive.SetMajorVersion(recordCount);
        archive.SetMinorVersion(4096);
        archive.SetLayoutVersion(1);
        archive.SetRecordCount((uint)streams.Count);
        archive.SetChecksum((uint)streams.Count);

        RecordTable indexTable = new RecordTable(new ColumnSpec[]
        {
            new ColumnSpec(2, 1, 1, 0),
            new ColumnSpec(3, 1, 2, 0),
            new ColumnSpec(4, 1, 4, 0),
            new ColumnSpec(6, 2, 8, 0),
            new ColumnSpec(0, 0, 0, 1)
        });
        // There is one index row per font table entry, keyed by the decimal text of its tag.
        // entryIndex counts across all tables rather than restarting for each table.
        int entryIndex = 0;
        for (int tableIndex = 0; tableIndex < tables.Count; tableIndex++)
        {
            foreach (FontTableEntry row in tables[tableIndex].cells)
            {
                indexTable.AddRow(ByteArrays.ToText((int)row.tag, 10), new CellValue[]
                {
                    new CellValue(2, new uint[] { indexTable.AddString(row.name) }),
                    new CellValue(3, new uint[] { (uint)tableIndex }),
                    new CellValue(4, new uint[] { (uint)entryIndex }),
                    new CellValue(6, new uint[] { row.offset, row.length })
                });
                entryIndex++;
            }
        }

        // streams.Count here is the index where the index table's header stream will land, because
        // AddTableStreams appends the header first, then the pages, then the blocks.
        archive.SetTableCount((uint)streams.Count);
        AddTableStreams(streams, indexTable);

        RecordTable sheetTable = new RecordTable(new ColumnSpec[]
        {
            new ColumnSpec(1, 1, 3, 0),
            new ColumnSpec(6, 2, 12, 0),
            new ColumnSpec(0, 0, 0, 1)
        });
        // There is one sheet-table row per collected text, keyed by a fixed prefix plus the table
        // index. Its cell count and its start/length pair are each written twice.
        for (int i = 0; i < tables.Count; i++)
        {
            TableInfo table = tables[i];
            sheetTable.AddRow(StringTable.Get(-1669457982) + ByteArrays.ToText(i, 10), new CellValue[]
            {
                new CellValue(1, new uint[] { (uint)table.cells.Count, (uint)table.cells.Count }),
                new CellValue(6, new uint[] { table.rowCount, table.colCount, table.rowCount, table.colCount })
            });
        }

        archive.SetTableSize((uint)streams.Count);
        AddTableStreams(streams, sheetTable);
        archive.SetHeaderSize((uint)streams.Count);

        for (int i = 0; i < resources.Count; i++)
        {
            streams.Add(new MemoryStream(resources[i].Bytes));
        }

        // The manifest text begins with a newly generated Guid, so it differs between calls. It
        // then gets one pair of entries per sheet, numbered from 0.
        StringBuilder manifestText = new StringBuilder();
        manifestText.Append(StringTable.Get(-1669457969) + Guid.NewGuid().ToString(StringTable.Get(-1669343585)) + StringTable.Get(-1669474623));
        manifestText.Append(StringTable.Get(-1669458142));
        manifestText.Append(StringTable.Get(-1669458123));
        manifestText.Append(StringTable.Get(-1669458793));
        manifestText.Append(StringTable.Get(-1669458775));
        for (int i = 0; i < context.Sheets.Length; i++)
        {
            manifestText.Append(StringTable.Get(-1669458726));
            manifestText.Append(StringTable.Get(-1669458707)).Append(i).Append(StringTable.Get(-1669341858));
        }
        manifestText.Append(StringTable.Get(-1669458691));

        archive.SetPrimaryOffset((uint)streams.Count);
        // By this point chunks holds only two chunks, the text chunk and the style chunk.
        archive.SetSecondaryOffset((uint)chunks.Count);

        ChunkIndex chunkIndex = new ChunkIndex(4096u);
        foreach (Chunk chunk in chunks)
        {
            chunkIndex.Add(chunk);
        }
        AddChunkStreams(streams, chunkIndex);

        // This is computed before the manifest stream is added. It equals the number of streams
        // appended since SetHeaderSize, that is, the resources plus the chunk index streams; for
        // example, 3 resources and 2 chunk streams give 5.
        string resourceOffsetText = ByteArrays.ToText((ushort)(streams.Count - (int)archive.GetHeaderSize()));
        ManifestBuilder manifest = new ManifestBuilder();
        manifest.SetText(manifestText.ToString());
        streams.Add(manifest.ToStream());

        uint resourceCount = (uint)resources.Count;
        // A fixed four-byte record follows the manifest.
        streams.Add(new MemoryStream(new byte[] { 233, 142, 13, 10 }));
        archive.AddNamedRecord(RecordTarget.Generator, ProductInfo.GetVersion());
        archive.AddNamedRecord(RecordTarget.Creator, StringTable.Get(-1669470555));
        archive.AddNamedRecord(RecordTarget.Publisher, StringTable.Get(-1669458934));
        archive.AddNamedRecord(RecordTarget.Source, StringTable.Get(-1669592966));
        archive.AddIndexedRecord(RecordTarget.ResourceCount, resourceCount);
        archive.AddNamedRecord(RecordTarget.ResourceOffset, resourceOffsetText);
        // The header is built only now, after every setter and record above has been applied, and
        // it fills the slot reserved at index 0.
        streams[(int)headerIndex] = archive.BuildPayload();

        DatabaseWriter database = new DatabaseWriter(output);
        try
        {
            uint[] recordOffsets = new uint[streams.Count];
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // The creation time is whole seconds since the Unix epoch in UTC, truncated to a uint.
            // The same value fills both time fields.
            uint created = (uint)((DateTime.UtcNow - epoch).Ticks / 10000000L);
            database.WriteHeader(new byte[32], created, created, 0u, -1, -1, 1112493899u, 1297039945u, (uint)(streams.Count * 2 + 1), (ushort)streams.Count);

            for (int i = 0; i < streams.Count; i++)
            {
                // Only MemoryStream entries are written as records, each rewound to position 0 so
                // that its whole content is copied. Any other stream is skipped, and its
                // recordOffsets value stays 0.
                MemoryStream memory = streams[i] as MemoryStream;
                if (memory != null)
                {
                    memory.Position = 0L;
                    recordOffsets[i] = database.AddRecord(memory);
                }
            }

            // A second pass writes one info entry per stream, with ids 0, 2, 4 and so on, after
            // all record data has been added. Each stream is disposed once its entry is written.
            for (int i = 0; i < streams.Count; i++)
            {
                database.WriteRecordInfo(recordOffsets[i], 0u, 0, (uint)(i * 2));
                streams[i].Dispose();
            }
        }
        finally
        {
            database.Dispose();
        }

        manifest.Dispose();
        indexTable.Dispose();
        sheetTable.Dispose();
        chunkIndex.Dispose();
        archive.Dispose();
    }

    /// <summary>
    /// Appending the header, then the pages, then the blocks fixes their record order; the
    /// streams.Count value the caller saved just before this call points at the header.
    /// </summary>
    private void AddTableStreams(List<Stream> streams, RecordTable table)
    {
        MemoryStream header = table.Build();
        streams.Add(header);
        for (int i = 0; i < table.Pages.Count; i++)
        {
            streams.Add(table.Pages[i]);
        }
        for (int i = 0; i < table.Blocks.Count; i++)
        {
            streams.Add(table.Blocks[i]);
        }
    }

    private void AddChunkStreams(List<Stream> streams, ChunkIndex index)
    {
        foreach (MemoryStream stream in index.GetStreams())
        {
            streams.Add(stream);
        }
    }

    public void Close()
    {
        Dispose();
    }

    /// <summary>
    /// Dispose only drops the references to options and settings. A later WriteBook call therefore
    /// fails at settings.GetEncoding().
    /// </summary>
    public void Dispose()
    {
        options = null;
        settings = null;
    }
}
