/*
 * Wraps a fixed-size byte array that CopyFrom fills from a message payload; extra payload bytes
 * are dropped, and a shorter payload leaves the array's tail unchanged.
 */
using System;

internal sealed class ByteBuffer8
{
    private readonly byte[] data;

    internal ByteBuffer8(int size)
    {
        data = new byte[size];
    }

    internal byte[] GetData()
    {
        return this.data;
    }

    internal void CopyFrom(ProtocolMessage message)
    {
        int num = Math.Min(data.Length, message.GetPayload().Length);
        Array.Copy(message.GetPayload(), data, num);
    }
}
