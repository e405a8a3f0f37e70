/*
 * An abstract base for reading, writing and seeking ChunkBuffer<T> segments, with a pointer-offset
 * helper.
 */
using System;

internal abstract class SegmentAccessor<T>
{
    protected static readonly Type elementType = typeof (T);
    
    /// <summary>
    /// Adds the offset in 64-bit arithmetic; 16 added to 0x1000 gives 0x1010.
    /// </summary>
    protected static IntPtr OffsetPointer(long a, IntPtr b)
    {
        long c = b.ToInt64();
        long d = a;
        
        return new IntPtr(c + d);
    }
    
    public abstract void WriteSegment(int f, ChunkBuffer<T> g);
    
    public abstract void ReadSegment(int f, ChunkBuffer<T> g);
    
    public abstract void SeekTo(long f);
}
