/*
 * Flattens an ElementSource's related objects into one ItemCollections: each object is resolved
 * through the shared TypeHandlerRegistry3 instance, and the primary items of each result are
 * appended in enumeration order.
 */
using System.Collections.Generic;

internal sealed class ElementCollector : IEntityConverter2
{
    public ItemCollections Convert(IIfcCollectionOwner owner)
    {
        ElementSource source = (ElementSource)owner;
        List<IRelatedItems> list = new List<IRelatedItems>();
        using (IEnumerator<IIfcRelatedObject> enumerator = source.__ncc5b113c91ec949e11eec7d7().GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                IIfcRelatedObject current = enumerator.Current;
                ItemCollections collections = TypeHandlerRegistry3.GetInstance().Resolve((IIfcCollectionOwner)current);
                // Objects the registry cannot resolve add nothing instead of failing.
                if (collections != null)
                {
                    list.AddRange(collections.GetPrimaryItems());
                }
            }
        }
        return new ItemCollections(list);
    }
}
