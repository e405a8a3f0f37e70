/*
 * Enumerable list of BlockParameters with a fixed scale that defaults to 1. Both enumerators hand
 * out the list's own enumerator, and position and count start at zero.
 */
using System.Collections;
using System.Collections.Generic;

internal sealed class ItemCollection : IEnumerable<BlockParameters>
{
    int position;
    int count;
    readonly List<BlockParameters> items;
    readonly float scale;
    public ItemCollection() : this(1)
    {
    }
    
    public ItemCollection(float scale)
    {
        items = new List<BlockParameters>();
        this.scale = scale;
    }
    public IEnumerator<BlockParameters> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
