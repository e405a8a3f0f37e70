/*
 * Converts between integers and big-endian byte runs: the most significant byte comes first at the
 * offset. Reported as unsigned, so reading zero-fills the high bytes rather than sign-extending.
 */
using System.Runtime.CompilerServices;

internal sealed class BigEndianIntegerCodec : ByteOrder
{
    [SpecialName]
    public override ByteOrderKind Kind()
    {
        return ByteOrderKind.BigEndian;
    }

    public override bool IsSigned()
    {
        return false;
    }

    protected override void WriteBytes(long value, int count, byte[] buffer, int offset)
    {
        // Bytes are filled from the last position backwards, taking the lowest byte each time; for
        // example 0x0102 with count 2 stores 0x01 at offset and 0x02 at offset+1.
        int last = offset + count - 1;
        for (int index = 0; index < count; ++index)
        {
            buffer[last - index] = (byte) value;
            value >>= 8;
        }
    }

    protected override long ReadValue(byte[] buffer, int offset, int count)
    {
        long result = 0L;

        for (int index = 0; index < count; ++index)
        {
            // Each step shifts the running value left one byte and ORs in the next byte, so the
            // first byte read ends up most significant.
            result = result << 8 | buffer[offset + index];
        }

        return result;
    }
}
