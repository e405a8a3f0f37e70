/*
 * Turns a profile, read as an IBoundingVolume, into an outline: nine bounding values feed two
 * tangent-based offsets, and the result collects six segment groups from BuildArcUp and
 * BuildArcRight in turn, then two single CreateLine segments, in that order.
 */
using System;
using System.Collections.Generic;

internal sealed class SectionOutlineBuilder2 : CurveBuilderBase
{
    public override ItemCollections Visit(IProfileDefinition profile)
    {
        // Throws InvalidCastException if the profile does not implement IBoundingVolume.
        IBoundingVolume volume = (IBoundingVolume)profile;
        List<IRelatedItems> list = new List<IRelatedItems>();
        double minX = volume.GetMinX();
        double maxX = volume.GetMaxX();
        double minY = volume.GetMinY();
        double maxY = volume.GetMaxY();
        double minZ = volume.GetMinZ();
        double maxZ = volume.GetMaxZ();
        double width = volume.GetWidth();
        double height = volume.GetHeight();
        double depth = volume.GetDepth();
        // Height and depth are taken as degrees. Example: maxX 10, minY 4, minZ 1, maxZ 1 and
        // height 45 give rise (3 - 1 - 1) times tan 45°, about 1.
        double rise = ((maxX - minY) / 2.0 - minZ - maxZ) * Math.Tan(height * Math.PI / 180.0);
        double shift = (minX - maxY - minZ - width) * Math.Tan(depth * Math.PI / 180.0);
        // left and bottom are minus half of maxX and minus half of minX, the origin the first
        // segment starts from.
        double left = (0.0 - maxX) / 2.0;
        double bottom = (0.0 - minX) / 2.0;
        list.AddRange(BuildArcUp(volume, left, bottom + minX, left, bottom + minX - (maxY - maxZ) + rise, 0.0));
        list.AddRange(BuildArcRight(volume, left + maxZ, bottom + minX - (maxY - maxZ) + rise, maxZ, 180.0, 270.0, 0.0));
        list.AddRange(BuildArcUp(volume, left + maxZ, bottom + minX - maxY + rise, (0.0 - minY) / 2.0 - minZ, bottom + minX - maxY, 0.0));
        list.AddRange(BuildArcRight(volume, (0.0 - minY) / 2.0 - minZ, bottom + minX - maxY - minZ, minZ, 0.0, 90.0, 0.0));
        list.AddRange(BuildArcUp(volume, (0.0 - minY) / 2.0, bottom + minX - maxY - minZ, (0.0 - minY) / 2.0 + shift, bottom + width, 0.0));
        list.AddRange(BuildArcRight(volume, (0.0 - minY) / 2.0 + width + shift, bottom + width, width, 180.0, 270.0, 0.0));
        list.Add(CreateLine(volume, (0.0 - minY) / 2.0 + width + shift, bottom, minY / 2.0 - width - shift, bottom));
        list.Add(CreateLine(volume, left, bottom + minX, left + maxX, bottom + minX));
        return new ItemCollections(list);
    }
}
