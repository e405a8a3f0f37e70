/*
 * Typed wrapper over CollectionBase that appends TypedItemCollection entries and casts them back
 * when indexed.
 */
using System.Collections;

internal sealed class HandleCollection : CollectionBase
{
    public void AppendHandle(TypedItemCollection item)
    {
        base.List.Add(item);
    }

    public TypedItemCollection this[int index] => (TypedItemCollection)base.List[index];
}
