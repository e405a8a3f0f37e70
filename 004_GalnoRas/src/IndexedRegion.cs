/*
 * Immutable pairing of an integer index with a rectangle, set once in the constructor and only
 * read afterwards.
 */
using System.Drawing;

internal sealed class IndexedRegion
{
    readonly int index;
    readonly Rectangle rect;

    public int GetIndex()
    {
        return index;
    }

    public Rectangle GetBounds()
    {
        return rect;
    }

    public IndexedRegion(
    int index, Rectangle rect)
    {
        this.index = index;
        this.rect = rect;
    }
}
