/*
 * Holds an offset and length into a typed array together with a rectangle; the two-argument
 * constructor spans the whole array from offset zero.
 */
using SelneNo;

internal sealed class BufferRegion<T>
{
    public readonly Rectangle Bounds;
    public readonly long Length;
    public readonly long Offset;
    public readonly T[] Data;

    public BufferRegion(T[] data, Rectangle bounds) : this(data, 0, data.Length, bounds)
    {
    }

    public BufferRegion(T[] data, long offset, long length, Rectangle bounds)
    {
        Data = data;
        Offset = offset;
        Length = length;
        Bounds = bounds;
    }
}
