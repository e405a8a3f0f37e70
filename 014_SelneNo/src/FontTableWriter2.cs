/*
 * Serializes a font as a table directory followed by table data. LoadContent casts the image to
 * FontFile5 and gathers its tables through CollectTables into an ordinal-sorted dictionary.
 * WriteTables builds the header, one directory entry per table and then each table's bytes in
 * memory before copying them to the output. A four-byte field inside the FrameState-tagged table
 * is then overwritten with a value derived from a checksum of the whole buffer. AddPath and
 * RemovePath bracket the write to record how many bytes reached the stream.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal class FontTableWriter2 : ImageCodec, IPathSink
{
    private DocumentBase.SaveOptions saveOptions;
    private long startPosition;

    public override void LoadContent()
    {
       // Writes into the stream field inherited from the base codec.
       LoadContent(stream);
    }

    private void LoadContent(Stream output)
    {
        TableOffsetProvider offsetProvider = new TableOffsetProvider();
        offsetProvider.font = (FontFile5)image;
        // Records the stream position before writing so that RemovePath can store the written
        // size; the path argument is ignored.
        this.AddPath(null);
        SortedDictionary<string, TableEntry> directoryMap = this.CollectTables(offsetProvider.font, this.saveOptions);
        // The offset provider tells WriteTables where the patched field lies inside the FrameState
        // table.
        this.WriteTables(directoryMap, offsetProvider.GetTableOffset, 65536, output);
        this.RemovePath(null);
    }

    public void SetTableSource(DocumentBase.SaveOptions options)
    {
        saveOptions = options;
    }

    protected void WriteTables(SortedDictionary<string, TableEntry> tables, OffsetResolver resolveOffset, uint version, Stream output)
    {
        MemoryStream memoryStream = new MemoryStream();
        using (BinaryStreamWriter2 writer = new BinaryStreamWriter2(memoryStream, false))
        {
            // Table data starts after a 12-byte header and a 16-byte directory entry per table;
            // with 10 tables, the first table's data begins at byte 172.
            uint tableOffset = (uint)(16 * tables.Count + 12);
            RecordHeader4 header = FontMetricsHelper.CreateHeader(tables.Count, version);
            writer.WriteFixed32(header.GetSignature());
            writer.WriteUInt16((ushort)tables.Count);
            writer.WriteUInt16(header.GetMinor());
            writer.WriteUInt16(header.GetBuild());
            writer.WriteUInt16(header.GetRevision());
            // Keeps the keys in directory order so the data pass writes tables in the same order
            // their offsets were assigned.
            List<string> stringList = new List<string>(tables.Keys.Count);
            foreach (string key in tables.Keys)
            {
                TableEntry entry = tables[key];
                string s = this.PadTag(entry.Tag);
                writer.WriteAscii(s);
                writer.WriteFixed32(entry.Checksum);
                writer.WriteFixed32(tableOffset);
                writer.WriteFixed32(entry.Length);
                // Offsets advance by the actual data length with no padding, which matches the
                // data being written back to back in the next loop.
                tableOffset += (uint)entry.Data.Length;
                stringList.Add(key);
            }

            long offset = 0;
            foreach (string key in stringList)
            {
                TableEntry entry = tables[key];
                // Only the FrameState-tagged table sets offset, to the writer's position before
                // its data plus the provider's in-table offset. Without such a table, offset stays
                // 0 and no patch is made.
                if (entry.Tag == FrameState.GetLabel())
                    offset = writer.GetPosition() + resolveOffset(entry);
                writer.WriteBytes(entry.Data);
            }

            // MemoryStream.ToArray still returns the contents after Close.
            memoryStream.Close();
            byte[] buffer = memoryStream.ToArray();
            if (offset != 0L)
            {
                // The four target bytes are zeroed first so the old field value doesn't enter the
                // checksum.
                for (int index = 0; index < 4; ++index)
                    buffer[(int) (offset + (long) index)] = 0;
                uint checksum = 2981146554U - ResourceSerializer.ComputeChecksum(buffer);
                // A MemoryStream over the existing array writes straight into buffer, so the
                // patched value is part of what reaches the output.
                using (MemoryStream checksumStream = new MemoryStream(buffer))
                {
                    checksumStream.Position = offset;
                    using (BinaryStreamWriter2 checksumWriter = new BinaryStreamWriter2(checksumStream, false))
                    {
                        checksumWriter.WriteUInt32(checksum);
                    }
                    checksumStream.Close();
                }
            }

            output.Write(buffer, 0, buffer.Length);
        }
    }

    protected SortedDictionary<string, TableEntry> CollectTables(FontFile5 font, DocumentBase.SaveOptions options)
    {
        // Ordinal comparison sorts tags by character code, so uppercase tags come before lowercase
        // ones; the directory and the data follow this order.
        var dictionary = new SortedDictionary<string, TableEntry>(new OrdinalNameComparer());
        if (font.GetTables().GetControlValueTable() != null)
        {
            // Optional tables are loaded only when they report a nonzero byte count. They are
            // added only when loading left non-empty data; otherwise they are left out of the
            // directory.
            if (font.GetTables().GetControlValueTable().GetByteCount() != 0U)
                font.GetTables().GetControlValueTable().Load();
            if (font.GetTables().GetControlValueTable().Data != null &&
                font.GetTables().GetControlValueTable().Data.Length != 0)
                AddTable(dictionary, ControlValueTable.GetTableTag(), font.GetTables().GetControlValueTable());
        }

        if (font.GetTables().GetLazyDataBlock() != null)
        {
            if (font.GetTables().GetLazyDataBlock().GetByteCount() != 0U)
                font.GetTables().GetLazyDataBlock().Load();
            if (font.GetTables().GetLazyDataBlock().Data != null &&
                font.GetTables().GetLazyDataBlock().Data.Length != 0)
                AddTable(dictionary, LazyDataBlock.GetFormatName(), font.GetTables().GetLazyDataBlock());
        }

        // AddTable skips tables that come back null, so these unconditional calls still leave out
        // absent tables.
        AddTable(dictionary, FontFile2.GetTableTag(), font.GetTables().GetFontFile2Table());
        AddTable(dictionary, FrameState.GetLabel(), font.GetTables().GetFrameStateTable());
        AddTable(dictionary, GlyphMetrics.GetTagName(), font.GetTables().GetGlyphMetricsTable());
        AddTable(dictionary, IndexTable.GetDisplayName(), font.GetTables().GetIndexTable());
        AddTable(dictionary, GlyphLocationTable.GetTableTag(), font.GetTables().GetGlyphLocationTable());
        AddTable(dictionary, PenRecord.GetRecordName(), font.GetTables().GetPenRecordTable());
        if (font.GetTables().GetExtraTable() != null)
        {
            if (font.GetTables().GetExtraTable().GetByteCount() != 0U)
                font.GetTables().GetExtraTable().Load();
            if (font.GetTables().GetExtraTable().Data != null &&
                font.GetTables().GetExtraTable().Data.Length != 0)
                AddTable(dictionary, ExtraTable.GetTableTag(), font.GetTables().GetExtraTable());
        }

        AddTable(dictionary, NameTableTag.GetTag(), font.GetTables().GetNameTable());
        AddTable(dictionary, RecordTable.GetDefaultKey(), font.GetTables().GetRecordTable());
        AddTable(dictionary, AuxiliaryTable.GetTableTag(), font.GetTables().GetAuxiliaryTable());
        AddTable(dictionary, CodecState3.GetName(), font.GetTables().GetCodecStateTable());
        // The Type3Font option adds three more tables and, further down, every named descriptor
        // under its source name.
        if (options == DocumentBase.SaveOptions.Type3Font)
        {
            AddTable(dictionary, ImageLayer.GetDisplayName(), font.GetTables().GetImageLayerTable());
            AddTable(dictionary, ItemSource2.GetDisplayName(), font.GetTables().GetItemSourceTable());
            AddTable(dictionary, ItemSet.GetTypeName(), font.GetTables().GetItemSetTable());
        }
        AddTable(dictionary, ChildLayerNode.GetDisplayName(), font.GetTables().GetChildLayerTable());
        AddTable(dictionary, CmxColorTable.GetName(), font.GetTables().GetColorTable());
        AddTable(dictionary, ExtendedHeader.GetSignature(), font.GetTables().GetExtendedHeaderTable());
        AddTable(dictionary, SupplementalTable.GetTableTag(), font.GetTables().GetSupplementalTable());
        AddTable(dictionary, ByteArrayRecord.GetTypeName(), font.GetTables().GetByteArrayTable());
        AddTable(dictionary, GaspTable.GetTableName(), font.GetTables().GetGaspTable());
        if (options == DocumentBase.SaveOptions.Type3Font)
        {
            foreach (NamedDescriptor descriptor in font.GetTables().GetNamedDescriptors())
            {
                TableEntry entry = new TableEntry();
                entry.Tag = descriptor.GetSourceName();
                descriptor.SerializeAndChecksum(out entry.Data, out entry.Length, out entry.Checksum);
                // Dictionary.Add throws ArgumentException if a descriptor's name matches a tag
                // already added.
                dictionary.Add(entry.Tag, entry);
            }
        }

        return dictionary;
    }

    /// <summary>
    /// Hands the font, stream, options and this writer to FontMetricsHelper.Export as a path
    /// separate from LoadContent.
    /// </summary>
    internal void ExportTables()
    {
        FontMetricsHelper.Export(image as FontFile5, stream, saveOptions, this);
    }

    internal void SaveWithWriter()
    {
        FontFileWriter fontWriter = new FontFileWriter(image as FontFile5, stream, saveOptions, this);
        fontWriter.SaveContent();
    }

    private void AddTable(SortedDictionary<string, TableEntry> tables, string tag, ResourceSerializer table)
    {
        if (table == null)
            return;
        TableEntry entry = new TableEntry();
        entry.Tag = tag;
        table.SerializeAndChecksum(out entry.Data, out entry.Length, out entry.Checksum);
        tables.Add(tag, entry);
    }

    /// <summary>
    /// Shorter tags are right-padded with spaces to four characters, so "ab" becomes "ab  ". A tag
    /// longer than four makes the space count negative, and the string constructor throws.
    /// </summary>
    private string PadTag(string tag)
    {
        string input = tag;
        if (input.Length == 4)
            return input;
        string empty = new string(' ', 4 - input.Length);
        return input + empty;
    }

    public void AddPath(PathSegment path)
    {
        startPosition = stream.Position;
    }

    public void RemovePath(PathSegment path)
    {
        // dataSize becomes the number of bytes written to the stream since AddPath.
        dataSize = stream.Position - startPosition;
    }

    /// <summary>
    /// Holds one table ready to write. Length and Checksum go into the directory entry, while Data
    /// is the bytes written and its length drives the next offset.
    /// </summary>
    internal sealed class TableEntry
    {
        public string Tag;
        public byte[] Data;
        public uint Checksum;
        public uint Length;

        public TableEntry()
        {
            Checksum = 0U;
            Length = 0U;
            Data = null;
            Tag = null;
        }
    }

    /// <summary>
    /// Returns a position relative to the start of the entry's table data; WriteTables adds it to
    /// the writer position where that data begins.
    /// </summary>
    internal delegate long OffsetResolver(TableEntry entry);

    private sealed class OrdinalNameComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            return string.CompareOrdinal(x, y);
        }
    }

    /// <summary>
    /// Ignores the entry passed in and returns the Offset of the font's FrameState table.
    /// </summary>
    private sealed class TableOffsetProvider
    {
        public FontFile5 font;

        internal long GetTableOffset(TableEntry entry)
        {
            return font.GetTables().GetFrameStateTable().Offset;
        }
    }
}
