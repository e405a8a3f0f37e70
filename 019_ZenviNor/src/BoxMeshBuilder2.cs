/*
 * Builds an eight-segment wireframe from the owner's profile width, height and depth: four edges
 * of a width-by-height rectangle in the z=0 plane, then four edges from its corners to one apex
 * above it. The owner is cast to IIfcProfileEntity, so an owner of any other type throws
 * InvalidCastException.
 */
using System.Collections.Generic;

internal sealed class BoxMeshBuilder2 : IEntityConverter2
{
    public ItemCollections Convert(IIfcCollectionOwner owner)
    {
        IIfcProfileEntity profile = (IIfcProfileEntity)(object)owner;
        List<IRelatedItems> segments = new List<IRelatedItems>();
        double width = profile.GetProfileWidth();
        double height = profile.GetProfileHeight();
        double depth = profile.GetProfileDepth();

        segments.Add(new LineSegment4(0, 0, 0, width, 0, 0));
        segments.Add(new LineSegment4(0, 0, 0, 0, height, 0));
        segments.Add(new LineSegment4(0, height, 0, width, height, 0));
        segments.Add(new LineSegment4(width, height, 0, width, 0, 0));
        // The apex is the rectangle's centre raised by depth; width 4, height 2 and depth 3 give
        // (2, 1, 3).
        segments.Add(new LineSegment4(0, 0, 0, width / 2, height / 2, depth));
        segments.Add(new LineSegment4(width, 0, 0, width / 2, height / 2, depth));
        segments.Add(new LineSegment4(0, height, 0, width / 2, height / 2, depth));
        segments.Add(new LineSegment4(width, height, 0, width / 2, height / 2, depth));
        ItemCollections result = new ItemCollections(segments);

        return result;
    }
}
