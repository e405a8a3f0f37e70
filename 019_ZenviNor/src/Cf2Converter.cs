/*
 * Draws a CF2 line element as an open two-point path with the line pen, and returns null when the
 * line is too short to draw.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.CF2;

#pragma warning disable 1591

internal sealed class Cf2Converter : CF2ElementRenderer
{
    public override NodeBase5 CreateStyle(Cf2ImageRenderer renderer)
    {
        List<Vector3D2> points = BuildPoints(renderer.CurrentImage());
        // Returns null unless the ends differ by more than 0.001 in X or Y, so zero-length lines
        // produce no node.
        if (!HasLength(points[0], points[1]))
        {
            return null;
        }

        ShapeGroup group = GetLinePen(renderer);
        PathGeometry3 path = PathGeometry3.FromPointsAndClosed(points.ToArray(), false);
        group.AddChild(path);

        return group;
    }

    public override List<Vector3D2> BuildPoints(CF2Image image)
    {
        // The element must be a CF2Line, or the cast throws.
        CF2Line line = (CF2Line)element;

        List<Vector3D2> points = new List<Vector3D2>();
        // Both ends are projected at z 0 through the shared context.
        points.Add(ToPoint(line.StartPoint.X, line.StartPoint.Y, 0f, context));
        points.Add(ToPoint(line.EndPoint.X, line.EndPoint.Y, 0f, context));

        return points;
    }

    private bool HasLength(Vector3D2 start, Vector3D2 end)
    {
        if (Math.Abs(start.GetX() - end.GetX()) > 0.001f)
        {
            return true;
        }

        return Math.Abs(start.GetY() - end.GetY()) > 0.001f;
    }
}
