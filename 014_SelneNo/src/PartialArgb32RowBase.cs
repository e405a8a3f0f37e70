/// <summary>
/// Serves rectangles of pixels through a loader. Process asks the subclass for an int buffer for
/// the rectangle and passes it to the loader together with the rectangle's top-left corner and its
/// Right/Bottom corner. Sizes scale GetTotalSize by width, then by height: a 10×4 rectangle with a
/// total size of 4 gives an offset of 40 and a size of 160.
/// </summary>
internal abstract class PartialArgb32RowBase : IRectangleStatistics, IPixelSource, IDisposableRaster
{ private readonly SelneNo.IPartialArgb32PixelLoader loader; 
    private readonly MemoryTracker memoryTracker; 
    public PartialArgb32RowBase(SelneNo.IPartialArgb32PixelLoader loader, MemoryTracker memoryTracker)
    {
        this.loader = loader;
        this.memoryTracker = memoryTracker;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public MemoryTracker Options()
    {
        return this.memoryTracker;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void Options(MemoryTracker value)
    {
        throw new System.NotSupportedException();
    }
    public void Process(SelneNo.Rectangle rectangle)
    {
        this.loader.Process(rectangle, this.GetPixelBuffer(rectangle), rectangle.Location, new SelneNo.Point(rectangle.Right, rectangle.Bottom));
    }
    public ulong GetRectangleSize(SelneNo.Rectangle rectangle)
    {
        return (ulong)rectangle.Height * this.GetRectangleOffset(rectangle);
    }
    public ulong GetRectangleOffset(SelneNo.Rectangle rectangle)
    {
        return (ulong)rectangle.Width * this.GetTotalSize();
    }
    public abstract ulong GetTotalSize();
    protected abstract int[] GetPixelBuffer(SelneNo.Rectangle rectangle); }
