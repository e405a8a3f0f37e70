/*
 * Converts a plotter arc item into a path. It derives the start and end angles about the arc's
 * center, measures a clockwise sweep, tessellates the arc at high quality and copies the resulting
 * points into a path.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Plt.PltParsers.PltParser.PltPlotItems;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

internal sealed class PltArcConverter : PltPlotConverter {
    /// <summary>
    /// A raw sweep of zero, which means the start and end angles coincide, is treated as a full
    /// 360-degree circle.
    /// </summary>
    private static double GetSweepAngle(double startAngle, double endAngle, ArcDirection direction) {
        double sweep;
        sweep = GetRawSweep(startAngle, endAngle, direction);
        if (sweep == 0d) {
            return 360d;
        }
        if (direction == ArcDirection.Shortest) {
            sweep = NormalizeAngle(sweep);
        }
        return AngleConversion.RadiansToDegrees(sweep);
    }

    /// <summary>
    /// A single 2π correction maps any value in (−3π, 3π) into [−π, π]; for example, 3π/2 becomes
    /// −π/2.
    /// </summary>
    private static double NormalizeAngle(double angle) {
        if (angle > Math.PI) {
            angle -= Math.PI * 2;
        } else if (angle < -Math.PI) {
            angle += Math.PI * 2;
        }
        return angle;
    }

    /// <summary>
    /// For angles within one turn of each other, Counterclockwise gives a non-negative sweep and
    /// Clockwise a non-positive one; for example, Clockwise from 0 to π/2 raises the start to 2π
    /// and gives −3π/2, which is −270°.
    /// </summary>
    private static double GetRawSweep(double startAngle, double endAngle, ArcDirection direction) {
        switch (direction) {
            case ArcDirection.CounterClockwise:
                if (endAngle < startAngle) {
                    endAngle += Math.PI * 2;
                }
                break;
            case ArcDirection.Clockwise:
                if (endAngle > startAngle) {
                    startAngle += Math.PI * 2;
                }
                break;
        }
        return endAngle - startAngle;
    }

    public override NodeBase5 ConvertPlotObject(PltPlotObject plotObject, int index) {
        PltPlotArc arc = (PltPlotArc)plotObject;
        Offset2D center = arc.Center();
        Vector3D2 start = arc.__ne93598b36438a47273943601().GetGarmenixPoint();
        Vector3D2 end = arc.__nb9e7156ca062db8b0087e270().GetGarmenixPoint();
        // Atan2 gives angles in (−π, π], measured from the center to each endpoint.
        float startAngle = (float)Math.Atan2(start.GetY() - center.GetY(), start.GetX() - center.GetX());
        float endAngle = (float)Math.Atan2(end.GetY() - center.GetY(), end.GetX() - center.GetX());
        float sweep = (float)GetSweepAngle(startAngle, endAngle, ArcDirection.Clockwise);
        startAngle = (float)AngleConversion.RadiansToDegrees(startAngle);
        float radius = arc.Radius();
        Point3D centerPoint = new Point3D((double)center.GetX(), (double)center.GetY());
        // The sweep comes back in degrees and the start angle was converted to degrees just above,
        // so both reach the tessellator in the same unit.
        Point3D[] arcPoints = ArcTessellator.TessellateArc(radius, radius, centerPoint, sweep, startAngle, 0f, RasterizationQualityValue.High);
        List<Vector3D2> points = new List<Vector3D2>();
        for (int pointIndex = 0; pointIndex < arcPoints.Length; pointIndex++) {
            points.Add(new Vector3D2(arcPoints[pointIndex].X, arcPoints[pointIndex].Y));
        }
        return PathGeometry3.FromPointsAndClosed(points.ToArray(), false);
    }
}
