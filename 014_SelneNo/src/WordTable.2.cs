/// <summary>
/// Parses count pairs from data, each a big-endian unsigned 16-bit value followed by a signed
/// 16-bit offset, and serves them by index. Indexes past the end are clamped to the last pair.
/// </summary>
internal sealed class WordTable : ResourceEntryWriter
{
    public int count;
    private ushort[] values;
    private short[] offsets;

    public WordTable(int count, byte[] data) : base(FourCharCode.Tag05, data)
    {
        // A positive count is required, which also guarantees that the last-entry fallback below
        // has an entry to return.
        if (count <= 0)
        {
            throw new System.ArgumentException(StringTable.GetString(1523051723));
        }

        BigEndianReader4 reader = new BigEndianReader4(data);
        this.count = count;
        this.values = new ushort[count];
        this.offsets = new short[count];
        for (int i = 0; i < count; i++)
        {
            this.values[i] = reader.ReadUInt16();
            this.offsets[i] = reader.ReadInt16();
        }
    }

    public ushort GetValue(int index)
    {
        // With count 3, index 7 returns values[2]. Negative indexes are not clamped and throw
        // IndexOutOfRangeException.
        if (index < this.count)
        {
            return this.values[index];
        }

        return this.values[this.count - 1];
    }

    public short GetOffset(int index)
    {
        if (index < this.count)
        {
            return this.offsets[index];
        }

        return this.offsets[this.count - 1];
    }
}
