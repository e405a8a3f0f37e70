/*
 * Exposes an IStreamBuffer as an IChunkReader by copying out its array.
 */
using System;

internal sealed class ByteSourceAdapter2 : IChunkReader
{
    private readonly IStreamBuffer pkg;

    public ByteSourceAdapter2(IStreamBuffer pkg)
    {
        this.pkg = pkg;
    }

    public byte[] ToBytes()
    {
        return pkg.ToArray();
    }

    /// <summary>
    /// Copies the array from ToBytes into stm at offset and returns its length, so stm needs that
    /// much room past offset.
    /// </summary>
    public int ReadInto(byte[] stm, int offset)
    {
        byte[] result = ToBytes();
        result.CopyTo(stm, offset);
        return result.Length;
    }

    public int Length()
    {
        return this.pkg.GetLength();
    }
}
