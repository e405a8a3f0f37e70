/*
 * Reads packed values from a token reader for as long as the marker check passes. Each value is
 * flattened into its leading bytes, most significant first, and all the bytes are returned as one
 * array.
 */
using System;
using System.Collections.Generic;

internal static class ByteCollector
{
    public static byte[] ReadAllBytes(TokenReader reader)
    {
        if (reader == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312984470));

        List<byte> bytes = new List<byte>();
        while (SignatureChecks.CheckMarker(reader))
            ReadValue(reader, bytes);
        return bytes.ToArray();
    }

    private static void ReadValue(TokenReader reader, List<byte> bytes)
    {
        int count;
        AppendBytes(ValueDecoder.ReadPackedValue(reader, out count), count, bytes);
    }

    private static void AppendBytes(uint value, int count, List<byte> bytes)
    {
        // Takes the top count bytes of the 32-bit value. For 0x12345600 with count 3, this yields
        // 0x12, 0x34, 0x56.
        for (int i = 0; i < count; i++)
            bytes.Add((byte)(value >> (24 - i * 8)));
    }
}
