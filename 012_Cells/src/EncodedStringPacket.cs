/*
 * Builds a record of kind 442 whose payload carries one encoded string.
 */
using System;

internal sealed class EncodedStringPacket : PayloadRecord
{
    internal EncodedStringPacket()
    {
        SetKind(442);
    }

    internal void WriteString(string a)
    {
        byte[] array = StringCodec.afhp(a);
        // The payload holds two length bytes from a.Length, then a flag byte set to 1 when the
        // encoded byte count differs, then the bytes; a null encoding leaves three zero bytes.
        SetSize((short)(((array == null) ? 0 : array.Length) + 3));
        payload = new byte[GetSize()];
        if (array != null)
        {
            Array.Copy(BitConverter.GetBytes(a.Length), payload, 2);
            if (array.Length != a.Length)
            {
                payload[2] = 1;
            }
            Array.Copy(array, 0, payload, 3, GetSize() - 3);
        }
    }
}
