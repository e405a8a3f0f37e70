/*
 * Concatenates a mixed array of values into one byte array. Bytes and byte arrays are copied as
 * they are, and each integer is written with BitConverter in the platform's byte order. A null
 * array returns null. Null elements, and values of any type not listed, are skipped without error.
 */
using System;

internal static class BinaryPacker {
    public static byte[] PackToBytes(object[] values) {
        if (values == null) {
            return null;
        }
        System.Collections.Generic.List<byte> bytes = new System.Collections.Generic.List<byte>();
        for (int i = 0; i < values.Length; i++) {
            object value = values[i];
            if (value == null) {
                continue;
            }
            if (value is byte) {
                bytes.Add((byte)value);
            }
            else if (value is byte[]) {
                bytes.AddRange((byte[])value);
            }
            else if (value is short) {
                bytes.AddRange(BitConverter.GetBytes((short)value));
            }
            else if (value is ushort) {
                bytes.AddRange(BitConverter.GetBytes((ushort)value));
            }
            else if (value is int) {
                // An int adds four bytes, so the array { (byte)7, 1 } packs to five bytes. On a
                // little-endian machine they are 07 01 00 00 00.
                bytes.AddRange(BitConverter.GetBytes((int)value));
            }
            else if (value is uint) {
                bytes.AddRange(BitConverter.GetBytes((uint)value));
            }
            else if (value is long) {
                bytes.AddRange(BitConverter.GetBytes((long)value));
            }
            else if (value is ulong) {
                bytes.AddRange(BitConverter.GetBytes((ulong)value));
            }
        }
        return bytes.ToArray();
    }
}
