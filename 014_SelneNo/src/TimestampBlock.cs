/*
 * Holds a timestamp and serialises it as a tag followed by the date and time fields.
 */
using System;

internal sealed class TimestampBlock : SerializableBlock
{
    private DateTime timestamp;

    public DateTime GetTimestamp()
    {
        return this.timestamp;
    }

    public void SetTimestamp(DateTime value)
    {
        this.timestamp = value;
    }

    protected override byte[] GetPayload()
    {
        // The layout is 11 bytes: a 4-byte tag, a big-endian 2-byte year, then month, day, hour,
        // minute and second, one byte each.
        byte[] recordData = new byte[11];

        ByteOrderConverter.WriteUInt32BigEndian(1950960965u, recordData, 0); //'tIME'
        ByteOrderConverter.WriteUInt16BigEndian((ushort) timestamp.Year, recordData, 4);

        recordData[6] = (byte) timestamp.Month;
        recordData[7] = (byte) timestamp.Day;
        recordData[8] = (byte) timestamp.Hour;
        recordData[9] = (byte) timestamp.Minute;
        recordData[10] = (byte) timestamp.Second;

        return recordData;
    }
}
