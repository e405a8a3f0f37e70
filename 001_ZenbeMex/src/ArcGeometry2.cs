/*
 * Turns an ellipse's bounding rectangle and two points into an ArcGeometry: the centre is the
 * rectangle's middle, each point's angle comes from Atan2 about that centre, and the sweep between
 * the angles depends on the ArcDirection. ComputeArc is the shortcut for direction 2.
 */
using System;
using System.Drawing;

static class ArcGeometry2
{
    public static ArcGeometry ComputeArc(RectangleF bounds, PointF startPoint, PointF endPoint)
    {
        return ComputeArcWithMode(bounds, startPoint, endPoint, (ArcDirection)2);
    }
    public static ArcGeometry ComputeArcWithMode(RectangleF bounds, PointF startPoint, PointF endPoint, ArcDirection direction)
    {
        var radii = new SizeF(bounds.Width / 2f, bounds.Height / 2f);
        var center = new PointF(bounds.X + radii.Width, bounds.Y + radii.Height);
        var startAngle = Math.Atan2(startPoint.Y - center.Y, startPoint.X - center.X);
        var endAngle = Math.Atan2(endPoint.Y - center.Y, endPoint.X - center.X);
        var sweep = ComputeSweep(startAngle, endAngle, direction);
        startAngle = MathUtil.efpi(startAngle);
        return new ArcGeometry(bounds, startAngle, sweep);
    }
    static double ComputeSweep(double startAngle, double endAngle, ArcDirection direction)
    {
        var sweep = RawSweep(startAngle, endAngle, direction);
        // Equal start and end angles give a zero sweep, which becomes a full 360 and is returned
        // without passing through MathUtil.efpi.
        if (sweep == 0.0)
        {
            return 360.0;
        }
        if (direction == (ArcDirection)2)
        {
            // Direction 2 takes the shorter way round: start −3π/4 and end 3π/4 give a raw 3π/2,
            // normalised to −π/2.
            sweep = NormalizeAngle(sweep);
        }
        return MathUtil.efpi(sweep);
    }
    static double NormalizeAngle(double angle)
    {
        if (angle > Math.PI)
        {
            angle -= 2.0 * Math.PI;
        }
        else if (angle < -Math.PI)
        {
            angle += 2.0 * Math.PI;
        }
        return angle;
    }
    static double RawSweep(double startAngle, double endAngle, ArcDirection direction)
    {
        switch (direction)
        {
            // Direction 0 moves the end ahead of the start, so the sweep lies in [0, 2π); start
            // π/2 and end −π/2 give π.
            case (ArcDirection)(0):
                if (endAngle < startAngle)
                {
                    endAngle += (2.0 * Math.PI);
                }
                break;
            // Direction 1 mirrors this, giving a sweep in (−2π, 0]; the same two angles give −π.
            case (ArcDirection)(1):
                if (endAngle > startAngle)
                {
                    startAngle += (2.0 * Math.PI);
                }
                break;
            case (ArcDirection)(2):
                break;
        }
        return endAngle - startAngle;
    }
}
