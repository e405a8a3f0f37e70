/*
 * Converts a path record into a CompositeShape of figures. The array overload walks the points in
 * order and gathers consecutive points of one type into a segment. Whenever the type changes, it
 * flushes that segment to the current figure through AddSegment. Each Start point finishes the
 * previous figure and opens a new one.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using SelneNo.Extensions;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class EmfPlusPathConverter
{
    public static CompositeShape ToGraphicsPath(EmfPlusPath path)
    {
        // Paths with the R point flag give null instead of a shape, so callers must handle a null
        // result.
        if ((path.PathPointFlags & EmfPlusPathPointFlags.R) == EmfPlusPathPointFlags.R)
        {
            return null;
        }

        PointF[] points = PointExtensions.ToGdiPoints(path.PathPoints);
        EmfPlusPathPointType[] types = (EmfPlusPathPointType[])path.PathPointTypes;
        return ToGraphicsPath(points, types);
    }

    public static CompositeShape ToGraphicsPath(PointF[] points, EmfPlusPathPointType[] types)
    {
        CompositeShape shape = new CompositeShape();
        shape.SetFillMode(FillMode.Winding);
        List<PointF> segment = new List<PointF>();
        ClosedShape figure = null;
        EmfPlusPathPointTypeEnum previousType = EmfPlusPathPointTypeEnum.PathPointTypeStart;
        EmfPlusPathPointTypeFlags previousFlags = default(EmfPlusPathPointTypeFlags);
        if (points == null)
        {
            return shape;
        }

        for (int i = 0; i < points.Length; i++)
        {
            // A type change flushes the points gathered under the old type, then carries the last
            // point into the new segment so it begins where the previous one ended. Example:
            // Start, Line, Line, Bezier, Bezier, Bezier gives a polyline p0 to p2 and a Bezier run
            // p2 to p5.
            if (previousType != EmfPlusPathPointTypeEnum.PathPointTypeStart && previousType != types[i].Type)
            {
                AddSegment(figure, segment, previousType);
                segment.Clear();
                if (types[i].Type != EmfPlusPathPointTypeEnum.PathPointTypeStart && i > 0)
                {
                    segment.Add(points[i - 1]);
                }
            }

            if (types[i].Type == EmfPlusPathPointTypeEnum.PathPointTypeStart)
            {
                segment.Clear();
                if (figure != null && figure.ChildCount() > 0)
                {
                    // Whether a figure is closed comes from the flags of its final point, the one
                    // read just before the next Start.
                    figure.SetIsClosed((previousFlags & EmfPlusPathPointTypeFlags.PathPointTypeCloseSubpath) == EmfPlusPathPointTypeFlags.PathPointTypeCloseSubpath);
                    shape.AddChild(figure);
                }

                figure = new ClosedShape();
            }

            segment.Add(points[i]);
            previousType = types[i].Type;
            previousFlags = types[i].Flags;
        }

        if (segment.Count > 0)
        {
            AddSegment(figure, segment, previousType);
        }

        if (figure != null && figure.ChildCount() > 0)
        {
            figure.SetIsClosed((previousFlags & EmfPlusPathPointTypeFlags.PathPointTypeCloseSubpath) == EmfPlusPathPointTypeFlags.PathPointTypeCloseSubpath);
            shape.AddChild(figure);
        }

        return shape;
    }

    private static void AddSegment(ClosedShape figure, List<PointF> points, EmfPlusPathPointTypeEnum type)
    {
        if (type == EmfPlusPathPointTypeEnum.PathPointTypeLine)
        {
            if (points.Count > 1)
            {
                // A line run needs at least two points, so a lone point adds nothing.
                figure.AddPolyline(points.ToArray());
            }

            return;
        }

        if (type == EmfPlusPathPointTypeEnum.PathPointTypeBezier)
        {
            figure.AddBezierSegments(points.ToArray());
        }
    }
}
