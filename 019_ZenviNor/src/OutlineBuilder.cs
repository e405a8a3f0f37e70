/*
 * Builds the outline of an I-shaped section as twelve lines and four fillet arcs: bottom and top
 * flanges of full width, a web centered between them, and a quarter arc at each web-to-flange
 * corner. GetX gives the overall width, GetDepth the height, GetZ the flange thickness, GetWidth
 * the web thickness and GetHeight the fillet radius, all offset by the position.
 */
using System.Collections.Generic;

/// <summary>
/// Builds the outline of a profile from line segments and fillet arcs.
/// </summary>
internal sealed class OutlineBuilder : IPrimitiveVisitor
{
    public ItemCollections Visit(IProfileDefinition definition)
    {
        // The definition must also be an IDimensionalEntity, or this cast throws.
        var profile = (IDimensionalEntity) definition;
        var segments = new List<IRelatedItems>();

        double xpos = profile.GetX();
        double height = profile.GetDepth();
        double flange = profile.GetZ();
        double web = profile.GetWidth();
        double radius = profile.GetHeight();
        double x = profile.GetPositionX();
        double y = profile.GetPositionY();

        // Lines run around the outline from the bottom-left corner, but the arcs are appended
        // after them, so list order is not a continuous walk.
        segments.Add(new LineSegment4(x, y, x, y + flange));
        segments.Add(new LineSegment4(x, y + flange, x + (xpos - web) / 2 - radius, y + flange));

        segments.Add(new LineSegment4(x + (xpos - web) / 2, y + flange + radius, x + (xpos - web) / 2, y + height - flange - radius));

        segments.Add(new LineSegment4(x + (xpos - web) / 2 - radius, y + height - flange, x, y + height - flange));

        segments.Add(new LineSegment4(x, y + height - flange, x, y + height));
        segments.Add(new LineSegment4(x, y + height, x + xpos, y + height));
        segments.Add(new LineSegment4(x + xpos, y + height, x + xpos, y + height - flange));
        segments.Add(new LineSegment4(x + xpos, y + height - flange, x + (xpos + web) / 2 + radius, y + height - flange));
        segments.Add(new LineSegment4(x + (xpos + web) / 2, y + height - flange - radius, x + (xpos + web) / 2, y + flange + radius));
        segments.Add(new LineSegment4(x + (xpos + web) / 2 + radius, y + flange, x + xpos, y + flange));
        segments.Add(new LineSegment4(x + xpos, y + flange, x + xpos, y));
        segments.Add(new LineSegment4(x + xpos, y, x, y));

        // With width 100, web 6, flange 10 and radius 5 the web face sits at x 47 and this centre
        // at (42, 15); angles 270 to 360 reach (42, 10) and (47, 15), the ends of the adjoining
        // lines.
        segments.Add(new ArcGeometry5(x + (xpos - web) / 2 - radius, y + flange + radius, radius, 270, 360));
        segments.Add(new ArcGeometry5(x + (xpos - web) / 2 - radius, y + height - flange - radius, radius, 0, 90));
        segments.Add(new ArcGeometry5(x + (xpos + web) / 2 + radius, y + height - flange - radius, radius, 90, 180));
        segments.Add(new ArcGeometry5(x + (xpos + web) / 2 + radius, y + flange + radius, radius, 180, 270));
        var result = new ItemCollections(segments);

        return result;
    }
}
