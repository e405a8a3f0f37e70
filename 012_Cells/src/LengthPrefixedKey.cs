/*
 * Builds a record of type code 394 whose 8-byte body holds source.Count twice, as two 4-byte
 * integers in BitConverter's machine byte order.
 */
using System;

internal sealed class LengthPrefixedKey : RecordBase3
{
    internal LengthPrefixedKey(CountSource source)
    {
        typeCode = 394;
        bodyBytes = new byte[8];
        Array.Copy(BitConverter.GetBytes(source.Count), 0, bodyBytes, 0, 4);
        Array.Copy(BitConverter.GetBytes(source.Count), 0, bodyBytes, 4, 4);
    }
}
