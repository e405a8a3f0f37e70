/*
 * Parses a time chunk of at least seven bytes into a TimestampBlock: a two-byte year read by
 * BigEndianConverter, then single bytes for month, day, hour, minute and second.
 */
using System;

internal sealed class ChunkReader : PngChunk
{
    public override NodeKind2 GetChunkType()
    {
        return NodeKind2.Time;
    }

    protected override ChunkData ReadChunk(BigEndianReader2 reader, int length)
    {
        TimestampBlock block = new TimestampBlock();
        if (length < 7)
        {
            throw new CacheException(string.Format(ResourceStrings.GetString(-1405873151), 7));
        }
        byte[] array = new byte[length];
        ((ByteSource)reader).KziFd(array, 0, array.Length);
        ushort year = BigEndianConverter.ReadUInt16(array, 0);
        byte month = array[2];
        byte day = array[3];
        byte hour = array[4];
        byte minute = array[5];
        byte second = array[6];
        // Bytes after the seventh are read but ignored. An out-of-range field, such as month 0 or
        // hour 24, makes the DateTime constructor throw ArgumentOutOfRangeException.
        block.Timestamp(new DateTime((int)year, (int)month, (int)day, (int)hour, (int)minute, (int)second));
        return block;
    }
}
