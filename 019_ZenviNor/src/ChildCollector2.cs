/*
 * Gathers the primary items of every child of a profile into one flat collection, in child order.
 */
using System.Collections.Generic;

internal sealed class ChildCollector2 : IPrimitiveVisitor
{
    /// <inheritdoc />
    public ItemCollections Visit(IProfileDefinition profile)
    {
        // The cast throws InvalidCastException if the profile lacks IIfcEntityIndex; no children
        // yields an empty collection.
        IIfcEntityIndex index = (IIfcEntityIndex)profile;
        List<IRelatedItems> items = new List<IRelatedItems>();
        foreach (IProfileDefinition child in index.__nbbe6d8ab0f65c89bd56a9157())
        {
            items.AddRange(TypeHandlerRegistry3.GetInstance().Resolve(child).GetPrimaryItems());
        }

        return new ItemCollections(items);
    }
}
