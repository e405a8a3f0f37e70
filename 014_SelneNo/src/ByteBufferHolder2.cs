/*
 * Holds a byte buffer and a marker byte. CopyFrom allocates a new array and copies the other
 * holder's bytes into it, so the two holders never share an array afterwards.
 */
using System;

internal sealed class ByteBufferHolder2
{
    public ByteBufferHolder2()
    {
    }

    public byte[] GetBuffer()
    {
        return buffer;
    }

    private void SetBuffer(byte[] value)
    {
        buffer = value;
        return;
    }

    private byte GetMarker()
    {
        return marker;
    }

    private void SetMarker(byte value)
    {
        marker = value;
    }

    public void CopyFrom(ByteBufferHolder2 other)
    {
        SetMarker(other.GetMarker());
        SetBuffer(new byte[other.GetBuffer().Length]);
        Array.Copy(other.GetBuffer(), GetBuffer(), other.GetBuffer().Length);
    }

    private byte marker;

    /// <summary>
    /// Starts as one zero byte, and SetBuffer is only ever given a new array, so GetBuffer never
    /// returns null.
    /// </summary>
    private byte[] buffer = new byte[1];
}
