/*
 * Turns two points and the rectangle that encloses an ellipse into an arc given as a start angle
 * and a sweep angle, both in degrees. ComputeArc measures the angle of each point around the
 * rectangle's center, GetAngleDifference adjusts the two angles for the requested direction, and
 * ComputeSwingAngle turns a zero difference into a full circle and, for Auto, takes the shorter
 * way round. The start angle is converted to degrees only after the sweep has been computed from
 * the radian values.
 */
using System;
using System.Drawing;

internal static class ArcGeometry
{
    private const double TwoPi = 2 * Math.PI;

    /// <summary>
    /// Calculates angles from startingPoint and endingPoint based on the enclosing rect.
    /// </summary>
    public static ArcGeometry2 ComputeArc(RectangleF rect, PointF startingPoint, PointF endingPoint)
    {
        return ComputeArc(rect, startingPoint, endingPoint, ArcDirection.Auto);
    }

    /// <summary>
    /// Calculates angles from startingPoint and endingPoint based on the enclosing rect and the given arc direction.
    /// </summary>
    public static ArcGeometry2 ComputeArc(RectangleF rect, PointF startingPoint, PointF endingPoint, ArcDirection arcDirection)
    {
        SizeF halfRectSize = new SizeF(rect.Width / 2f, rect.Height / 2f);
        PointF rectCenterPoint = new PointF(rect.X + halfRectSize.Width, rect.Y + halfRectSize.Height);
        
        // Atan2 returns radians in the range -π to π. The offsets are not scaled by the
        // rectangle's width or height, so on a non-square rectangle this is the direction of the
        // point from the center.
        double startingAngle = Math.Atan2(startingPoint.Y - rectCenterPoint.Y, startingPoint.X - rectCenterPoint.X);
        double endingAngle = Math.Atan2(endingPoint.Y - rectCenterPoint.Y, endingPoint.X - rectCenterPoint.X);

        double swingAngle = ComputeSwingAngle(startingAngle, endingAngle, arcDirection);
        startingAngle = MathUtil.RadiansToDegrees(startingAngle);

        return new ArcGeometry2(rect, startingAngle, swingAngle);
    }

    private static double ComputeSwingAngle(double start, double end, ArcDirection arcDirection)
    {
        double diff = GetAngleDifference(start, end, arcDirection);
        // Equal start and end angles give a full 360-degree sweep in every direction mode, because
        // this check runs before normalization.
        if (diff == 0)
            return 360;

        // For Auto the raw difference lies between -2π and 2π and is folded into -π to π. For
        // example, start 170° and end -170° give -340°, which becomes +20°.
        if (arcDirection == ArcDirection.Auto)
            diff = NormalizeAngle(diff);

        return MathUtil.RadiansToDegrees(diff);
    }

    private static double NormalizeAngle(double angle)
    {
        if (angle > Math.PI)
            angle -= TwoPi;
        else if (angle < -Math.PI)
            angle += TwoPi;

        return angle;
    }

    /// <summary>
    /// Get difference between start and end angle in the given arc direction.
    /// </summary>
    private static double GetAngleDifference(double start, double end, ArcDirection arcDirection)
    {
        switch (arcDirection)
        {
            case ArcDirection.CounterClockwise:
            {
                // Raising end by 2π keeps the difference positive. For example, start π/2 and end
                // 0 give 3π/2, so the sweep is 270°.
                if (end < start)
                    end += TwoPi;
                break;
            }
            case ArcDirection.Clockwise:
            {
                // Raising start by 2π keeps the difference negative. For example, start 0 and end
                // π/2 give π/2 - 2π = -3π/2, so the sweep is -270°.
                if (end > start)
                    start += TwoPi;
                break;
            }
            case ArcDirection.Auto:
                break;
        }

        return end - start;
    }
}
