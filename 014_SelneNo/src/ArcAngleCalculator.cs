/// <summary>
/// Turns two points and a bounding rectangle into an ArcGeometry. Each point's angle is taken with
/// Atan2 around the rectangle's center, and the difference between the two angles is wrapped into a
/// sweep according to ArcDirection. Both the start angle and the sweep pass through
/// AngleConverter.bpcz before being stored with the untouched rectangle.
/// </summary>
internal sealed class ArcAngleCalculator
{
    public ArcGeometry CreateArc(System.Drawing.RectangleF rectangle, System.Drawing.PointF startVector, System.Drawing.PointF endVector)
    {
        return CreateArc(rectangle, startVector, endVector, ArcDirection.Shortest);
    }

    public ArcGeometry CreateArc(System.Drawing.RectangleF rectangle, System.Drawing.PointF startVector, System.Drawing.PointF endVector, ArcDirection sweepDirection)
    {
        double startAngle;
        double endAngle;
        double sweepAngle;

        System.Drawing.SizeF radii = new System.Drawing.SizeF(rectangle.Width / 2f, rectangle.Height / 2f);
        System.Drawing.PointF center = new System.Drawing.PointF(rectangle.X + radii.Width, rectangle.Y + radii.Height);

        // Atan2 returns radians in [−π, π]; the points are measured from the center as given,
        // without scaling by the radii.
        startAngle = System.Math.Atan2(startVector.Y - center.Y, startVector.X - center.X);

        endAngle = System.Math.Atan2(endVector.Y - center.Y, endVector.X - center.X);
        sweepAngle = SweepAngle(startAngle, endAngle, sweepDirection);
        startAngle = AngleConverter.bpcz(startAngle);

        return new ArcGeometry(rectangle, startAngle, sweepAngle);
    }

    private static double SweepAngle(double startAngle, double endAngle, ArcDirection sweepDirection)
    {
        double sweepAngle = DirectedSweepAngle(startAngle, endAngle, sweepDirection);

        // Equal angles give zero in every direction and become a full turn of 360, which bypasses
        // bpcz.
        if (sweepAngle == 0)
        {
            return 360;
        }

        if (sweepDirection == ArcDirection.Shortest)
        {
            sweepAngle = NormalizeSweepAngle(sweepAngle);
        }

        return AngleConverter.bpcz(sweepAngle);
    }

    private static double NormalizeSweepAngle(double sweepAngle)
    {
        // Used only for Shortest: a raw difference in (−2π, 2π) is folded into [−π, π], so 170° to
        // −170° gives about −5.93, which becomes about 0.35.
        if (sweepAngle > System.Math.PI)
        {
            sweepAngle -= 2 * System.Math.PI;
        }
        else if (sweepAngle < -System.Math.PI)
        {
            sweepAngle += 2 * System.Math.PI;
        }
        return sweepAngle;
    }

    private static double DirectedSweepAngle(double startAngle, double endAngle, ArcDirection sweepDirection)
    {
        switch (sweepDirection)
        {
            case ArcDirection.Clockwise:
                // Clockwise yields [0, 2π) and counterclockwise (−2π, 0]; start 3π/4 and end −3π/4
                // give π/2 clockwise, while Shortest keeps the raw difference for later folding.
                if (endAngle < startAngle)
                {
                    endAngle += 2 * System.Math.PI;
                }
                break;
            case ArcDirection.CounterClockwise:
                if (endAngle > startAngle)
                {
                    startAngle += 2 * System.Math.PI;
                }
                break;
        }
        return endAngle - startAngle;
    }
}
