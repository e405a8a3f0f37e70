/*
 * Keeps its own copy of length bytes taken from start in the given array, and hands out fresh
 * clones so callers can't change the stored bytes.
 */
using System;

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
internal sealed class ByteBuffer : BinaryPayloadBase
{ 
    private readonly byte[] bytes;

    public ByteBuffer(byte[] specification, int start, int length)
    {
        bytes = new byte[length];
        Array.Copy(specification, start, bytes, 0, length);
    }

    public byte[] CopyBytes() => (byte[]) bytes.Clone();
}
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
