/// <summary>
/// Reads a big-endian 32-bit value record.
/// </summary>
[Label]
internal sealed class SegmentReader2 : IChunkReader2
{
    public SegmentReader2()
    {
    }

    public int GetCount()
    {
        return 1044;
    }

    public BinaryRecord ReadChunk(byte[] data)
    {
        FixedRecord record = new FixedRecord();
        // Fewer than four bytes cannot hold the value, so a PsdFormatException that carries the
        // empty record is thrown.
        if (data.Length < 4)
        {
            throw new PsdFormatException(StringTable.GetString(1522748658), record);
        }

        // Reads the first four bytes high byte first: 00 00 01 00 gives 256.
        record.Value = BigEndianConverter.ReadBigEndianInt32(data, 0);
        return record;
    }
}
