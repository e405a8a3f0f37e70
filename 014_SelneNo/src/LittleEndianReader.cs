/// <summary>
/// Reads little-endian integers and strings from a stream through ReadFully, which keeps reading
/// until the requested count is filled or the stream ends.
/// </summary>
internal sealed class LittleEndianReader : BinaryReaderBase
{
    public LittleEndianReader(System.IO.Stream stream) : base(stream)
    {
        /* Empty stub */
    }

    public override bool IsLittleEndian()
    {
        return true;
    }

    public override int ReadUInt16()
    {
        byte[] bytes = ReadFully(2);

        // Little-endian: bytes 0x34 0x12 give 0x1234.
        return (bytes[1] << 8) + bytes[0];
    }

    public override int ReadInt32()
    {
        byte[] bytes = ReadFully(4);

        // A set high bit in bytes[3] lands in the sign bit, so FF FF FF FF reads as -1.
        return (bytes[3] << 24) + (bytes[2] << 16) + (bytes[1] << 8) + bytes[0];
    }

    public override int ToInt32(byte[] data, int size)
    {
        int result;

        // Size 2 combines data[2] as low byte and data[3] as high byte, so {0, 0, 0x34, 0x12}
        // gives 0x1234; any other size reads all four bytes.
        if (size == 2)
        {
            result = (data[3] << 8) + data[2];
        }
        else
        {
            result = (data[3] << 24) + (data[2] << 16) + (data[1] << 8) + data[0];
        }

        return result;
    }

    public override string ReadAsciiString(int count)
    {
        byte[] bytes = ReadFully(count);

        return System.Text.Encoding.ASCII.GetString(bytes, 0, bytes.Length).Replace(StringTable.GetString(1523033245), string.Empty);
    }

    public override byte[] ReadHalfSizedBytes(int count)
    {
        if ((count & 0x01) != 0)
        {
            // An odd count still consumes count bytes but returns null.
            this.ReadAsciiString(count);

            return null;
        }

        count /= 2;

        byte[] bytes = new byte[count];

        for (int i = 0; i < count; i++)
        {
            // Keeps the high byte of each little-endian pair, which is the second byte read: 10 AA
            // 20 BB yields AA BB.
            bytes[i] = System.Convert.ToByte(this.ReadUInt16() >> 8);
        }

        return bytes;
    }

    private byte[] ReadFully(int count)
    {
        byte[] bytes = new byte[count];
        // At end of stream the missing bytes stay zero.
        int total = 0, read;
        // A single Read may return fewer bytes than asked, so the loop requests the remainder
        // until it has all or Read returns 0.
        while (total < count && (read = this.bsAAM4kQS8mYxQXhjOWe2hEkJ1I0BE().Read(bytes, total, count - total)) > 0)
        {
            total += read;
        }
        return bytes;
    }
}
