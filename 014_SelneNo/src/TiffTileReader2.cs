/*
 * Abstract base for readers of tiled TIFF pixel data. It keeps the stream reader, the byte offset
 * to start from and the frame being processed. It derives buffer sizes from a rectangle and the
 * subclass's GetBytesPerSample.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.FileManagement;

#pragma warning disable 1591

internal abstract class TiffTileReader2 : SelneNo.DisposableObject, IPixelRowSink, IRegionInvalidator, IPixelSource
{
    protected readonly long StreamOffset;
    protected readonly TiffStreamReader Reader;
    protected readonly TiffImageFrame FrameInfo;
    private BufferPool2 memoryManager;

#pragma warning restore 1591

    protected TiffTileReader2( TiffStreamReader streamReader, long byteOffset, TiffImageFrame currentProcessPatch)
    {
        this.Reader = streamReader;
        this.StreamOffset = byteOffset;
        this.FrameInfo = currentProcessPatch;
        // The buffer pool is taken from the frame at construction, and MemoryMgr can replace it
        // afterwards.
        this.memoryManager = currentProcessPatch.Frame.GetMemoryManager();
    }

    /// <summary>
    /// Gets or sets the memory manager.
    /// </summary>
    /// <value>
    /// The memory manager.
    /// </value>
    public BufferPool2 MemoryMgr
    {
        get
        {
            return this.memoryManager;
        }

        set
        {
            this.memoryManager = value;
        }
    }

#pragma warning disable 1591

    public abstract void InvalidateRegion( Rectangle rectangle);

    public ulong GetRectangleByteCount( Rectangle rectangle)
    {
        // Height times the row size, multiplied in long before the cast: 3 rows of 10 columns at 4
        // bytes give 3 × 40 = 120 bytes.
        return ( ulong)( rectangle.Height * ( long)this.GetRowByteCount( rectangle));
    }

    public ulong GetRowByteCount( Rectangle rectangle)
    {
        return ( ulong)( rectangle.Width * ( long)this.GetBytesPerSample());
    }

    public abstract ulong GetBytesPerSample();

#pragma warning restore 1591
}
