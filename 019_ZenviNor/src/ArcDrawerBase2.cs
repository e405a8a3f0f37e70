/*
 * Turns a record's bounding box and two endpoints into an arc given as a start angle and a sweep
 * in degrees. The arc is added to the context's clip region when one exists; otherwise it goes to
 * the subclass's DrawArc.
 */
using System;

internal abstract class ArcDrawerBase2 : ForwardingVisitorBase
{
    protected abstract void DrawArc(IntRectangle bounds, float startAngle, float sweepAngle, DeviceContext context);

    public override void ProcessNode(FileCacheKey record, DeviceContext context)
    {
        ColumnPair pair = (ColumnPair)record;
        Offset2D start = pair.GetLeft().ToNxyPoint();
        Offset2D end = pair.GetRight().ToNxyPoint();
        IntRectangle bounds = pair.GetHeader().ToRectangle();

        // The ellipse centre is the middle of the bounds, computed in floats so odd widths keep
        // their half pixel.
        Offset2D center = new Offset2D(bounds.GetLeft() + bounds.GetWidth() / 2f, bounds.GetTop() + bounds.GetHeight() / 2f);
        float startAngle = AngleOf(start.GetY() - center.GetY(), start.GetX() - center.GetX());
        float endAngle = AngleOf(end.GetY() - center.GetY(), end.GetX() - center.GetX());
        // Atan2 yields -180..180, so negative angles are shifted into 0..360; for example -90
        // becomes 270.
        startAngle = startAngle < 0f ? 360f + startAngle : startAngle;
        endAngle = endAngle < 0f ? 360f + endAngle : endAngle;
        // The arc starts at endAngle and sweeps forward to startAngle. Start 90 and end 0 give a
        // sweep of 90; start 0 and end 90 give 360 - 90 = 270.
        float sweepAngle = startAngle > endAngle ? startAngle - endAngle : 360f - (endAngle - startAngle);

        if (context.HasClipRegion())
        {
            context.GetClipRegion().AddArc(bounds, endAngle, sweepAngle);
            return;
        }

        DrawArc(bounds, endAngle, sweepAngle, context);
    }

    internal static float AngleOf(float y, float x)
    {
        // Converts radians to degrees (180/π).
        return (float)(Math.Atan2(y, x) * 57.29577951308232);
    }

    /// <summary>
    /// Only reports processing as possible when there is no clip region.
    /// </summary>
    internal override bool TryProcess(FileCacheKey record, DeviceContext context)
    {
        return !context.HasClipRegion();
    }
}
