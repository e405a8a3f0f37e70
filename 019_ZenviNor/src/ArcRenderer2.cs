/// <summary>
/// Draws an arc record by turning its eight values into a bounding rectangle and two end points,
/// then passing the rectangle, a start angle and a sweep to the renderer; nothing is drawn when the
/// context has no selected region.
/// </summary>
internal sealed class ArcRenderer2 : RasterOperationRenderer
{

    internal override void RenderCore(ShapeRecord5 record, RenderBridge renderer, DeviceContext2 context)
    {
        EightShortRecord arc = (EightShortRecord)record;
        Offset2D start = new Offset2D(arc.GetValueFour(), arc.GetValueThree());
        Offset2D end = new Offset2D(arc.GetValueTwo(), arc.GetValueOne());
        FloatRect bounds;
        // Values eight, seven, six and five are taken as left, top, right and bottom in that
        // order.
        bounds = FloatRect.FromLTRB(arc.GetValueEight(), arc.GetValueSeven(), arc.GetValueSix(), arc.GetValueFive());
        Offset2D center = new Offset2D(bounds.GetX() + bounds.GetWidth() / 2, bounds.GetY() + bounds.GetHeight() / 2);
        float startAngle;
        float endAngle;
        // Atan2 gets the X offset first, so the angle is measured from the Y axis: with center
        // (50,50), start (100,50) gives 90 and end (50,0) gives 180, so the sweep below becomes
        // 90.
        startAngle = (float)(System.Math.Atan2((double)(start.GetX() - center.GetX()), 
            (double)(start.GetY() - center.GetY())) * (180 / System.Math.PI));
        endAngle = (float)(System.Math.Atan2((double)(end.GetX() - center.GetX()), 
            (double)(end.GetY() - center.GetY())) * (180 / System.Math.PI));
        startAngle = startAngle < 0 ? 360 + startAngle : startAngle;
        endAngle = endAngle < 0 ? 360 + endAngle : endAngle;
        float sweep;
        sweep = endAngle - startAngle;
        // A negative difference means the arc passes zero degrees, and adding 360 keeps the sweep
        // in 0..360: start 300 and end 30 give -270, stored as 90.
        sweep = sweep < 0 ? 360 + sweep : sweep;
        // The arc runs counterclockwise from start to end, so it is drawn clockwise from the end,
        // whose Y-axis-based angle is turned into an X-axis-based one.
        startAngle = 90 - endAngle;
        if (context.GetSelectedRegion() != null)
        {
            renderer.Render(context.GetSelectedRegion(), bounds, startAngle, sweep);
        }
    }
}
