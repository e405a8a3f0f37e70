/*
 * Builds an outline for a profile from the numbers its IBounds view reports: it reads the extents,
 * width, height and depth, derives a slant offset and two starting offsets, then appends, in a
 * fixed order, three BuildArcDown pieces, two BuildArcTop pieces and two CreateLine pieces from
 * the base class. The result wraps them in one ItemCollections.
 */
using System;

[System.Reflection.Obfuscation(Exclude = true, Feature = "renaming")]
internal sealed class SectionOutlineBuilder : CurveBuilderBase
{
    public override ItemCollections Visit(IProfileDefinition profile)
    {
        // The profile must also implement IBounds, or this cast throws InvalidCastException before
        // anything is built.
        IBounds bounds = (IBounds)profile;
        var head = new System.Collections.Generic.List<IRelatedItems>();
        double minX = bounds.GetMinX();
        double minY = bounds.GetMinY();
        double maxX = bounds.GetMaxX();
        double maxY = bounds.GetMaxY();
        double y;
        double z;
		double width = bounds.GetWidth();
		double height = bounds.GetHeight();
        double x;
		double depth = bounds.GetDepth();
        // Depth is treated as degrees and converted to radians for Math.Tan. Example: depth 45,
        // minY 10, height 2, maxX 5 and width 1 give -(10 - 2 - 5 - 1) = -2, and tan of 45 degrees
        // is about 1, so x is about -2.
        x = -(minY - height - maxX - width) * System.Math.Tan(depth * Math.PI / 180);
        y = -minY / 2.0;
        z = -minX / 2.0;
        head.AddRange(BuildArcDown(bounds, y, z
            , y + minY, z
            , 0));
        head.AddRange(BuildArcTop(bounds, y + maxX + width, z + maxY + width, width
                                  , 180, 270
                                 , 0));


        head.AddRange(BuildArcDown(bounds, y + maxX + width, z + maxY
                                 , y + minY - height, z + maxY + x
                                 , 0));
        head.AddRange(BuildArcTop(bounds, y + minY - height, z + maxY + x - height, height
                                  , 0, 90
                                 , 0));

        head.AddRange(BuildArcDown(bounds, y + minY, z
                                 , y + minY, z + maxY + x - height
                                 , 0));
      
        head.Add(CreateLine(bounds, y, z
                                 , y, z + minX));
		head.Add(CreateLine(bounds, y + maxX, z + maxY + width
                                  , y + maxX, z + minX - maxY - width));

		return new ItemCollections(head);
    }
}
