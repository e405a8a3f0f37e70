/*
 * Builds a container from the entries and named blocks held by the shared ExportContext2 instance.
 * WriteContainer sends every entry through WriteEntry, which appends its bytes to an in-memory
 * data stream and returns a record that WriteRecord stores in an in-memory table stream. The two
 * metadata keys are held back and written last by WriteMetadataEntries. Once every size is known,
 * the header gets its counts, sizes and a 4-byte-aligned data offset, and then the header, table,
 * data and zero padding go to OutputStream.
 */
using System.IO;

/// <summary>
/// Writes a container of named entries with a header, an entry table and the entry data.
/// </summary>
internal class ContainerWriter : ResourceBuilder
{
    public ContainerWriter(FontFile font, Stream stream, LayerBase.ColorModeKind options)
        : base(font, stream, options)
    {
    }

    /// <summary>
    /// Writes the container to the output stream.
    /// </summary>
    public virtual void WriteContainer()
    {
        var header = new SizedBlockInfo();
        header.SetSignature(2001684018u);

        byte[] entryData;
        // This count includes both metadata keys. Named blocks are added to it below, and a lone
        // metadata key is taken back out.
        int entryCount = ExportContext2.GetInstance().Entries.Keys.Count;
        ColumnSet columns = ExportContext2.GetInstance().GetColumns();
        // With no column set in the context, one is built from the entry count, so an empty entry
        // set cannot go on and throws.
        if (columns == null)
        {
            if (entryCount == 0)
            {
                throw new ImageFormatException3(StringTable.DecodeString(2109586352));
            }

            columns = FontUtilities.CreateTableEntry(entryCount, 65536u);
        }

        header.SetLayout(columns.GetLayout());
        // WriteHeader runs once here after the layout is set, and again at the end with a writer
        // once all sizes are filled in.
        WriteHeader(header);

        byte[] tableData;
        bool hasFirstMetadata = false;
        bool hasSecondMetadata = false;
        uint entriesSize = 0u;

        using (var tableStream = new MemoryStream())
        using (var tableWriter = new BigEndianWriter(tableStream, false))
        using (var dataStream = new MemoryStream())
        {
            foreach (string key in ExportContext2.GetInstance().Entries.Keys)
            {
                // Metadata keys are only flagged here, so that their records come after all other
                // entries and blocks.
                if (key == StringTable.DecodeString(2109475307))
                {
                    hasFirstMetadata = true;
                }
                else if (key == StringTable.DecodeString(2109475094))
                {
                    hasSecondMetadata = true;
                }
                else
                {
                    ResourceBuilder.ResourceRecord record = WriteEntry(dataStream, ExportContext2.GetInstance().Entries[key], key);
                    WriteRecord(record, tableWriter);
                    entriesSize += record.GetSize();
                }
            }

            // Named blocks are added only when the low byte of Mode is 0, and only then does their
            // count join entryCount.
            if ((byte)Mode == 0)
            {
                foreach (NamedBlock block in ExportContext2.GetInstance().GetBlocks())
                {
                    ResourceBuilder.ResourceRecord record = WriteEntry(dataStream, block, block.GetName());
                    WriteRecord(record, tableWriter);
                    entriesSize += record.GetSize();
                }

                entryCount += ExportContext2.GetInstance().GetBlocks().Length;
            }

            // The metadata entries are written only when both keys are present; a single one is
            // skipped, writes no table record and is taken out of the entry count.
            if (hasFirstMetadata & hasSecondMetadata)
            {
                WriteMetadataEntries(dataStream, tableWriter, ref entriesSize);
            }
            else if (hasFirstMetadata | hasSecondMetadata)
            {
                entryCount--;
            }

            // MemoryStream.ToArray still works after Close, so the buffers are taken after both
            // streams are closed.
            dataStream.Close();
            tableStream.Close();
            entryData = dataStream.ToArray();
            tableData = tableStream.ToArray();
        }

        header.SetEntryCount((uint)entryCount);
        // The block size is the length that ZlibCodec.DecompressWithLength returns, not the length
        // written to the data stream.
        entryData = ZlibCodec.DecompressWithLength(entryData, entryData.Length);
        header.SetBlockSize((uint)entryData.Length);
        // Each entry counts 16 bytes plus 12 fixed bytes, plus the summed record sizes. For
        // example, 3 entries holding 100 bytes in all give 12 + 48 + 100 = 160.
        header.SetEntriesSize((uint)(12 + 16 * entryCount + (long)entriesSize));

        // With 48 fixed bytes, a 32-byte table and 101 data bytes, the total is 181. The remainder
        // is 1, so 3 padding bytes follow and the data offset is 184.
        int totalLength = 48 + tableData.Length + entryData.Length;
        int remainder = totalLength % 4;
        int paddingBytes = remainder == 0 ? 0 : 4 - remainder;
        header.SetDataOffset((uint)(totalLength + paddingBytes));

        using (var writer = new BigEndianWriter(OutputStream, false))
        {
            WriteHeader(header, writer);
            OutputStream.Write(tableData, 0, tableData.Length);
            OutputStream.Write(entryData, 0, entryData.Length);

            if (paddingBytes != 0)
            {
                byte[] padding = new byte[paddingBytes];
                OutputStream.Write(padding, 0, paddingBytes);
            }
        }
    }

    /// <summary>
    /// Writes the two metadata entries.
    /// </summary>
    /// <param name="dataStream">The entry data stream.</param>
    /// <param name="tableWriter">The entry table writer.</param>
    /// <param name="entriesSize">The accumulated size of the entries.</param>
    protected virtual void WriteMetadataEntries(MemoryStream dataStream, BigEndianWriter tableWriter, ref uint entriesSize)
    {
        // This is called only when both keys are present, so both dictionary lookups find their
        // entries. The first key is always written before the second.
        ResourceBuilder.ResourceRecord record = WriteEntry(dataStream, ExportContext2.GetInstance().Entries[StringTable.DecodeString(2109475307)], StringTable.DecodeString(2109475307));
        WriteRecord(record, tableWriter);
        entriesSize = entriesSize + record.GetSize();

        record = WriteEntry(dataStream, ExportContext2.GetInstance().Entries[StringTable.DecodeString(2109475094)], StringTable.DecodeString(2109475094));
        WriteRecord(record, tableWriter);
        entriesSize = entriesSize + record.GetSize();
    }

    /// <summary>
    /// Writes the data of the specified block and creates its table record.
    /// </summary>
    /// <param name="dataStream">The entry data stream.</param>
    /// <param name="block">The block.</param>
    /// <param name="key">The entry key.</param>
    /// <returns>The table record.</returns>
    protected override ResourceBuilder.ResourceRecord WriteEntry(MemoryStream dataStream, LazyBlock block, string key)
    {
        var record = new ResourceBuilder.ResourceRecord();
        byte entryType;
        byte[] data;
        uint length;
        uint reserved;

        block.ReadData(out data, out length, out reserved);
        // The actual array length wins over the length that ReadData reports, so the record size
        // matches the bytes written.
        if (length != data.Length)
        {
            length = (uint)data.Length;
        }

        entryType = GetEntryType(key);
        // Only entries of type 63 get a tag, which is derived from the key.
        if (entryType == 63)
        {
            record.SetTag((uint)FontUtilities.ToTag(key));
        }

        if (key == StringTable.DecodeString(2109475307) || key == StringTable.DecodeString(2109475094))
        {
            // The metadata keys get the top two bits set, so type 63 becomes 255, for example.
            entryType |= 192;
        }

        record.SetType(entryType);
        record.SetSize(length);
        dataStream.Write(data, 0, data.Length);

        return record;
    }
}
