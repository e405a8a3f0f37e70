/*
 * Immutable pair of an integer index and a Rectangle, both fixed at construction and returned by
 * getters.
 */
using System.Drawing;

internal sealed class IndexedBounds
{
    private readonly int mIndex;
    private readonly Rectangle mBounds;

    public IndexedBounds(int index, Rectangle bounds)
    {
        mIndex = index;
        mBounds = bounds;
    }

    public int GetIndex()
    {
        return mIndex;
    }

    public Rectangle GetBounds()
    {
        return mBounds;
    }
}
