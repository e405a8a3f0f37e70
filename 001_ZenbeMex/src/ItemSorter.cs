/*
 * Builds one ShapeApplierBase per node and returns them ordered by their DefaultPropertyValue key,
 * keeping at most one applier per key.
 */
using System.Collections.Generic;

static class ItemSorter
{
    internal static System.Collections.Generic.ICollection<ShapeApplierBase> SelectOrdered(IList<ElementNode3> nodes, IThemeResolver resolver)
    {
        // Null or empty input gives a new empty list.
        if (nodes == null || nodes.Count == 0)
        {
            return new List<ShapeApplierBase>();
        }
        var selected = new SortedList<DefaultPropertyValue, ShapeApplierBase>();
        foreach (var node in nodes)
        {
            var applier = NodeFactory.Create(node, resolver);
            // Null appliers and those whose default value is 0 are left out.
            if (applier == null || (int)applier.GetDefaultValue() == 0)
            {
                continue;
            }
            if (selected.ContainsKey(applier.GetDefaultValue()))
            {
                // On a key clash the earlier applier stays, unless the new node's ahsx() is
                // (NodeKind3)11, in which case the new one replaces it.
                if (ShouldKeepExisting(node))
                {
                    continue;
                }
                selected.Remove(applier.GetDefaultValue());
            }
            selected.Add(applier.GetDefaultValue(), applier);
        }
        return selected.Values;
    }
    private static bool ShouldKeepExisting(ElementNode3 node)
    {
        return node.ahsx() != (NodeKind3)11;
    }
}
