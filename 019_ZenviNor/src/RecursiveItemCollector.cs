/*
 * Starts from the primary items of the base conversion, then appends the primary items of each
 * closed-shell child, resolved through the shared TypeHandlerRegistry3 instance. The owner must
 * implement IIfcCollectionOwner2, or the cast throws.
 */
using System.Collections.Generic;

internal sealed class RecursiveItemCollector : EntityConverter3
{
    public override ItemCollections Convert(IIfcCollectionOwner owner)
    {
        IIfcCollectionOwner2 collectionOwner = (IIfcCollectionOwner2)owner;
        List<IRelatedItems> list = base.Convert(collectionOwner).GetPrimaryItems();
        foreach (ClosedShellItem item in collectionOwner.__n7080458d536add1ecd873237())
        {
            list.AddRange(TypeHandlerRegistry3.GetInstance().Resolve((IIfcCollectionOwner)item).GetPrimaryItems());
        }
        return new ItemCollections(list);
    }
}
