/*
 * Converts between integers and big-endian bytes. The readers copy 4 or 2 bytes starting at
 * offset, and the writers take BitConverter's bytes. Both reverse the bytes only on little-endian
 * hosts. For example, bytes 00 00 01 02 read as 258, and GetBigEndianBytes(258) returns those
 * bytes again.
 */
using System;

internal static class BigEndianConverter2
{
    internal static int ReadInt32BigEndian(byte[] b, int offset)
    {
        byte[] dest = new byte[4];
        // Throws if fewer than 4 bytes follow offset; the caller's array is never reordered, only
        // the copy is.
        Array.Copy(b, offset, dest, 0, 4);

        if (BitConverter.IsLittleEndian)
            Array.Reverse(dest);

        return BitConverter.ToInt32(dest, 0);
    }

    internal static short ReadInt16BigEndian(byte[] b, int offset)
    {
        byte[] dest = new byte[2];
        Array.Copy(b, offset, dest, 0, 2);

        if (BitConverter.IsLittleEndian)
            Array.Reverse(dest);

        return BitConverter.ToInt16(dest, 0);
    }

    internal static byte[] GetBigEndianBytes(int val)
    {
        byte[] destination = BitConverter.GetBytes(val);

        if (BitConverter.IsLittleEndian)
            Array.Reverse(destination);

        return destination;
    }

    internal static byte[] GetBigEndianBytes(short val)
    {
        byte[] destination = BitConverter.GetBytes(val);

        if (BitConverter.IsLittleEndian)
            Array.Reverse(destination);

        return destination;
    }
}
