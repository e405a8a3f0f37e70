/*
 * Builds a profile outline from eight dimensions of the element. It chains five BuildArcUp
 * segments end to end, adds one BuildArcRight with 90 and 180 as its last angle-like arguments,
 * and adds two straight lines. All of these are collected into one ItemCollections.
 */
using System.Collections.Generic;

internal sealed class OutlineGeometryBuilder : CurveBuilderBase
{
    public override ItemCollections Visit(IProfileDefinition element)
    {
        IBoundedElement frustum = (IBoundedElement)element;
        List<IRelatedItems> pts = new List<IRelatedItems>();

        double topLength = frustum.GetLength();
        double width = frustum.GetWidth();
        double topWidth = frustum.GetHeight();
        double height = frustum.GetThickness();
        double nWidth = frustum.GetElevation();
        double nTopWidth = frustum.GetOffset();
        double topOffset = frustum.GetRadius();
        double trueWidth = frustum.GetAngle();

        pts.AddRange(this.BuildArcUp(frustum, 0, 0, 0, topOffset, topWidth));
        // Each BuildArcUp call starts at the previous call's end point; this one begins at (0,
        // topOffset), where the first ended.
        pts.AddRange(this.BuildArcUp(frustum, 0, topOffset, (topWidth - nTopWidth) / 2, trueWidth, topWidth));
        // (topWidth - nTopWidth) / 2 is the shared inset; with topWidth 10 and nTopWidth 4 it
        // gives 3.
        pts.AddRange(this.BuildArcUp(frustum, (topWidth - nTopWidth) / 2, trueWidth, (topWidth - nTopWidth) / 2, topLength - height, topWidth));
        pts.AddRange(this.BuildArcUp(frustum, (topWidth - nTopWidth) / 2, topLength - height, 0, topLength - nWidth, topWidth));
        pts.AddRange(this.BuildArcUp(frustum, 0, topLength - nWidth, 0, topLength - width, topWidth));
        pts.AddRange(this.BuildArcRight(frustum, width, topLength - width, width, 90, 180, topWidth));
        pts.Add(this.CreateLine(frustum, 0, 0, topWidth, 0));
        pts.Add(this.CreateLine(frustum, width, topLength, topWidth - width, topLength));

        return new ItemCollections(pts);
    }
}
