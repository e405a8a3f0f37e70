using SelneNo;

/// <summary>
/// Base for byte-size calculations. The owner tracker is only stored and returned here.
/// </summary>
internal abstract class PixelStrideBase : IRectangleStatistics, IPixelSource, IDisposableRaster
{
    private MemoryTracker _pixelLoader;
    
    protected PixelStrideBase()
    {
    }

    protected PixelStrideBase(MemoryTracker pixelLoader)
    {
        SetOwner(pixelLoader);
    }

    public MemoryTracker GetOwner()
    {
        return _pixelLoader;
    }

    public void SetOwner(MemoryTracker value)
    {
        _pixelLoader = value;
    }


    ///<summary>Calculates and returns the bytes count per pixel.</summary>
    ///<returns>Bytes count per pixel.</returns>
    public abstract ulong GetTotalSize();

    public abstract void Process(Rectangle area);

    ///<summary>Calculates and returns the bytes count of one row of the specified rectangle.</summary>
    ///<param name="area">Pixels rectangle.</param>
    ///<returns>Bytes count of one row of the specified rectangle.</returns>
    public ulong GetRectangleOffset(Rectangle area)
    {
        // Bytes per pixel times width. For example, 4 bytes times 100 pixels gives 400 bytes per
        // row.
        return GetTotalSize() * (ulong)area.Width;
    }
    
    /// <summary>
    /// Calculates the size of the specified rectangle.
    /// </summary>
    /// <param name="area">The rectangle.</param>
    public ulong GetRectangleSize(Rectangle area)
    {
        // Row bytes times height. For example, 400 times 50 gives 20000 bytes. The results are
        // unsigned, so negative sizes wrap around.
        return GetRectangleOffset(area) * (ulong)area.Height;
    }
}
