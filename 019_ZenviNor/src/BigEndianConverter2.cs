/*
 * Converts 32- and 16-bit integers to and from big-endian byte order. Each method copies the bytes
 * into a temporary array and reverses that array on little-endian hosts, before or after
 * BitConverter runs.
 */
using System;

internal static class BigEndianConverter2 {
    internal static int ReadInt32BigEndian(byte[] a, int b) {
        byte[] dst = new byte[4];
        // Copying first keeps the reverse from touching the caller's array. For example, the bytes
        // 00 00 01 02 read as 258.
        Array.Copy((Array)a, b, (Array)dst, 0, 4);
        if (BitConverter.IsLittleEndian)
            Array.Reverse((Array)dst);
        return BitConverter.ToInt32(dst, 0);
    }

    internal static short ReadInt16BigEndian(byte[] a, int b) {
        byte[] dst = new byte[2];
        Array.Copy((Array)a, b, (Array)dst, 0, 2);
        if (BitConverter.IsLittleEndian)
            Array.Reverse((Array)dst);
        return BitConverter.ToInt16(dst, 0);
    }

    internal static byte[] GetBytesBigEndian(int a) {
        byte[] bytes = BitConverter.GetBytes(a);
        if (BitConverter.IsLittleEndian)
            Array.Reverse((Array)bytes);
        return bytes;
    }

    internal static byte[] GetBytesBigEndian(short a) {
        byte[] bytes = BitConverter.GetBytes(a);
        if (BitConverter.IsLittleEndian)
            Array.Reverse((Array)bytes);
        return bytes;
    }
}
