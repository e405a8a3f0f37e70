/*
 * Abstract base for typed block access: subclasses read, write and seek elements of T at offsets,
 * with a pointer-offset helper.
 */
using System;

internal abstract class BlockIndex<T>
{
    protected static readonly System.Type elementType;

    static BlockIndex()
    {
        BlockIndex<T>.elementType = typeof(T);
    }

    public abstract void ReadElement(int intOffset, BufferSegment<T> managedArray);
    public abstract void WriteElement(int intOffset, BufferSegment<T> managedArray);
    public abstract void SeekTo(long offset);

    /// <summary>
    /// Adds the offset to the pointer's 64-bit value, so large offsets don't overflow an int.
    /// </summary>
    protected static System.IntPtr OffsetPointer(long intOffset, System.IntPtr ptr)
    {
        return new System.IntPtr(ptr.ToInt64() + intOffset);
    }
}
