/*
 * Builds drawing items from a product's representation and moves each one by the product's
 * placement. Each item is scaled first, then oriented by three axes, then translated.
 */
#pragma warning disable

internal sealed class PlacementConverter : IEntityConverter2
{public ItemCollections Convert(IIfcCollectionOwner owner)
    {
        // The owner must be an IIfcProduct or the cast throws. A null drawing node makes the
        // method return null.
        IIfcProduct product = (IIfcProduct)owner; IDrawingNode node = PropertyMapper2.BuildMap(product.GetRepresentation().GetShape());
        if (node == null)
        {
            return null;
        }
        System.Collections.Generic.List<IRelatedItems> items = node.GetItems();
        IIfcRelation placement = product.GetObjectPlacement() as IIfcRelation;
        // When the placement is not an IIfcRelation, the items are returned untransformed. Each
        // item must be an IObserverBase.
        if (placement != null)
        {
            foreach (IRelatedItems item in items)
            {
                IObserverBase observer = (IObserverBase)item;
                double scale = AxisVectorHelper.ReadLengthOrDefault(placement);
                Vector34 xAxis = AxisVectorHelper.ReadXAxis(placement);
                Vector34 yAxis = AxisVectorHelper.ReadYAxis(placement);
                Vector34 zAxis = VectorResolver.ResolveVector(placement);
                Vector34 offset = AxisVectorHelper.ReadVector(placement);
                observer.Scale(scale);
                observer.Orient(xAxis, yAxis, zAxis);
                observer.Translate(offset);
            }
        }
        return new ItemCollections(items);
    }
}
