using System;

#pragma warning disable 169, 649
/// <summary>
/// Builds an arc path from pen data and either adds it to the active clip region or hands it to
/// DrawArcCore.
/// </summary>
internal abstract class ArcTool : ForwardingVisitorBase
{
    public override void ProcessNode(FileCacheKey node, DeviceContext context)
    {
        // The node must be a PenState; any other type throws an invalid cast.
        PenState pen = (PenState)(object)node;
        Offset2D start = pen.GetSecondary().cbcd();
        Offset2D end = pen.GetTertiary().cbcd();
        FloatRect bounds = pen.GetPrimary().dzoy();

        float startAngle, endAngle, sweep;
        PathBuilder5 path;
        Offset2D center = new Offset2D(bounds.GetX() + bounds.GetWidth() / 2f, bounds.GetY() + bounds.GetHeight() / 2f);
        // Atan2 takes the y difference first, so the angle is measured from the horizontal axis;
        // 57.29577951308232 converts radians to degrees.
        startAngle = (float)(System.Math.Atan2((double)(start.GetY() - center.GetY()), (double)(start.GetX() - center.GetX())) * 57.29577951308232);
        endAngle = (float)(System.Math.Atan2((double)(end.GetY() - center.GetY()), (double)(end.GetX() - center.GetX())) * 57.29577951308232);
        // Folds the range (-180, 180] into [0, 360), so -90 becomes 270.
        startAngle = startAngle < 0f ? 360f + startAngle : startAngle;
        endAngle = endAngle < 0f ? 360f + endAngle : endAngle;
        // The arc runs counterclockwise from start to end, so it is added clockwise from end back
        // to start; start 30 and end 300 give -270, folded to 90.
        sweep = startAngle - endAngle;
        sweep = sweep < 0f ? 360f + sweep : sweep;
        path = new PathBuilder5();
        path.AddArc(bounds, endAngle, sweep);
        path.CloseFigure();
        // With a clip region the path only extends the clip and nothing is drawn.
        if (context.HasClipRegion())
        {
            context.GetClipRegion().AddPath(path, false);
            return;
        }

        DrawArcCore(path, context);
    }

    /// <summary>
    /// Reports success only when no clip region is set, matching the case where ProcessNode draws.
    /// </summary>
    internal override bool TryProcess(FileCacheKey node, DeviceContext context)
    {
        return !context.HasClipRegion();
    }

    protected abstract void DrawArcCore(PathBuilder5 path, DeviceContext context);
}
