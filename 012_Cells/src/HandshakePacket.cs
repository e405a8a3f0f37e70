/*
 * A record with a fixed kind and a 20-byte payload; SetHeaderFields writes two fixed leading
 * bytes, a 16-bit type at offset 14 and a 32-bit length at 16, in platform byte order.
 */
using System;

internal sealed class HandshakePacket : PayloadRecord
{
    internal HandshakePacket()
    {
        SetKind(2172);
        SetSize(20);
        payload = new byte[GetSize()];
    }

    internal void SetHeaderFields(int type, uint length)
    {
        payload[0] = 124;
        payload[1] = 8;
        Array.Copy(BitConverter.GetBytes((ushort)type), 0, payload, 14, 2);
        Array.Copy(BitConverter.GetBytes(length), 0, payload, 16, 4);
    }
}
