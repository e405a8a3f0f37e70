/*
 * Holds a DateTime and writes it as an 11-byte chunk header.
 */
using System;

internal sealed class TimestampBlock : ChunkBase
{
    private DateTime timestamp;

    public TimestampBlock()
    {
    }

    public DateTime GetTimestamp()
    {
        return timestamp;
    }

    public void SetTimestamp(DateTime value)
    {
        timestamp = value;
    }

    protected override byte[] BuildHeader()
    {
        // Layout: a 4-byte big-endian type constant, a 2-byte big-endian year, then month, day,
        // hour, minute and second at one byte each. The DateTime's own fields are used as stored,
        // with no time-zone conversion.
        byte[] header = new byte[11];
        BigEndianConverter.WriteBytes(1950960965u, header, 0L);
        BigEndianConverter.WriteBytes((ushort)timestamp.Year, header, 4);
        header[6] = (byte)timestamp.Month;
        header[7] = (byte)timestamp.Day;
        header[8] = (byte)timestamp.Hour;
        header[9] = (byte)timestamp.Minute;
        header[10] = (byte)timestamp.Second;
        return header;
    }
}
