/*
 * Builds the geometry for a profile as one arc at the profile's placed X/Y position with its width
 * and height, swept from 0 to 360 as a full ellipse.
 */
using System.Collections.Generic;

internal sealed class ArcGeometryFactory : IPrimitiveVisitor
{
    public ItemCollections Visit(IProfileDefinition profile)
    {
        // The profile must also implement IPlacedEntity, otherwise this cast throws
        // InvalidCastException.
        IPlacedEntity placed = (IPlacedEntity)profile;
        List<IRelatedItems> items = new List<IRelatedItems>();
        items.Add(new ArcGeometry5(placed.GetPositionX(), placed.GetPositionY(), placed.Width(), placed.Height(), 0d, 360d));
        return new ItemCollections(items);
    }
}
