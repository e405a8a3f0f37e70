/*
 * Stores a 32-bit value in a record of type 9, packed most-significant byte first. The long
 * constructor packs the value with ToBytes, and GetValue rebuilds it from the same four bytes.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;

internal sealed class BigEndianIntRecord : Rrb
{
    public BigEndianIntRecord(bool flag, byte[] data)
        : base((gsb)9, flag, data)
    {
    }

    public BigEndianIntRecord(bool flag, long value)
        : base((gsb)9, flag, ToBytes(value))
    {
    }

    protected static byte[] ToBytes(long value)
    {
        byte[] array = new byte[4];
        array[0] = (byte)(value >> 24);
        array[1] = (byte)(value >> 16);
        array[2] = (byte)(value >> 8);
        array[3] = (byte)value;
        return array;
    }

    public long GetValue()
    {
        // Masking each byte with 0xFF stops sign extension, so bytes 00 01 02 03 give 66051 and
        // the result is never negative.
        long result = (((long)c[0] & 0xFFL) << 24) | (((long)c[1] & 0xFFL) << 16) | (((long)c[2] & 0xFFL) << 8) | ((long)c[3] & 0xFFL);
        return result;
    }
}
