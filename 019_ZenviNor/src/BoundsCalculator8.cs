/*
 * Returns the rectangle spanned by the record's point and the context's current position, reading
 * the point's second value as x and its first as y.
 */
using System;

internal sealed class BoundsCalculator8 : RectangleUnionBase
{
    internal override RenderResult2 CreateOutput(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        ShortPair2 point = (ShortPair2)record;
        // Example: position (10,5) and point second=3, first=8 give left 3, top 5, right 10,
        // bottom 8.
        int left = Math.Min(point.GetSecond(), context.GetCurrentPosition().GetX());
        int top = Math.Min(point.GetFirst(), context.GetCurrentPosition().GetY());
        int right = Math.Max(point.GetSecond(), context.GetCurrentPosition().GetX());
        int bottom = Math.Max(point.GetFirst(), context.GetCurrentPosition().GetY());
        return new RenderResult2(IntRectangle.FromEdges(left, top, right, bottom));
    }
}
