/// <summary>
/// Reads one record after the base fields: a type byte, then a payload whose length is given by a
/// one-byte prefix, then a four-byte big-endian count of seconds that is stored as milliseconds.
/// </summary>
internal sealed class TimedRecord : RecordBase
{
    private int recordType;
    private byte[] payload;
    private long timestampMs;

    internal TimedRecord(RecordReader reader)
        : base(reader)
    {
        recordType = reader.ReadByte();

        int length = reader.ReadByte();
        payload = new byte[length];

        for (int i = 0; i != length; i++)
        {
            int value = reader.ReadByte();
            // A negative read means the data ended early, and the record is rejected with an
            // IOException.
            if (value < 0)
            {
                throw new System.IO.IOException(StringTable.Get(-1670054173));
            }

            payload[i] = (byte)value;
        }

        int b0 = reader.ReadByte();
        int b1 = reader.ReadByte();
        int b2 = reader.ReadByte();
        int b3 = reader.ReadByte();
        // The OR of the four reads is negative if any of them returned -1.
        if ((b0 | b1 | b2 | b3) < 0)
        {
            throw new System.IO.IOException(StringTable.Get(-1670054173));
        }

        // The four bytes form a big-endian unsigned count of seconds. The uint cast keeps values
        // with the top bit set positive, and the multiply is done in long, so no overflow occurs.
        // For example, bytes 0x80 0x00 0x00 0x00 give 2147483648 seconds, which is 2147483648000
        // ms.
        timestampMs = (uint)(b0 << 24 |
                             b1 << 16 |
                             b2 << 8 |
                             b3) * 1000L;
    }

    public int RecordType()
    {
        return recordType;
    }

    public long TimestampMs()
    {
        return timestampMs;
    }

    public string PayloadText()
    {
        return TextDecoder.Decode(payload);
    }

    public byte[] PayloadBytes()
    {
        return HashHelper.Copy(payload);
    }
}
