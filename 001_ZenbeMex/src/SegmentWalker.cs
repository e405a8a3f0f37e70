/// <summary>
/// Base class that walks layer items and tracks which of them were visited.
/// </summary>
internal abstract class SegmentWalker
{
    public abstract bool HitTest(IntRaster raster, BlockInfo block, int x, int y);

    public abstract void MarkRange(BlockInfo block, int start, int end);

    public SegmentWalker(LayerItem[] items, int count)
    {
        mItems = items;
        mCount = count;
        // One visited flag per item; only the first count items are tracked, even when the array
        // is longer.
        mVisited = new bool[count];
    }

    public virtual LayerItem[] GetSegments()
    {
        return mItems;
    }

    public virtual void ResetVisited()
    {
        // Clears the flags only; the finished flag is left as it is.
        for (int i = 0; i < mCount; i++)
            mVisited[i] = false;
    }

    protected internal LayerItem[] mItems;
    protected internal int mCount;
    protected internal bool[] mVisited;
    protected internal bool mFinished;
}
