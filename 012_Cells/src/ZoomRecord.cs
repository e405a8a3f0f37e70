/*
 * Builds a type-160 record of four bytes: the zoom as 16 bits, then 100, then zero.
 */
using System;

internal sealed class ZoomRecord : PayloadRecord
{
    internal ZoomRecord(int zoom)
    {
        SetKind(160);
        SetSize(4);
        payload = new byte[4];
        Array.Copy(BitConverter.GetBytes((ushort)zoom), 0, payload, 0, 2);
        payload[2] = 100;
    }
}
