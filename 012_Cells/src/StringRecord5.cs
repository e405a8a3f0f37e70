/*
 * Builds a record with type 2085. Its body is byte 0 set to 8, the character count in bytes 4–5,
 * the UTF-16 text, then two zero bytes.
 */
using System;
using System.Text;

internal sealed class StringRecord5 : RecordBase3
{
    internal StringRecord5(string text)
    {
        base.typeCode = 2085;
        // For example, "ab" gives 4 + 4 + 2 = 10 bytes.
        int size = 4 + (text.Length * 2) + 2;
        base.bodyBytes = new byte[size];
        base.bodyBytes[0] = 8;
        int offset = 4;
        Array.Copy(BitConverter.GetBytes(text.Length), 0, base.bodyBytes, offset, 2);
        offset += 2;
        byte[] bytes = Encoding.Unicode.GetBytes(text);
        Array.Copy(bytes, 0, base.bodyBytes, offset, bytes.Length);
    }
}
