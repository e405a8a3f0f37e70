/// <summary>
/// Reads a compressed font table directory.
/// </summary>
internal abstract class OffsetTableReader
{
    protected OffsetTableReader()
    {
    }

    /// <summary>
    /// Reads a table directory entry.
    /// </summary>
    protected TableEntry ReadEntry(BigEndianReader5 reader)
    {
        // Each directory entry is a 4-character ASCII tag followed by four big-endian 32-bit
        // values, read in this order.
        TableEntry result = new TableEntry();
        result.SetName(reader.ReadAsciiString(4));
        result.SetOffset(reader.ReadUInt32());
        result.SetStoredLength(reader.ReadUInt32());
        result.SetLength(reader.ReadUInt32());
        result.SetChecksum(reader.ReadUInt32());
        return result;
    }

    /// <summary>
    /// Checks the table directory entries against the header.
    /// </summary>
    protected void ValidateEntries(TableEntry[] entries, ResourceHeader header)
    {
        // Only the first GetTableCount entries are checked, so the array must be at least that
        // long.
        for (int i = 0; i < header.GetTableCount(); i++)
        {
            // A stored length above the full length is rejected, because stored data is never
            // larger than the table it holds.
            if (entries[i].GetStoredLength() > entries[i].GetLength())
            {
                throw new ParseException4(string.Format(StringTable.GetString(1522892495), entries[i].GetName()));
            }
            uint end = entries[i].GetOffset() + entries[i].GetStoredLength();
            if (end > header.GetLength())
            {
                throw new ParseException4(string.Format(StringTable.GetString(1522891075), entries[i].GetName()));
            }
            // Every pair is compared once, using inclusive end offsets. For example, 100..149 and
            // 149..160 overlap, but 100..149 and 150..160 do not.
            for (int j = i + 1; j < header.GetTableCount(); j++)
            {
                uint start1 = entries[i].GetOffset();
                uint end1 = entries[i].GetOffset() + entries[i].GetStoredLength() - 1u;
                uint start2 = entries[j].GetOffset();
                uint end2 = entries[j].GetOffset() + entries[j].GetStoredLength() - 1u;
                if (RangesOverlap(start1, end1, start2, end2))
                {
                    throw new ParseException4(string.Format(StringTable.GetString(1522891228), entries[i].GetName(), entries[j].GetName()));
                }
            }
        }
    }

    /// <summary>
    /// Reads the table data of an entry, decompressing it when needed.
    /// </summary>
    protected TrueTypeFontWriter.TableEntry ReadRecord(BigEndianReader5 reader, TableEntry entry)
    {
        TrueTypeFontWriter.TableEntry result = new TrueTypeFontWriter.TableEntry();
        result.Tag = entry.GetName();
        result.Checksum = entry.GetChecksum();
        reader.Seek(entry.GetOffset());
        // Equal lengths mean the table is stored as is. Otherwise the stored bytes are
        // decompressed.
        if (entry.GetStoredLength() == entry.GetLength())
        {
            result.Data = reader.ReadBytes((int)entry.GetLength());
        }
        else
        {
            byte[] compressed = reader.ReadBytes((int)entry.GetStoredLength());
            result.Data = Decompress(compressed);
        }
        // Length comes from the bytes actually produced rather than from the directory value.
        result.Length = (uint)result.Data.Length;
        return result;
    }

    /// <summary>
    /// Reads the file header.
    /// </summary>
    protected void ReadHeader(BigEndianReader5 reader, ResourceHeader header)
    {
        // Header fields are read in the file's fixed big-endian order, so this sequence must not
        // be reordered.
        header.SetFlavor(reader.ReadUInt32());
        header.SetLength(reader.ReadUInt32());
        header.SetTableCount(reader.ReadUInt16());
        header.SetReserved(reader.ReadUInt16());
        header.SetTotalSfntSize(reader.ReadUInt32());
        header.SetMajorVersion(reader.ReadUInt16());
        header.SetMinorVersion(reader.ReadUInt16());
        header.SetMetaOffset(reader.ReadUInt32());
        header.SetMetaLength(reader.ReadUInt32());
        header.SetMetaOriginalLength(reader.ReadUInt32());
        header.SetPrivateOffset(reader.ReadUInt32());
        header.SetPrivateLength(reader.ReadUInt32());
    }

    protected bool RangesOverlap(uint start1, uint end1, uint start2, uint end2)
    {
        // Inclusive ranges overlap when each one starts no later than the other one ends.
        return start1 <= end2 && start2 <= end1;
    }

    protected byte[] Decompress(byte[] data)
    {
        return CompressionHelper.Decompress(data);
    }

    /// <summary>
    /// A table directory entry.
    /// </summary>
    protected sealed class TableEntry
    {
        private string name;
        private uint offset;
        private uint storedLength;
        private uint length;
        private uint checksum;

        public TableEntry()
        {
        }

        public string GetName()
        {
            return name;
        }

        public void SetName(string value)
        {
            name = value;
        }

        public uint GetOffset()
        {
            return offset;
        }

        public void SetOffset(uint value)
        {
            offset = value;
        }

        public uint GetStoredLength()
        {
            return storedLength;
        }

        public void SetStoredLength(uint value)
        {
            storedLength = value;
        }

        public uint GetLength()
        {
            return length;
        }

        public void SetLength(uint value)
        {
            length = value;
        }

        public uint GetChecksum()
        {
            return checksum;
        }

        public void SetChecksum(uint value)
        {
            checksum = value;
        }
    }
}
