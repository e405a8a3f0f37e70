/*
 * Holds a width-by-height byte image in a buffer rented from an ArrayPool and offers row and
 * column views over it. Create rents width * height bytes and wraps the underlying array as a
 * two-dimensional view with height rows and width columns. Clone copies the bytes into a new
 * buffer from a given pool, and Dispose hands the buffer back. ValuePair is a loose holder of two
 * objects and an integer tag.
 */
using System;
using System.Buffers;
using CommunityToolkit.HighPerformance;
using CommunityToolkit.HighPerformance.Buffers;

internal sealed class ValuePair
{
    public object First;
    public object Second;
    public int Tag;
}

internal sealed class PooledByteMatrix : IDisposable
{
    internal int Width;
    internal int Height;
    internal int Length;
    private MemoryOwner<Byte> byteBuffer;
    private Memory2D<Byte> array2dByteBuffer;
    private bool disposed;

    private PooledByteMatrix() { }

    /// <summary>
    /// Rows come first in the view, so element [row, column] sits at row * width + column. With
    /// AllocationMode.Default the rented bytes may still hold earlier contents.
    /// </summary>
    internal static PooledByteMatrix Create(int width, int height, ArrayPool<Byte> bytePool, AllocationMode allocationMode)
    {
        PooledByteMatrix newByteBuffer = new ();

        newByteBuffer.Width = width;
        newByteBuffer.Height = height;

        int byteCount = width * height;
        newByteBuffer.byteBuffer = MemoryOwner<Byte>.Allocate(byteCount, bytePool, allocationMode);
        newByteBuffer.Length = newByteBuffer.byteBuffer.Length;

        Byte[] bufferArray = newByteBuffer.byteBuffer.DangerousGetArray().Array;
        newByteBuffer.array2dByteBuffer = new Memory2D<Byte>(bufferArray, height, width);

        return newByteBuffer;
    }

    internal static PooledByteMatrix Clone(PooledByteMatrix buffer, ArrayPool<Byte> bytePool)
    {
        PooledByteMatrix newBuffer = Create(buffer.Width, buffer.Height, bytePool, AllocationMode.Default);
        // Default mode is enough here because the copy overwrites every one of the width * height
        // bytes.
        buffer.byteBuffer.Span.CopyTo(newBuffer.byteBuffer.Span);
        return newBuffer;
    }

    internal Span<Byte> GetRowSpan(int row) 
    {
        Memory2D<byte> slice1 = array2dByteBuffer.Slice(row, 0, 1, array2dByteBuffer.Width);
        Span<byte> span = default;
        if (!slice1.Span.TryGetSpan(out span)) //If the Span is not Array
            throw new Exception("Non Contiguous Span ");
        return span;
    }

    internal Memory2D<Byte> GetRow(int row) 
    {
        return array2dByteBuffer.Slice(row, 0, 1, array2dByteBuffer.Width);
    }

    /// <summary>
    /// Returns a view of height rows by one column whose elements are width bytes apart, so it is
    /// not contiguous.
    /// </summary>
    internal Memory2D<Byte> GetColumn(int column) 
    {
        return array2dByteBuffer.Slice(0, column, array2dByteBuffer.Height, 1);
    }

    protected void Dispose(bool disposing)
    {
        // The flag turns repeat calls into no-ops. Views taken earlier share the array handed back
        // to the pool and must not be used afterwards.
        if (!disposed)
        {
            if (disposing)
            {
                byteBuffer.Dispose();
                Width = 0;
                Height = 0;
                Length = 0;
            }

            disposed = true;
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
}
