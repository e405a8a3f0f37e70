/*
 * Turns the four corners from CornerQuadBase into four line segments, in the order top, right,
 * bottom, left. Each segment ends where the next begins. When HasArea is false the result is an
 * empty array.
 */
using System;

/// <summary>Builds the four edges of a rectangle from its corners.</summary>
[Serializable]
internal class RectangleEdgeBuilder : CornerQuadBase
{
    public override LinePoints[] GetEdges()
    {
        if (!this.HasArea())
        {
            return new LinePoints[0];
        }

        LinePoints[] edges = new LinePoints[4];
        edges[0] = new LineSegmentShape(this.GetTopLeft(), this.GetTopRight());
        edges[1] = new LineSegmentShape(this.GetTopRight(), this.GetBottomRight());
        edges[2] = new LineSegmentShape(this.GetBottomRight(), this.GetBottomLeft());
        edges[3] = new LineSegmentShape(this.GetBottomLeft(), this.GetTopLeft());
        return edges;
    }
}
