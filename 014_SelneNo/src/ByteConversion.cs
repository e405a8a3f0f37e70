/*
 * Splits an int into the four bytes BitConverter gives and joins four bytes back the same way.
 * Both follow the machine's byte order, so byte0 is the low byte only on little-endian hosts.
 */
using System;

internal sealed class ByteConversion
{
    public static void SplitInt32(int value, out byte byte3, out byte byte2, out byte byte1, out byte byte0)
    {
        byte[] bytes = BitConverter.GetBytes(value);
        byte3 = bytes[3];
        byte2 = bytes[2];
        byte1 = bytes[1];
        byte0 = bytes[0];
    }

    public static int JoinBytes(byte byte3, byte byte2, byte byte1, byte byte0)
    {
        byte[] bytes = new byte[4];
        bytes[0] = byte0;
        bytes[1] = byte1;
        bytes[2] = byte2;
        bytes[3] = byte3;
        return BitConverter.ToInt32(bytes, 0);
    }
}
