/*
 * Serializes a font's tables into one byte buffer laid out as a 44-byte header, a directory of
 * 20-byte entries and the table data aligned to 4 bytes. BuildTable first turns each table into a
 * TableEntry holding tag, declared length, checksum and stored bytes. It then sums the three
 * region sizes to allocate the writer once and writes the regions in order, each write returning
 * how many bytes it used. WriteDirectory and WriteTableData must walk the same entry list with the
 * same alignment, or the offsets recorded in the directory will not match where the data lands.
 */
using System;
using System.Collections.Generic;

internal sealed class FontTableWriter
{
    /// <summary>
    /// When true, entries under 100 bytes and the table with the specially named tag are stored
    /// uncompressed. When false, every entry is offered to the compressor.
    /// </summary>
    protected bool compressImages;
    private DocumentBase.SaveOptions options;

    public FontTableWriter(DocumentBase.SaveOptions options)
    {
        this.options = options;
    }

    public BinaryByteWriter BuildTable(FontFile5 font)
    {
        // Entries are built before the head and offset tables are checked, so every table is
        // serialized even when BuildTable then throws.
        List<TableEntry> entries = CreateEntries(font);
        // Example: 3 entries with stored lengths 10, 20 and 7 give 44 + 60 + (12 + 20 + 8) = 144
        // bytes.
        int totalSize = 44 + GetDirectorySize(entries) + GetDataSize(entries);

        FrameState head = font.GetTables().GetHeadTable();
        if (head == null)
        {
            throw new FontNotSupportedException(StringDecoder.DecodeString(312485052));
        }

        RecordHeader4 offsetTable = font.GetTables().GetOffsetTable();
        if (offsetTable == null)
        {
            // Only the keyed tables are counted here, not the named tables that CreateEntries may
            // add.
            int tableCount = font.GetTables().Tables.Keys.Count;
            if (tableCount == 0)
            {
                throw new FontNotSupportedException(StringDecoder.DecodeString(312484726));
            }

            // A missing offset table is built from the table count, so its signature can still
            // supply the header's flavor field.
            offsetTable = FontMetricsHelper.CreateOffsetTable(tableCount, 65536u);
        }

        BinaryByteWriter writer = BinaryByteWriter.CreateWithCapacity(totalSize);
        int offset = 0;
        offset += WriteHeader(writer, offset, entries, (int)offsetTable.GetSignature(), totalSize, GetMajorVersion(head), GetMinorVersion(head));
        offset += WriteDirectory(writer, offset, entries);
        offset += WriteTableData(writer, offset, entries);
        return writer;
    }

    private static int GetMajorVersion(FrameState head)
    {
        // Splits the 32-bit value into halves: 0x00020005 gives 2 here and 5 in GetMinorVersion.
        return (int)head.GetOpacity() >> 16 & 65535;
    }

    private static int GetMinorVersion(FrameState head)
    {
        return (int)head.GetOpacity() & 65535;
    }

    private static int Align4(int value)
    {
        // Rounds up to a multiple of 4 by adding 3 and clearing the two low bits: 5 becomes 8, and
        // 8 stays 8.
        return value + 3 & -4;
    }

    private static int GetDirectorySize(List<TableEntry> entries)
    {
        // Each directory entry is five 32-bit fields, matching TableEntry.WriteHeader.
        return 20 * entries.Count;
    }

    private static int GetDataSize(List<TableEntry> entries)
    {
        // Sums the stored, possibly compressed, lengths and pads after each one so every table
        // starts on a 4-byte boundary. This must equal how far WriteTableData advances.
        int size = 0;
        foreach (TableEntry entry in entries)
        {
            size += entry.GetDataLength();
            size = Align4(size);
        }

        return size;
    }

    private static int WriteHeader(BinaryByteWriter writer, int offset, List<TableEntry> entries, int flavor, int length, int majorVersion, int minorVersion)
    {
        int position = offset;
        // signature
        position += writer.WriteUInt32BigEndian(position, 0x774F4646L);
        // Flavor comes from the offset table's signature, and length is the precomputed total
        // buffer size.
        position += writer.WriteUInt32BigEndian(position, flavor);
        position += writer.WriteUInt32BigEndian(position, length);
        position += writer.WriteUInt16BigEndian(position, entries.Count);
        position += writer.WriteUInt16BigEndian(position, 0);
        // Unpacked size of the table set: a 12-byte header, 16 bytes per entry, and each declared
        // length padded to 4.
        position += writer.WriteUInt32BigEndian(position, GetSfntDataSize(entries) + GetSfntHeaderSize(entries));
        position += writer.WriteUInt16BigEndian(position, 1);
        position += writer.WriteUInt16BigEndian(position, 1);
        position += writer.WriteUInt32BigEndian(position, 0L);
        position += writer.WriteUInt32BigEndian(position, 0L);
        position += writer.WriteUInt32BigEndian(position, 0L);
        position += writer.WriteUInt32BigEndian(position, 0L);
        position += writer.WriteUInt32BigEndian(position, 0L);
        // The fields written above add up to 44 bytes, matching the size assumed in BuildTable.
        return 44;
    }

    private static int GetSfntHeaderSize(List<TableEntry> entries)
    {
        // Example: 3 entries give 12 + 48 = 60.
        return 12 + 16 * entries.Count;
    }

    private static int GetSfntDataSize(List<TableEntry> entries)
    {
        int size = 0;
        foreach (TableEntry entry in entries)
        {
            // Uses the declared length, not the stored one, so compression does not change this
            // total.
            size += (int)entry.GetLength();
            size = Align4(size);
        }

        return size;
    }

    private static int WriteDirectory(BinaryByteWriter writer, int offset, List<TableEntry> entries)
    {
        int position = offset;
        // Data begins right after the directory. From offset 44 with n entries that is 44 + 20n,
        // already a multiple of 4.
        int dataOffset = Align4(offset + GetDirectorySize(entries));
        foreach (TableEntry entry in entries)
        {
            position += entry.WriteHeader(writer, dataOffset, position);
            // Advances by the stored length plus padding, the same steps WriteTableData takes, so
            // each recorded offset points at its data.
            dataOffset += entry.GetDataLength();
            dataOffset = Align4(dataOffset);
        }

        // Each header writes exactly 20 bytes, so the fixed directory size equals how far the
        // position advanced.
        return GetDirectorySize(entries);
    }

    private static int WriteTableData(BinaryByteWriter writer, int offset, List<TableEntry> entries)
    {
        int position = Align4(offset);
        foreach (TableEntry entry in entries)
        {
            position += entry.WriteData(writer, position);
            position = Align4(position);
        }

        // The returned span runs from the incoming offset and includes the padding after the last
        // table.
        return position - offset;
    }

    private List<TableEntry> CreateEntries(FontFile5 font)
    {
        List<TableEntry> entries = new List<TableEntry>();
        foreach (string tag in font.GetTables().Tables.Keys)
        {
            TableEntry entry = new TableEntry();
            ResourceSerializer table = font.GetTables().Tables[tag];
            FillEntry(entry, table, tag);
            entries.Add(entry);
        }

        // Named tables are added only with the default save option; other options write just the
        // keyed tables.
        if (options == DocumentBase.SaveOptions.Default)
        {
            foreach (NamedDescriptor table in font.GetTables().GetNamedTables())
            {
                TableEntry entry = new TableEntry();
                FillEntry(entry, table, table.GetSourceName());
                entries.Add(entry);
            }
        }

        return entries;
    }

    private void FillEntry(TableEntry entry, ResourceSerializer table, string name)
    {
        int tag = FontMetricsHelper.GetTag(name);
        entry.SetNameHash(tag);
        byte[] data;
        uint length, checksum;
        table.SerializeAndChecksum(out data, out length, out checksum);
        // When the serialized buffer and the declared length differ, GetTableLength picks the
        // length, and Array.Resize truncates or zero-pads the buffer to it.
        if (length != data.Length)
        {
            length = GetTableLength(length, data, table, name);
            Array.Resize(ref data, (int)length);
        }

        entry.SetLength((int)length);
        entry.SetChecksum(checksum);
        SetEntryData(entry, (int)length, data, tag);
    }

    private uint GetTableLength(uint length, byte[] data, ResourceSerializer table, string name)
    {
        // The declared length survives only for a glyph-location table with that decoded name, a
        // head bias of 0, and a length holding glyph count plus one two-byte entries. For example,
        // 202 bytes match 100 glyphs. Every other case takes the buffer length.
        if (name == StringDecoder.DecodeString(312653242)
            && table is GlyphLocationTable
            && table.GetSource().GetHeadTable().GetBias() == 0)
        {
            if (table.GetSource().GetMaxpTable().GetGlyphCount() == length / 2u - 1u)
            {
                return length;
            }
        }

        return (uint)data.Length;
    }

    private void SetEntryData(TableEntry entry, int length, byte[] data, int tag)
    {
        if (compressImages)
        {
            if (length < 100 || tag == FontMetricsHelper.GetTag(StringDecoder.DecodeString(312653242)))
            {
                entry.SetData(data);
                return;
            }
        }

        byte[] compressed = TableCompressor.Compress(data);
        // Compressed bytes are kept only when strictly shorter than the declared length. With 200
        // declared and 150 compressed, 150 bytes are stored; with 200 compressed, the original is
        // kept.
        entry.SetData(compressed.Length >= length ? data : compressed);
    }

    /// <summary>
    /// One directory record plus its stored bytes. SetData must run before any length or write
    /// call, since those read data.Length.
    /// </summary>
    private sealed class TableEntry
    {
        private long nameHash;
        private long length;
        private long checksum;
        private byte[] data;

        public void SetNameHash(int value)
        {
            nameHash = value;
        }

        public void SetLength(int value)
        {
            length = value;
        }

        public void SetChecksum(long value)
        {
            checksum = value;
        }

        public void SetData(byte[] value)
        {
            data = value;
        }

        public int GetDataLength()
        {
            return data.Length;
        }

        public long GetLength()
        {
            return length;
        }

        public int WriteHeader(BinaryByteWriter writer, int dataOffset, int offset)
        {
            int position = offset;
            position += writer.WriteUInt32BigEndian(position, nameHash);
            position += writer.WriteUInt32BigEndian(position, dataOffset);
            position += writer.WriteUInt32BigEndian(position, data.Length);
            // The stored length is written before the declared length, so a compressed entry
            // records both sizes.
            position += writer.WriteUInt32BigEndian(position, length);
            position += writer.WriteUInt32BigEndian(position, checksum);
            return 20;
        }

        public int WriteData(BinaryByteWriter writer, int offset)
        {
            // An empty table writes nothing and adds 0 to the position.
            if (data.Length == 0)
            {
                return 0;
            }

            writer.WriteBytes(offset, data, 0, data.Length);
            return GetDataLength();
        }
    }
}
