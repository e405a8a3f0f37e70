/*
 * Extends IRegionQuery<FloatingObject> with replacing its items from a read-only collection and
 * clearing them.
 */
using System.Collections.Generic;

internal interface IItemCollection : IRegionQuery<FloatingObject>
{
    void SetItems(System.Collections.Generic.IReadOnlyCollection<FloatingObject> items);
    void ClearItems();
}
