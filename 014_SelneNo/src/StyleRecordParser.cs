/// <summary>
/// Chunk reader that turns three or more bytes into a record: a big-endian 16-bit threshold from
/// bytes 0–1, and an enabled flag when byte 2 is 1. Shorter data throws.
/// </summary>
[LabelAttribute]
internal sealed class StyleRecordParser : IChunkReader2
{
    public int GetCount()
    {
        return 1022;
    }

    public BinaryRecord ReadChunk(byte[] data)
    {
        ShortFlagRecord record = new ShortFlagRecord();
        if (data.Length < 3)
        {
            throw new PsdFormatException(StringTable.GetString(1522749145), record);
        }
        record.Threshold = BigEndianConverter.ReadBigEndianInt16(data, 0);
        record.Enabled = data[2] == 1;
        return record;
    }
}
