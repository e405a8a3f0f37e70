/*
 * Stores a DateTime and serializes it as an 11-byte header: a fixed 4-byte value at offset 0
 * written by ByteWriter.d, the year as a ushort at 4, then month, day, hour, minute and second as
 * one byte each at offsets 6 to 10.
 */
using System;

internal sealed class TimestampHeader : BlockSerializerBase
{
    private DateTime timestamp;

    public TimestampHeader()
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
        var array = new byte[11];
        ByteWriter.d(1950960965u, array, 0);
        ByteWriter.d((ushort)timestamp.Year, array, 4);
        array[6] = (byte)timestamp.Month;
        array[7] = (byte)timestamp.Day;
        array[8] = (byte)timestamp.Hour;
        array[9] = (byte)timestamp.Minute;
        array[10] = (byte)timestamp.Second;
        return array;
    }
}
