/// <summary>
/// Decodes a 10-byte big-endian record into a ScreenDescriptorBlock; GetCount always returns 10000.
/// </summary>
[Label]
internal sealed class BinaryHeaderCodec : IChunkReader2
{
    public BinaryHeaderCodec()
    {
    }

    public int GetCount()
    {
        return 10000;
    }

    public BinaryRecord ReadChunk(byte[] data)
    {
        var block = new ScreenDescriptorBlock();
        if (data.Length < 10)
        {
            throw new PsdFormatException(StringTable.GetString(1522748991), block);
        }

        // Fields sit at offsets 0 (int16), 2 (byte), 4 (int32) and 8 (int16), so byte 3 is never
        // read and 10 bytes are needed.
        block.Width = BigEndianConverter.ReadBigEndianInt16(data, 0);
        block.Resolution = data[2];
        block.Offset = BigEndianConverter.ReadBigEndianInt32(data, 4);
        block.Height = BigEndianConverter.ReadBigEndianInt16(data, 8);
        return block;
    }
}
