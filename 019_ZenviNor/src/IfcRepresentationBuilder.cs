/// <summary>
/// Turns an IFC container's geometry into a single drawing node. It first walks the placement chain
/// to get one offset and one basis. Each representation item is then mapped to a node, tagged from
/// the name map, given that basis, origin and range, and merged into the first node produced.
/// Returns null when the container has no geometry or when no item yields a node.
/// </summary>
internal static class IfcRepresentationBuilder
{
    public static IDrawingNode BuildRepresentation(IIfcEntityCollection collection, IIfcContainer container)
    {
        if (container.GetGeometry() == null)
        {
            return null;
        }
        Vector34 firstAxis = null;
        Vector34 secondAxis = null;
        // The axes start null and AccumulatePlacement fills them in through ref. Every item node
        // below therefore gets the same basis and origin.
        Vector34 offset = IfcRepresentationBuilder.AccumulatePlacement(container.GetPlacement() as IIfcReference, new Vector34(), ref firstAxis, ref secondAxis);
        IDrawingNode result = null;
        foreach (ILinkedItems current in container.GetGeometry().GetRepresentationItems())
        {
            IDrawingNode node = PropertyMapper2.BuildMap(current);
            if (node != null)
            {
                string value;
                if (collection.GetNameMap().TryGetValue(current.EntityLabel, out value))
                {
                    node.SetTag(value);
                }
                node.SetBasis(firstAxis, secondAxis);
                node.SetOrigin(offset);
                node.SetRange(container.GetGlobalId(), ReflectionPropertyHelper.GetTypeNameWithoutSuffix(container, collection.GetDefaultName(), false));
                // The first node becomes the result. Later nodes only add their items and children
                // to it, so their own tag, basis and range settings are not kept.
                if (result == null)
                {
                    result = node;
                }
                else
                {
                    result.AddItems(node.GetItems());
                    result.AddChildren(node.GetChildren());
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Recurses into the parent placement before handling the current one, so the outermost level
    /// is applied first. At each level, the location is transformed by the basis gathered so far
    /// and added to the offset. The basis is then combined with this level's position and
    /// direction.
    /// </summary>
    private static Vector34 AccumulatePlacement(IIfcReference reference, Vector34 offset, ref Vector34 firstAxis, ref Vector34 secondAxis)
    {
        if (reference != null)
        {
            IIfcReference parent;
            // Recursion stops at a null parent or at a reference whose parent is itself.
            if ((parent = (reference.GetReference() as IIfcReference)) != null && parent != reference)
            {
                offset = IfcRepresentationBuilder.AccumulatePlacement(parent, offset, ref firstAxis, ref secondAxis);
            }
            IIfcLinkedEntity linked;
            if ((linked = (reference.GetSelectValue().Value as IIfcLinkedEntity)) != null)
            {
                // The first three coordinates are taken as x, y and z.
                double num = linked.GetUnit().GetCoordinates()[0];
                double num2 = linked.GetUnit().GetCoordinates()[1];
                double num3 = linked.GetUnit().GetCoordinates()[2];
                Vector34 position = new Vector34(num, num2, num3);
                Vector3Math.ApplyBasisTransform(position, firstAxis, null, secondAxis);
                offset.Add(position);
                Vector3Math.MultiplyBasis(ref firstAxis, ref secondAxis, Vector3Converter.FromPosition(linked), Vector3Converter.FromDirection(linked));
            }
        }
        return offset;
    }
}
