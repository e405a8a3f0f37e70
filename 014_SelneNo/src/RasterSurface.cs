internal abstract class RasterSurface : IPixelRowSink, IRegionInvalidator, IPixelSource
{
    private BufferPool2 mMemoryMgr;

    public abstract void __ncde202f9ef21f9d6f31775b1(SelneNo.Rectangle p0);

    public abstract ulong GetBytesPerPixel();

    protected RasterSurface(BufferPool2 memoryMgr)
    {
        MemoryMgr = memoryMgr;
    }

    public BufferPool2 MemoryMgr
    {
        get
        {
            return mMemoryMgr;
        }
        set
        {
            mMemoryMgr = value;
        }
    }

    /// <summary>
    /// Calculates the size of a single row of pixels for the specified rectangle.
    /// </summary>
    public ulong GetStride(SelneNo.Rectangle rectangle)
    {
        long stride = (long)GetBytesPerPixel() * rectangle.Width;

        return (ulong)stride;
    }

    /// <summary>
    /// Calculates the total memory size required for the specified rectangle.
    /// </summary>
    public ulong GetDataSize(SelneNo.Rectangle rectangle)
    {
        long size = (long)GetStride(rectangle) * rectangle.Height;

        return (ulong)size;
    }
}
