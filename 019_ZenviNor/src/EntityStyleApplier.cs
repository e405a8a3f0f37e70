/*
 * Transforms, in place, the primary items the registry resolves for a profile's base: each item is
 * scaled by the summary's length or its default, then given the summary's X and Y axes with Z
 * fixed at (0, 0, 1), then offset by the summary vector, in that order. The modified list itself
 * is returned wrapped.
 */
using System.Collections.Generic;

internal sealed class EntityStyleApplier : IPrimitiveVisitor
{
    public ItemCollections Visit(IProfileDefinition definition)
    {
        IParentLink parentLink = (IParentLink)definition;
        List<IRelatedItems> list = TypeHandlerRegistry3.GetInstance().Resolve(parentLink.GetBase()).GetPrimaryItems();
        foreach (IObserverBase item in list)
        {
            double scale = AxisVectorHelper.ReadLengthOrDefault(parentLink.GetSummary());
            Vector34 xAxis = AxisVectorHelper.ReadXAxis(parentLink.GetSummary());
            Vector34 yAxis = AxisVectorHelper.ReadYAxis(parentLink.GetSummary());
            Vector34 offset = AxisVectorHelper.ReadVector(parentLink.GetSummary());
            item.Scale(scale);
            item.SetAxes(xAxis, yAxis, new Vector34(0.0, 0.0, 1.0));
            item.Add(offset);
        }
        return new ItemCollections(list);
    }
}
