/*
 * Holds a DateTime and serializes it as 11 bytes: a fixed four-byte tag, a big-endian two-byte
 * year, then one byte each for month, day, hour, minute and second.
 */
using System;


internal sealed class TimestampBlock : ChunkData {
    private DateTime timestamp;

    public TimestampBlock() {
    }

    public DateTime Timestamp() {
        return timestamp;
    }

    public void Timestamp(DateTime value) {
        timestamp = value;
    }

    protected override byte[] Serialize() {
        byte[] data = new byte[11];
        BigEndianConverter.PutBytes(0x74494D45u, data, 0);
        BigEndianConverter.PutBytes((ushort) timestamp.Year, data, 4);
        data[6] = (byte) timestamp.Month;
        data[7] = (byte) timestamp.Day;
        data[8] = (byte) timestamp.Hour;
        data[9] = (byte) timestamp.Minute;
        // Fractions of a second are not written.
        data[10] = (byte) timestamp.Second;
        return data;
    }
}
