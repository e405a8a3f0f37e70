/*
 * Gathers the primary items of every child of an owner into one collection. Each child's source is
 * resolved through the shared type handler registry, and any child whose resolution yields null is
 * skipped.
 */
using System.Collections.Generic;

internal sealed class DrawableCollector : IEntityConverter2
{
    public ItemCollections Convert(IIfcCollectionOwner owner)
    {
        // The cast throws InvalidCastException when the owner does not implement IChildCollection.
        var childCollection = (IChildCollection)owner;
        var relatedItems = new List<IRelatedItems>();
        foreach (var child in childCollection.GetChildren())
        {
            ItemCollections collections = TypeHandlerRegistry3.GetInstance().Resolve((IIfcCollectionOwner)child.GetSource());
            if (collections == null)
            {
                continue;
            }
            relatedItems.AddRange((IEnumerable<IRelatedItems>)collections.GetPrimaryItems());
        }

        return new ItemCollections(relatedItems);
    }
}
