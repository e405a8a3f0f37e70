/*
 * Typed list of BoundsBase items over CollectionBase, with typed adder and indexer.
 */
using System.Collections;

internal sealed class TagCollection : CollectionBase
{
    public TagCollection()
    {
    }

    public void Add(BoundsBase bounds)
    {
        base.List.Add(bounds);
    }

    public BoundsBase this[int index] => (BoundsBase)base.List[index];
}
