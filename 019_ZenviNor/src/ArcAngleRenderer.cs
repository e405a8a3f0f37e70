using System;

/// <summary>
/// Renders an arc by converting its bounding box and end points into start and sweep angles.
/// </summary>
internal sealed class ArcAngleRenderer : RasterOperationRenderer
{
    internal override void RenderCore(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        ParameterBlock2 parameters = (ParameterBlock2)record;
        Offset2D start = new Offset2D(parameters.GetValue4(), parameters.GetValue3());
        Offset2D end = new Offset2D(parameters.GetValue2(), parameters.GetValue1());
        IntRectangle bounds = IntRectangle.FromEdges(parameters.GetValue8(), parameters.GetValue7(), parameters.GetValue6(), parameters.GetValue5());
        Offset2D center = new Offset2D(bounds.GetLeft() + bounds.GetWidth() / 2, bounds.GetTop() + bounds.GetHeight() / 2);

        // Atan2 gets dx first and dy second, so angles are measured from the y axis; 57.2957...
        // converts radians to degrees.
        float startAngle = (float)(Math.Atan2(start.GetX() - center.GetX(), start.GetY() - center.GetY()) * 57.29577951308232);
        float endAngle = (float)(Math.Atan2(end.GetX() - center.GetX(), end.GetY() - center.GetY()) * 57.29577951308232);
        // Negative angles are shifted into 0..360.
        startAngle = startAngle < 0f ? 360f + startAngle : startAngle;
        endAngle = endAngle < 0f ? 360f + endAngle : endAngle;
        float sweepAngle = endAngle - startAngle;
        // Sweep is always positive; e.g. start 300, end 30 gives 90.
        sweepAngle = sweepAngle < 0f ? 360f + sweepAngle : sweepAngle;
        // The pie runs counterclockwise from start to end, so it is drawn clockwise from the end,
        // whose y-axis angle is turned into the x-axis-based start angle passed to the bridge.
        startAngle = 90f - endAngle;

        // Each of brush and region is used only when one is selected.
        if (context.GetSelectedBrush() != null)
        {
            bridge.Shift(context.GetSelectedBrush(), bounds, startAngle, sweepAngle);
        }

        if (context.GetSelectedRegion() != null)
        {
            bridge.Scale(context.GetSelectedRegion(), (FloatRect)bounds, startAngle, sweepAngle);
        }
    }
}
