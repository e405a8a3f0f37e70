/// <summary>
/// Parses a PNG time chunk. It needs at least seven bytes, reads a big-endian year followed by
/// single bytes for month, day, hour, minute and second, and discards any extra payload. The
/// returned record has a timestamp only when those fields form a valid DateTime.
/// </summary>
internal sealed class TimeChunkReader : PngChunkReader
{
    public override PngChunkType ReadChunkType()
    {
        return PngChunkType.Time;
    }

    protected override Chunk ReadChunkData(BigEndianStream stream, int length)
    {
        TimestampRecord record = new TimestampRecord();
        if (length < 7)
        {
            throw new ZenviNor.CadExceptions.ImageLoadException(string.Format(ResourceStrings2.GetString(-923676363), 7));
        }

        byte[] data = new byte[7];
        stream.Read(data, 0, data.Length);
        // Extra bytes are consumed so the stream ends at the chunk's end. For example, length
        // 10000 leaves 9993 bytes, skipped in reads of 4096, 4096 and 1801.
        int remaining = length - data.Length;
        if (remaining > 0)
        {
            // The skip buffer is never larger than 4096 bytes, however long the chunk is.
            byte[] skipBuffer = new byte[System.Math.Min(remaining, 4096)];
            while (remaining > 0)
            {
                int count = System.Math.Min(remaining, skipBuffer.Length);
                stream.Read(skipBuffer, 0, count);
                remaining -= count;
            }
        }
        ushort year = BigEndianConverter.ReadUInt16BigEndian(data, 0);
        byte month = data[2];
        byte day = data[3];
        byte hour = data[4];
        byte minute = data[5];
        byte second = data[6];
        // Out-of-range fields such as month 0 make the DateTime constructor throw
        // ArgumentOutOfRangeException; such a timestamp is left unset. A leap second (60) is kept
        // as the last second of its minute.
        try
        {
            record.SetTimestamp(new System.DateTime(year, month, day, hour, minute, System.Math.Min((int)second, 59)));
        }
        catch (System.ArgumentOutOfRangeException)
        {
        }
        return record;
    }
}
