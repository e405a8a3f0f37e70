/*
 * Draws an arc record as a closed figure. It builds the ellipse bounds and two end points from the
 * record's slots, turns the points into angles around the centre of the bounds, and passes the
 * path to the bridge for the selected brush and region.
 */
using System;

internal sealed class ArcRenderer : RasterOperationRenderer {
    private const double RadiansToDegrees = 57.29577951308232;

    internal override void RenderCore(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context) {
        ShortSlotBlock block = (ShortSlotBlock)record;
        Offset2D start = new Offset2D(block.GetSlot4(), block.GetSlot3());
        Offset2D end = new Offset2D(block.GetSlot2(), block.GetSlot1());
        FloatRect bounds = FloatRect.FromLTRB(block.GetSlot8(), block.GetSlot7(), block.GetSlot6(), block.GetSlot5());
        Offset2D center = new Offset2D(bounds.GetX() + bounds.GetWidth() / 2f, bounds.GetY() + bounds.GetHeight() / 2f);
        float startAngle = (float)(Math.Atan2(start.GetY() - center.GetY(), start.GetX() - center.GetX()) * RadiansToDegrees);
        float endAngle = (float)(Math.Atan2(end.GetY() - center.GetY(), end.GetX() - center.GetX()) * RadiansToDegrees);
        // Atan2 returns values from -180 to 180, so adding 360 to negative angles maps both angles
        // into 0..360. For example, -90 becomes 270.
        startAngle = startAngle < 0f ? 360f + startAngle : startAngle;
        endAngle = endAngle < 0f ? 360f + endAngle : endAngle;
        // The arc is drawn from the end angle to the start angle. For example, a start of 10 and
        // an end of 350 give -340, which becomes a 20-degree sweep.
        float sweepAngle = startAngle - endAngle;
        sweepAngle = sweepAngle < 0f ? 360f + sweepAngle : sweepAngle;
        PathBuilder5 path = new PathBuilder5();
        path.AddArc(bounds, endAngle, sweepAngle);
        path.CloseFigure();
        if (context.GetSelectedBrush() != null) {
            bridge.Embed(context.GetSelectedBrush(), path);
        }
        if (context.GetSelectedRegion() != null) {
            bridge.Bind(context.GetSelectedRegion(), path);
        }
    }
};
