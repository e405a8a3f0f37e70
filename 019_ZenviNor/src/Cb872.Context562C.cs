/*
 * Abstract base for writers that receive tile rectangles through SetBounds. It stores a
 * RasterCanvas and a slot index for subclasses, which must implement CanFinish and Flush.
 */
using ZenviNor;

internal abstract class TileWriterBase : IBoundsAware
{
    protected readonly RasterCanvas context;

    protected readonly int slotIndex;

    internal abstract bool CanFinish();

    public abstract void SetBounds(Rectangle rectangle);

    internal abstract void Flush();

    protected TileWriterBase(RasterCanvas context, int slotIndex)
    {
        this.context = context;
        this.slotIndex = slotIndex;
    }
}
