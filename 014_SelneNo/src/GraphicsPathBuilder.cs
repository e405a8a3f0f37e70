/*
 * Builds a System.Drawing GraphicsPath by visiting shapes. AddClip starts a new path using the
 * composite shape's fill mode. AddBrush and RemoveBrush open and optionally close a figure.
 * ApplyOperation and ApplyFilter append polyline and Bezier segments to that figure. AddClip must
 * run before the other visit methods, since they all write to the path it creates. GetPath returns
 * the result, and NaN coordinates are replaced with 0 before any point is added.
 */
using System;
using System.Drawing;

internal class GraphicsPathBuilder : ElementVisitor
{
    private System.Drawing.Drawing2D.GraphicsPath pathData;

    public override void AddClip(CompositeShape shape)
    {
        // Replaces any earlier path, so segments added before this call are not kept.
        this.pathData = new System.Drawing.Drawing2D.GraphicsPath(shape.GetFillMode());
    }

    public override void AddBrush(ClosedShape shape)
    {
        this.pathData.StartFigure();
    }

    public override void RemoveBrush(ClosedShape shape)
    {
        // Only closed shapes get CloseFigure; an open figure stays open until the next
        // StartFigure.
        if (shape.GetIsClosed())
        {
            this.pathData.CloseFigure();
        }
    }

    public override void ApplyOperation(PolylineShape record)
    {
        var points = new PointF[record.Points.Count];
        for (var i = 0; i < record.Points.Count; i++)
        {
            points[i] = CorrectPoint(record.Points[i]);
        }

        if (points != null && points.Length > 1)
        {
            bool isEmptyPolyline = true;
            for (int i = 1; i < points.Length; i++)
            {
                if (!points[i - 1].Equals(points[i]))
                {
                    isEmptyPolyline = false;
                    break;
                }
            }

            // When every point is identical, the last point is moved 0.5 along X so the polyline
            // has nonzero length; e.g. three copies of (10,10) become (10,10), (10,10), (10.5,10).
            if (isEmptyPolyline)
            {
                points[points.Length - 1] = new PointF(points[0].X + 0.5f, points[0].Y);
            }
        }

        // A polyline with no points adds nothing to the path.
        if (points.Length != 0)
        {
            this.pathData.AddLines(points);
        }
    }

    public override void ApplyFilter(BezierCurve2 record)
    {
        var curve = record.Curve;
        // If all four points match after rounding to two decimals, the curve is added as a
        // straight line from start to end instead of as a Bezier.
        if (Math.Round(curve.StartPoint.X, 2) == Math.Round(curve.ControlPoint1.X, 2) &&
            Math.Round(curve.StartPoint.Y, 2) == Math.Round(curve.ControlPoint1.Y, 2) &&
            Math.Round(curve.ControlPoint1.X, 2) == Math.Round(curve.ControlPoint2.X, 2) &&
            Math.Round(curve.ControlPoint1.Y, 2) == Math.Round(curve.ControlPoint2.Y, 2) &&
            Math.Round(curve.ControlPoint2.X, 2) == Math.Round(curve.EndPoint.X, 2) &&
            Math.Round(curve.ControlPoint2.Y, 2) == Math.Round(curve.EndPoint.Y, 2))
        {
            this.pathData.AddLine(
                CorrectPoint(curve.StartPoint),
                CorrectPoint(curve.EndPoint));
        }
        else
        {
            this.pathData.AddBezier(
                CorrectPoint(curve.StartPoint),
                CorrectPoint(curve.ControlPoint1),
                CorrectPoint(curve.ControlPoint2),
                CorrectPoint(curve.EndPoint));
        }
    }

    public System.Drawing.Drawing2D.GraphicsPath GetPath()
    {
        return this.pathData;
    }

    protected void SetPath(System.Drawing.Drawing2D.GraphicsPath path)
    {
        this.pathData = path;
    }

    private static PointF CorrectPoint(PointF point)
    {
        var xCoord = float.IsNaN(point.X) ? 0 : point.X;
        var yCoord = float.IsNaN(point.Y) ? 0 : point.Y;
        var newPoint = new PointF(xCoord, yCoord);
        return newPoint;
    }
}
