/*
 * Converts signed 32- and 16-bit integers to and from big-endian byte order by going through
 * BitConverter and reversing the bytes only when the host is little-endian.
 */
using System;
using System.Linq;
using System.Text;

static class BigEndianConverter2
{
    internal static int ReadInt32(byte[] data, int offset)
    {
        // Copying into a fresh buffer means the reversal never touches the caller's array, and
        // Array.Copy throws if fewer than four bytes remain after offset.
        byte[] buffer = new byte[4];
        Array.Copy(data, offset, buffer, 0, 4);

        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(buffer);
        }

        return BitConverter.ToInt32(buffer, 0);
    }

    internal static short ReadInt16(byte[] data, int offset)
    {
        byte[] buffer = new byte[2];
        Array.Copy(data, offset, buffer, 0, 2);

        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(buffer);
        }

        return BitConverter.ToInt16(buffer, 0);
    }

    internal static byte[] ToBigEndian(int value)
    {
        // GetBytes yields host order, so on little-endian hosts the value 1 becomes 01 00 00 00
        // and is reversed to 00 00 00 01.
        var buffer = BitConverter.GetBytes(value);

        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(buffer);
        }

        return buffer;
    }

    internal static byte[] ToBigEndian(short value)
    {
        var buffer = BitConverter.GetBytes(value);

        if (BitConverter.IsLittleEndian)
        {
            Array.Reverse(buffer);
        }

        return buffer;
    }
}
