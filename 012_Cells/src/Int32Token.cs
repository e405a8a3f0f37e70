/*
 * Record of type 382 whose four-byte body holds one int.
 */
using System;

internal sealed class Int32Token : RecordBase3
{
    internal Int32Token(int algId)
    {
        typeCode = 382;
        bodyBytes = new byte[4];
        Array.Copy(BitConverter.GetBytes(algId), 0, bodyBytes, 0, 4);
    }
}
