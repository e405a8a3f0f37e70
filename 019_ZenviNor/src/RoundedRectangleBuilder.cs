/*
 * Traces a closed outline made of six straight edges and three quarter arcs. The outline has a
 * full-height left edge, a full-width bottom edge, two legs of the given thickness whose outer
 * ends are rounded by edgeRadius, and an inner corner rounded by filletRadius. Each dimension
 * comes from a differently named getter on the profile.
 */
using System.Collections.Generic;

internal sealed class RoundedRectangleBuilder : IPrimitiveVisitor
{
    public ItemCollections Visit(IProfileDefinition profile)
    {
        // The cast throws InvalidCastException when the profile does not implement IPlanarSpan.
        IPlanarSpan shape = (IPlanarSpan)profile;
        List<IRelatedItems> items = new List<IRelatedItems>();

        double depth = shape.GetStartX();
        double edgeRadius = shape.GetStartY();
        double filletRadius = shape.GetEndX();
        double thickness = shape.GetEndY();
        double width = shape.GetRadius();

        // The bounding box is centred on the profile position. For example, a position of (0,0)
        // with width 100 and depth 80 gives left -50 and bottom -40.
        double left = shape.GetPositionX() - width / 2d;
        double bottom = shape.GetPositionY() - depth / 2d;

        items.Add(new LineSegment4(left, bottom, left, bottom + depth));
        items.Add(new LineSegment4(left, bottom, left + width, bottom));
        // Each straight edge stops edgeRadius or filletRadius short of its corner, so it meets the
        // matching arc end. With thickness 10 and edgeRadius 2, the top edge ends 8 units from the
        // left side.
        items.Add(new LineSegment4(left, bottom + depth, left + thickness - edgeRadius, bottom + depth));
        items.Add(new LineSegment4(left + width, bottom, left + width, bottom + thickness - edgeRadius));
        items.Add(new LineSegment4(left + thickness, bottom + depth - edgeRadius, left + thickness, bottom + thickness + filletRadius));
        items.Add(new LineSegment4(left + thickness + filletRadius, bottom + thickness, left + width - edgeRadius, bottom + thickness));
        items.Add(new ArcGeometry5(left + thickness - edgeRadius, bottom + depth - edgeRadius, edgeRadius, 0d, 90d));
        items.Add(new ArcGeometry5(left + width - edgeRadius, bottom + thickness - edgeRadius, edgeRadius, 0d, 90d));
        items.Add(new ArcGeometry5(left + thickness + filletRadius, bottom + thickness + filletRadius, filletRadius, 180d, 270d));

        return new ItemCollections(items);
    }
}
