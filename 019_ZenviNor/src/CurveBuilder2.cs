/*
 * Turns an IIfcPairSource chain into item collections by walking primary links recursively. At
 * each level, a secondary that resolves to a non-empty item list adds a GroupNode to one shared
 * children list, outer levels first. The walk stops when a primary value is a collection owner;
 * its resolved items, or an empty list if nothing resolves, form the returned node, which holds
 * all gathered children.
 */
using System.Collections.Generic;

internal sealed class CurveBuilder2 : IEntityConverter2
{
    public ItemCollections Convert(IIfcCollectionOwner source)
    {
        IDrawingNode node = BuildNode((IIfcPairSource)source, new List<IDrawingNode>());
        return new ItemCollections(node.GetItems(), node.GetChildren());
    }

    private static IDrawingNode BuildNode(IIfcPairSource source, List<IDrawingNode> children)
    {
        var value = source.GetPrimary();

        var threshold = source.GetSecondary();
        if (threshold != null)
        {
            var pelvilia = TypeHandlerRegistry3.GetInstance().Resolve((IIfcCollectionOwner)threshold.Value);
            if (pelvilia != null)
            {
                if (pelvilia.GetPrimaryItems() != null && pelvilia.GetPrimaryItems().Count > 0)
                {
                    children.Add(new GroupNode(pelvilia.GetPrimaryItems()));
                }
            }
        }

        if (value.Value is IIfcCollectionOwner)
        {
            var collections = TypeHandlerRegistry3.GetInstance().Resolve((IIfcCollectionOwner)value.Value);
            var list = new List<IRelatedItems>();
            if (collections != null)
                list = collections.GetPrimaryItems();

            var variable3 = new GroupNode(list);
            variable3.SetChildren(children);
            return variable3;
        }
        else
            return BuildNode((IIfcPairSource)value.Value, children);
    }
}
