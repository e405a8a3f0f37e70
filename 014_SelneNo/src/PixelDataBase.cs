using SelneNo;

[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal abstract partial class PixelDataBase : TiffBaseDecoder, IPixelSource, System.IDisposable
{
    [Newtonsoft.Json.JsonProperty] private bool disposed;
    private BufferPool2 _memoryMgr;
    private EqualityStub _usage;

    [Newtonsoft.Json.JsonProperty]
    public BufferPool2 MemoryMgr
    {
        get { return _memoryMgr; }
        set => _memoryMgr = value;
    }

    [Newtonsoft.Json.JsonProperty]
    public EqualityStub Usage
    {
        get { return _usage; }
        set => _usage = value;
    }

    /// <summary>
    /// Adjusts the data.
    /// </summary>
    /// <param name="data">The data that should be adjusted.</param>
    /// <param name="indexedProcessor">The data fixer.</param>
    public abstract void ProcessRows(int[] data, Rectangle rectangle, IAdvancedBufferProcessor indexedProcessor);

    /// <summary>
    /// Adjusts the data.
    /// </summary>
    /// <param name="data">The data that should be adjusted.</param>
    /// <param name="indexedProcessor">The data fixer.</param>
    public virtual void ProcessRows(long[] data, Rectangle rectangle, IAdvancedBufferProcessor indexedProcessor)
    {
        // One buffer is reused for every row, so the int overload must copy anything it keeps
        // before the next row overwrites it.
        int[] linePixels = new int[rectangle.Width];

        Rectangle currentRectForLines = rectangle;
        currentRectForLines.Height = 1;

        // The row count comes from data.Length, not rectangle.Height. Each Width-sized slice
        // becomes one row, starting at rectangle.Y. A positive width is required, because i
        // advances by it.
        for (int i = 0; i < data.Length; i += rectangle.Width)
        {
            ArrayConverter.HandleOneItemFromLong(data, i, linePixels, 0, rectangle.Width);
            ProcessRows(linePixels, currentRectForLines, indexedProcessor);
            currentRectForLines.Y += 1;
        }
    }

    /// <summary>
    /// Releases all resources used by this <see cref="PixelDataBase"/> instance.
    /// </summary>
    public void Dispose()
    {
        Dispose(true);
        // Follows Dispose(true) so a finalizer, if one exists, is skipped once cleanup has run.
        System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Place to clear external resources.
    /// </summary>
    protected virtual void ReleaseResources()
    {
    }
}
