/*
 * Serves 64-bit pixel values from a buffer that is created only when first requested.
 * EnsureInitialized runs once: it asks the buffer factory for a long buffer covering the whole
 * size and pre-filled with the fill value. If that allocation runs out of memory, it builds a byte
 * buffer of width × height × 8 bytes holding the same value instead. After initialization, a
 * fallback buffer exists only when the factory buffer is null. ReleaseManaged disposes whichever
 * buffers exist, and subclasses supply Render and ReadLongValues.
 */
using System;

internal abstract class LazyDataSource : TileSourceBase, IArrayFilter, CopyStepBase, BufferProvider
{
    private readonly DataSource2 size;

    private readonly long fillValue;

    private ByteBuffer fallbackBuffer;
    private Buffer2<long> buffer;

    private bool initialized;

    /// <summary>
    /// The default fill is the transparent color's ARGB value, passed through Defaults3.Expand.
    /// </summary>
    protected LazyDataSource(DataSource2 size)
        : this(size, Defaults3.Expand(Color2.Transparent().ToArgb()))
    {
    }

    /// <summary>
    /// The base receives the expanded fill, while the raw fillValue is kept for building the lazy
    /// buffers.
    /// </summary>
    protected LazyDataSource(DataSource2 size, long fillValue)
        : base(size, Defaults3.Expand(fillValue))
    {
        this.size = size;
        this.fillValue = fillValue;
    }

    /// <summary>
    /// Reports 64 bits, which matches the long element type of both buffers.
    /// </summary>
    public override int GetBitDepth()
    {
        return 64;
    }

    /// <summary>
    /// Returns null when allocation failed; the data is then in GetFallbackBuffer2.
    /// </summary>
    public new Buffer2<long> IsDisposed()
    {
        EnsureInitialized();
        return buffer;
    }

    /// <summary>
    /// Returns null when the factory buffer was created successfully.
    /// </summary>
    public ByteBuffer GetFallbackBuffer2()
    {
        EnsureInitialized();
        return fallbackBuffer;
    }

    public DataSource2 GetDescriptor()
    {
        return size;
    }

    /// <summary>
    /// Either buffer may be null, because initialization never ran or took the other path, hence
    /// the checks.
    /// </summary>
    protected override void ReleaseManaged()
    {
        if (buffer != null)
        {
            buffer.Dispose();
        }

        if (fallbackBuffer != null)
        {
            fallbackBuffer.Dispose();
        }

        base.ReleaseManaged();
    }

    /// <summary>
    /// Returns null instead of throwing only for OutOfMemoryException; any other exception
    /// propagates.
    /// </summary>
    private static Buffer2<long> TryCreateBuffer(DataSource2 size, long value, BufferFactory3 factory)
    {
        Buffer2<long> result = null;
        try
        {
            result = factory.CreateBuffer<long>(new IntRect(PackedPoint.GetEmpty(), size), false, value);
        }
        catch (OutOfMemoryException)
        {
        }

        return result;
    }

    private static ByteBuffer CreateFallbackBuffer(int count, long value)
    {
        // The byte size is computed in long, so count × 8 does not overflow int. For example,
        // count 3 gives 24 bytes and three 8-byte writes.
        ByteBuffer result = ByteBufferFactory.Create((long)count * 8);
        result.Rewind();
        if (value != 0)
        {
            // BitConverter uses the machine's byte order for the repeated pattern.
            byte[] bytes = BitConverter.GetBytes(value);
            while (result.GetPosition() < result.GetLength())
            {
                result.Write(bytes, 0, 8);
            }

            // Rewinds after filling, so readers start at the first element.
            result.Rewind();
        }

        return result;
    }

    private void EnsureInitialized()
    {
        if (initialized)
        {
            return;
        }

        // The flag is set before allocating, so a throwing allocation is not attempted again on
        // later calls.
        initialized = true;
        buffer = TryCreateBuffer(size, fillValue, GetBufferFactory());
        if (buffer == null)
        {
            // The element count is the product of width and height, computed in int.
            int count = size.GetWidth() * size.GetHeight();
            fallbackBuffer = CreateFallbackBuffer(count, fillValue);
        }
    }

    public abstract override void Render(IntRect area, int[] destination, PackedPoint sourceOffset, PackedPoint destinationOffset);

    public abstract void ReadLongValues(IntRect area, long[] destination, PackedPoint sourceOffset, PackedPoint destinationOffset);
}
