/*
 * Implements IByteTransform as a pass-through: Encode and Decode both ignore the frame type and
 * return a new array holding count bytes copied from data starting at offset.
 */
using System;

internal sealed class ByteRangeCopier : IByteTransform
{
    public byte[] Encode(FrameType frameType, byte[] data, int offset, int count)
    {
        return CopySubArray(data, offset, count);
    }

    public byte[] Decode(FrameType frameType, byte[] data, int offset, int count)
    {
        return CopySubArray(data, offset, count);
    }

    protected byte[] CopySubArray(byte[] array, int index, int count)
    {
        byte[] array2 = new byte[count];
        Array.Copy(array, index, array2, 0, count);
        return array2;
    }
}
