/*
 * Copies the first length bytes of an input into a newly allocated buffer, which GetBuffer then
 * returns.
 */
using System;
using SelneNo;

internal sealed class BufferCopyProcessor : IBufferProcessor
{
    private byte[] targetBuffer;

    public byte[] GetBuffer()
    {
        return targetBuffer;
    }

    private void SetBuffer(byte[] value)
    {
        targetBuffer = value;
    }

    public void ProcessBuffer(byte[] buffer, int length)
    {
        // The array is sized by RoundUpToEven(length), and any bytes past length stay zero.
        int size = IntegerMath.RoundUpToEven(length);
        SetBuffer(new byte[size]);
        Array.Copy(buffer, GetBuffer(), length);
    }
}
