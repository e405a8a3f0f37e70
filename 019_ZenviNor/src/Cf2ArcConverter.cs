/*
 * Tessellates a CF2 arc into a polyline. BuildPoints derives the sweep from the start, end and
 * center points and steps a rotation around the center. CreateStyle wraps those points in a
 * polyline added under the pen from GetLinePen.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Security.Policy;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Xml.Linq;
using System.Security;
using System.Security.Cryptography;
using ZenviNor.FileFormats.CF2;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;


internal sealed class Cf2ArcConverter : CF2ElementRenderer
{
    public override NodeBase5 CreateStyle(Cf2ImageRenderer renderer)
    {
        List<Vector3D2> points = BuildPoints(renderer.CurrentImage());
        var pen = GetLinePen(renderer);
        var polyline = new PathGeometry3();
        polyline.AddPolyline(points.ToArray());
        pen.AddChild(polyline);
        return pen;
    }

    public override List<Vector3D2> BuildPoints(CF2Image image)
    {
        var arc = (CF2ArcElement)element;
        double sweep;
        var start = new Point3D((double)arc.StartPoint.X - arc.Center.X, (double)arc.StartPoint.Y - arc.Center.Y, 0d, 1d);
        var end = new Point3D((double)arc.EndPoint.X - arc.Center.X, (double)arc.EndPoint.Y - arc.Center.Y, 0d, 1d);
        double radius = Point3D.Distance(start, new Point3D(0d, 0d, 0d, 1d));
        // The cosine is clamped to [-1, 1] because rounding can push it just outside that range,
        // where Math.Acos would return NaN.
        double cosine = Point3D.DotProduct(start, end) / (radius * radius);
        sweep = Math.Acos(Math.Max(-1d, Math.Min(1d, cosine))) * 180 / Math.PI;
        Point3D normal;
        // A start and end that coincide within a thousandth of a degree are drawn as a full
        // circle.
        if (sweep < 0.001f)
        {
            sweep = 360;
        }
        else
        {
            normal = Point3D.CrossProduct(start, end);
            // Acos only gives the smaller angle, so the sign of the cross product's Z picks the
            // other side when needed: start (1,0) and end (0,1) give Z > 0, so the sweep is 90
            // degrees counter-clockwise but 270 clockwise.
            if ((arc.IsCounterClockwise && normal.Z < 0) || (!arc.IsCounterClockwise && normal.Z > 0))
            {
                sweep = 360 - sweep;
            }
        }

        float stepSize = ArcTessellator.ComputeStepSize((float)sweep, RasterizationQualityValue.Medium);
        int segments = (int)(sweep * stepSize);
        // Dividing by segments + 1 makes equal spans between the exact start and end points, so a
        // 90-degree sweep with 8 segments steps 10 degrees and yields 10 points.
        double step = sweep / (segments + 1);
        if (!arc.IsCounterClockwise)
        {
            step *= -1d;
        }

        var result = new List<Vector3D2>();
        result.Add(CF2ElementRenderer.ToPoint(arc.StartPoint.X, arc.StartPoint.Y, 0, context));
        var rotation = Matrix4.RotationZ(step);
        for (int index = 0; index < segments; ++index)
        {
            // start is rotated in place, so each step builds on the previous point before the
            // center is added back.
            start.Transform(rotation);
            result.Add(CF2ElementRenderer.ToPoint((float)(start.X + arc.Center.X), (float)(start.Y + arc.Center.Y), 0, context));
        }

        result.Add(CF2ElementRenderer.ToPoint(arc.EndPoint.X, arc.EndPoint.Y, 0, context));
        return result;
    }
}
