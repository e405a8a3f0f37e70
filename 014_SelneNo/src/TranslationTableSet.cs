/*
 * Holds byte lookup tables that start as identity maps and serializes only those that differ from
 * identity. A table counts as modified when GetBitFlag finds an entry not equal to its own index.
 * CountModifiedTables sizes both output buffers. GetHeaderBytes writes a version, a bit mask and
 * the raw tables, and SetRowBytes reads that layout back. GetDataBytes writes a signature, a
 * version, a count and indexed table records.
 */
using System;

[Label]
internal sealed class TranslationTableSet : PixelPacker
{
    private readonly byte[][] tables;
    internal TranslationTableSet(int bitCount)
        : base(bitCount)
    {
        #region 方法体

        tables = PixelPacker.CreateIdentityTables(bitCount);

        #endregion
    }

    internal override int GetWidth()
    {
        // Two bytes of version plus four of mask, then 256 per modified table; two modified tables
        // give 6 + 512 = 518.
        return 6 + CountModifiedTables() * 256;
    }

    internal override int GetHeight()
    {
        // Ten fixed bytes plus a 258-byte record per modified table; three modified tables give 10
        // + 774 = 784.
        return 10 + CountModifiedTables() * 258;
    }

    public void SetEntry(int table, byte index, byte value)
    {
        #region 方法体

        tables[table][(int)index] = value;

        #endregion
    }

    public byte GetEntry(int table, byte index)
    {
        #region 方法体

        return tables[table][(int)index];

        #endregion
    }

    public void ResetEntry(int table, byte index)
    {
        #region 方法体

        // Restores the identity value that GetBitFlag compares against.
        tables[table][(int)index] = index;

        #endregion
    }

    public void SetTable(int table, byte[] values)
    {
        #region 方法体

        // Only full 256-byte tables are accepted. The array is stored by reference, so later edits
        // to it by the caller change this table.
        if (values.Length != 256)
            throw new PsdFormatException2(StringTable.GetString(1522722874));

        tables[table] = values;

        #endregion
    }

    internal override byte[] GetHeaderBytes()
    {
        int table;
        byte[] result, version, mask, values;
        var offset = 6;
        result = new byte[GetWidth()];
        version = BigEndianConverter.GetBytesBigEndianInt16(1);
        Array.Copy(version, 0, result, 0, version.Length);
        mask = BigEndianConverter.GetBytesBigEndianInt32(BuildBitMask());
        Array.Copy(mask, 0, result, 2, mask.Length);
        for (table = 0; table < tables.Length; table++)
        {
            // Unmodified tables are left out, so a reader needs the mask at bytes 2 to 5 to know
            // which tables follow.
            if (!GetBitFlag(table))
                continue;
            values = tables[table];
            Array.Copy(values, 0, result, offset, values.Length);
            offset += 256;
        }

        return result;
    }

    internal override byte[] GetDataBytes()
    {
        short table;
        byte[] result, entry;
        byte[] signature = EncodingHelper.GetEncodingByName(StringTable.GetString(1522907358)).GetBytes(StringTable.GetString(1522722865));
        byte[] version, count, values, index;
        var offset = signature.Length + 2 + 4;
        result = new byte[GetHeight()];
        Array.Copy(signature, 0, result, 0, signature.Length);
        version = BigEndianConverter.GetBytesBigEndianInt16(3);
        Array.Copy(version, 0, result, 4, version.Length);
        count = BigEndianConverter.GetBytesBigEndianInt32(CountModifiedTables());
        Array.Copy(count, 0, result, 6, count.Length);
        // One scratch record is reused for every table; each pass overwrites its two index bytes
        // and the values after them.
        entry = new byte[258];
        for (table = 0; table < GetBitCount(); table++)
        {
            if (!GetBitFlag(table))
                continue;
            values = tables[table];
            index = BigEndianConverter.GetBytesBigEndianInt16(table);
            Array.Copy(index, 0, entry, 0, index.Length);
            Array.Copy(values, 0, entry, 2, values.Length);
            Array.Copy(entry, 0, result, offset, entry.Length);
            offset += 258;
        }

        return result;
    }

    internal override byte[][] GetChannelTables()
    {
        // The result holds the same inner arrays as this set, not copies, for the first
        // GetBitDepth() tables.
        var result = new byte[GetBitDepth()][];
        for (var table = 0; table < GetBitDepth(); table++)
            result[table] = tables[table];

        return result;
    }

    internal override void SetRowBytes(byte[] data)
    {
        // Mirrors GetHeaderBytes: the mask is at byte 2 and tables are packed from byte 6. With
        // mask bits 0 and 2 set, table 0 comes from bytes 6 to 261 and table 2 from bytes 262 to
        // 517. Tables whose bit is clear keep their current contents.
        int mask = BigEndianConverter.ReadBigEndianInt32(data, 2), offset = 6;
        for (var table = 0; table < GetBitDepth(); table++)
        {
            if (!TestBit(mask, table))
                continue;
            var values = new byte[256];
            Array.Copy(data, offset, values, 0, values.Length);
            offset += 256;
            tables[table] = values;
        }
    }
    protected override bool GetBitFlag(int table)
    {
        var values = tables[table];
        for (var index = 0; index < values.Length; index++)
        {
            // Stops at the first entry that differs from its index, for example entry 5 holding 7.
            if (values[index] != index)
                return true;
        }

        return false;
    }

    protected override int GetBitCount()
    {
        return tables.Length;
    }

    private int CountModifiedTables()
    {
        var count = 0;
        for (var table = 0; table < GetBitCount(); table++)
        {
            if (GetBitFlag(table))
                count = count + 1;
        }

        return count;
    }
}
