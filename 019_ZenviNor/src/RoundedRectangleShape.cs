using System.Collections.Generic;

/// <summary>
/// Builds the profile's outline from six values on its bounding box as six pieces appended in
/// order. Four BuildArcLeft pieces each run between two given points, and two BuildArcBottom pieces
/// are each given a point, a size (minZ, then maxZ) and the angle spans 0 to 90 and 180 to 270.
/// </summary>
internal sealed class RoundedRectangleShape : CurveBuilderBase
{
    public override ItemCollections Visit(IProfileDefinition profile)
    {
        double minX = ((IBoundingBoxProvider)profile).GetMinX();
        double maxX = ((IBoundingBoxProvider)profile).GetMaxX();
        double minY = ((IBoundingBoxProvider)profile).GetMinY();
        double maxY = ((IBoundingBoxProvider)profile).GetMaxY();
        double minZ = ((IBoundingBoxProvider)profile).GetMinZ();
        double maxZ = ((IBoundingBoxProvider)profile).GetMaxZ();

        // The first piece starts at (-minY/2, -minX/2) and the last ends at (minY/2, minX/2), so
        // for minX 10 and minY 4 they are (-2, -5) and (2, 5).
        var startX = -minY / 2;
        var startY = -minX / 2;
        var verts = new List<IRelatedItems>();
        verts.AddRange(BuildArcLeft(((IBoundingBoxProvider)profile), startX, startY, startX, startY + minX - maxY - minZ, 0, 0));
        verts.AddRange(BuildArcBottom(((IBoundingBoxProvider)profile), startX - minZ, startY + minX - maxY - minZ, minZ, 0, 90, 0, 0));
        verts.AddRange(BuildArcLeft(((IBoundingBoxProvider)profile), startX - minZ, startY + minX - maxY, startX - maxX + maxZ, startY + minX - maxY, 0, 0));
        verts.AddRange(BuildArcBottom(((IBoundingBoxProvider)profile), startX - maxX + maxZ, startY + minX - maxY + maxZ, maxZ, 180, 270, 0, 0));
        verts.AddRange(BuildArcLeft(((IBoundingBoxProvider)profile), startX - maxX, startY + minX - maxY + maxZ, startX - maxX, startY + minX, 0, 0));
        verts.AddRange(BuildArcLeft(((IBoundingBoxProvider)profile), startX - maxX, startY + minX, startX + minY, startY + minX, 0, 0));
        return new ItemCollections(verts);
    }
}
