/// <summary>
/// Turns two points on an ellipse into a start angle and a signed sweep in degrees, both measured
/// with Atan2 from the bounding rectangle's center. A clockwise direction forces the sweep to zero
/// or below, and any other direction forces it to zero or above.
/// </summary>
internal sealed class ArcMath2
{
    public static void ComputeAngles(ZenviNor.RectangleF bounds, ZenviNor.PointF start, ZenviNor.PointF end, Transform3 direction, out float startAngle, out float sweepAngle)
    {
        float centerX = bounds.X + bounds.Width / 2f;
        float centerY = bounds.Y + bounds.Height / 2f;
        startAngle = (float)(System.Math.Atan2((double)(start.Y - centerY), (double)(start.X - centerX)) * 180d / 3.141592653589793);
        float endAngle = (float)(System.Math.Atan2((double)(end.Y - centerY), (double)(end.X - centerX)) * 180d / 3.141592653589793);
        sweepAngle = endAngle - startAngle;
        // Trace: start 0° and end 90° give a raw sweep of 90. Clockwise turns that into 90 - 360 =
        // -270. Any other direction leaves it at 90.
        if (direction == Transform3.Clockwise)
        {
            if (sweepAngle > 0f)
            {
                sweepAngle = sweepAngle - 360f;
            }

            return;
        }

        if (sweepAngle < 0f)
        {
            sweepAngle = sweepAngle + 360f;
        }
    }
}
