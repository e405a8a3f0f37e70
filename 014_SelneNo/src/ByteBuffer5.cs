/*
 * Wraps a byte array that starts as one zero byte; CopyFrom replaces it with a separate copy of
 * another buffer's bytes.
 */
using System;

internal sealed class ByteBuffer5
{
    private byte[] data = new byte[1];

    public ByteBuffer5()
    {
    }

    public void CopyFrom(ByteBuffer5 other)
    {
        this.data = new byte[other.data.Length];
        Array.Copy(other.data, this.data, this.data.Length);
    }
}
