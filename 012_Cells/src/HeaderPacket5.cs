/*
 * Builds a four-byte record of kind 549; SetHeader writes fLineCol at byte 0 and iLineColor at
 * bytes 2 and 3 in platform byte order, leaving byte 1 alone.
 */
using System;

internal sealed class HeaderPacket5 : PayloadRecord
{
    internal HeaderPacket5()
    {
        SetKind(549);
        SetSize(4);
        base.payload = new byte[] { 0, 0, 255, 0 };
    }

    internal void SetHeader(byte fLineCol, ushort iLineColor)
    {
        base.payload[0] = fLineCol;
        Array.Copy(BitConverter.GetBytes(iLineColor), 0, base.payload, 2, 2);
    }
}
