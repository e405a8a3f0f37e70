/*
 * Splits an int into four bytes and joins them back. On a little-endian machine byte1 is the most
 * significant byte: 0x01020304 splits into 1, 2, 3, 4. JoinBytes undoes SplitBytes on any
 * platform.
 */
using System;
internal sealed class IntByteConverter
{
    public static void SplitBytes(int value, out byte byte1, out byte byte2, out byte byte3, out byte byte4)
    {
        byte[] values = BitConverter.GetBytes(value);
        byte1 = values[3];
        byte2 = values[2];
        byte3 = values[1];
        byte4 = values[0];
    }

    public static int JoinBytes(byte byte1, byte byte2, byte byte3, byte byte4)
    {
        byte[] values = new byte[4];
        values[0] = byte4;
        values[1] = byte3;
        values[2] = byte2;
        values[3] = byte1;
        return BitConverter.ToInt32(values, 0);
    }
}
