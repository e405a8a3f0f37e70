using System;

/// <summary>
/// Serializes the timestamp as 11 bytes: a fixed 32-bit big-endian value at offset 0, the year as a
/// big-endian 16-bit value at offset 4, then month, day, hour, minute and second at one byte each.
/// Milliseconds and the DateTimeKind are not written.
/// </summary>
internal sealed class TimestampRecord : Chunk {
    private DateTime timestamp;
    public DateTime GetTimestamp() {
        return timestamp;
    }
    public void SetTimestamp(DateTime value) {
        timestamp = value;
    }
    protected override byte[] GetBytes() {
        byte[] array = new byte[11];
        array[6] = (byte)timestamp.Month;
        array[7] = (byte)timestamp.Day;
        array[8] = (byte)timestamp.Hour;
        array[9] = (byte)timestamp.Minute;
        array[10] = (byte)timestamp.Second;
        byte[] array2 = array;
        BigEndianConverter.WriteUInt32BigEndian(1950960965u, array2, 0);
        BigEndianConverter.WriteUInt16BigEndian((ushort)timestamp.Year, array2, 4);
        return array2;
    }
}
