/*
 * Base for 32-bit tile sources that render regions of a DataSource2 and own a pixel buffer created
 * on first use. Both buffer getters call EnsureAllocated. It tries the configured BufferFactory3,
 * and when that fails falls back to a ByteBuffer of four bytes per pixel filled with the fill
 * value. After the first access at most one of the two buffers is set, and both are disposed with
 * the object.
 */
using System;

internal abstract class TileSourceBase : DisposableBase, CopyStepBase, BufferProvider
{
    private readonly DataSource2 source;
    private readonly int fillValue;
    private ByteBuffer fallbackBuffer;
    private Buffer2<int> buffer;
    private bool allocated;
    private BufferFactory3 bufferFactory;

    public virtual int GetBitDepth()
    {
        return 32;
    }

    /// <summary>
    /// Returns null when allocation fell back to the byte buffer returned by GetFallbackBuffer.
    /// </summary>
    public new Buffer2<int> IsDisposed()
    {
        EnsureAllocated();
        return buffer;
    }

    public ByteBuffer GetFallbackBuffer()
    {
        EnsureAllocated();
        return fallbackBuffer;
    }

    public DataSource2 GetSource()
    {
        return source;
    }

    // Abstract hooks
    public abstract void Render(IntRect bounds, int[] destination, PackedPoint sourceOrigin, PackedPoint destinationOrigin);

    public BufferFactory3 GetBufferFactory()
    {
        return bufferFactory;
    }

    public void SetBufferFactory(BufferFactory3 d)
    {
        bufferFactory = d;
    }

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

    protected TileSourceBase(DataSource2 ctx) : this(ctx, Color2.Transparent().ToArgb())
    {
    }

    protected TileSourceBase(DataSource2 ctx, int offset)
    {
        source = ctx;
        fillValue = offset;
    }

    private static Buffer2<int> TryAllocateBuffer(DataSource2 context, int capacity, BufferFactory3 factory)
    {
        Buffer2<int> result = null;
        try
        {
            result = factory.g<int>(new IntRect(PackedPoint.GetEmpty(), context), false, capacity);
        }
        catch (OutOfMemoryException)
        {
        }

        return result;
    }

    private static ByteBuffer CreateFilledBuffer(int capacity, int fill)
    {
        // The byte count is computed as a long so that, for example, 600,000,000 pixels give
        // 2,400,000,000 bytes without int overflow.
        ByteBuffer buffer = ByteBufferFactory.d((long)capacity * 4);
        buffer.sziFv();
        // A fill of 0 skips the loop. Otherwise the four BitConverter bytes of the fill are
        // written repeatedly, in the platform's byte order.
        if (fill != 0)
        {
            byte[] fillBytes = BitConverter.GetBytes(fill);
            while (buffer.sziFd() < buffer.sziFv())
            {
                buffer.sziFd(fillBytes, 0, 4);
            }

            buffer.sziFv();
        }

        return buffer;
    }

    private void EnsureAllocated()
    {
        if (allocated)
        {
            return;
        }

        // The flag is set before the attempt, so allocation is tried only once even if it fails.
        // The factory must be set through SetBufferFactory first: with a null factory the call
        // throws NullReferenceException, which is not caught.
        allocated = true;
        buffer = TryAllocateBuffer(source, fillValue, GetBufferFactory());
        if (buffer == null)
        {
            int capacity = source.GetWidth() * source.v();
            fallbackBuffer = CreateFilledBuffer(capacity, fillValue);
        }
    }
}
