/*
 * Casts the owner to IMeasurableEntity2, which throws if it is not one, and wraps its minimum,
 * maximum and measure in one ArcGeometry5 with fixed trailing arguments 0.0 and 360.0.
 */
using System.Collections.Generic;

internal sealed class ArcCurveBuilder : IEntityConverter2
{
    public ItemCollections Convert(IIfcCollectionOwner owner)
    {
        IMeasurableEntity2 obj = (IMeasurableEntity2)owner;
        ItemCollections obj2 = new ItemCollections(new List<IRelatedItems>
        {
            (IRelatedItems)new ArcGeometry5(obj.GetMinimum(), obj.GetMaximum(), obj.GetMeasure(), 0.0, 360.0)
        });
        return obj2;
    }
}
