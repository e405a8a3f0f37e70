/*
 * Gathers slanted line segments from shapes whose stroke fill is a ShadingEffect, then matches
 * them against the runs of a container. A run whose box a segment spans corner to corner gets a
 * diagonal line. The constructor collects every qualifying segment up front. Each MarkOverlapping
 * call inflates the container bounds by 3 points on every side and tests only segments with both
 * ends inside. Ids of shapes that supplied a matched segment accumulate in a set, which
 * GetConnectedIds exposes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class ConnectorCollector
{
    [ParameterNames(new string[] { "LeftPoint", "RightPoint", "Pen", "Path" })]
    private readonly List<Quadruple<PointF, PointF, StrokeStyle, FloatingObject>> segments = new List<Quadruple<PointF, PointF, StrokeStyle, FloatingObject>>();

    private readonly HashSet<int> connectedIds = new HashSet<int>();

    internal ConnectorCollector(EntryInput input)
    {
        CollectSegments(input);
    }

    internal IReadOnlyCollection<int> GetConnectedIds()
    {
        return connectedIds;
    }

    internal void MarkOverlapping(ComplexContainer container)
    {
        RectangleF area = RectangleF.Inflate(container.GetBounds(), 3f, 3f);
        foreach (Quadruple<PointF, PointF, StrokeStyle, FloatingObject> segment in segments)
        {
            if (area.Contains(segment.Item1) && area.Contains(segment.Item2))
            {
                MarkRuns(segment, container.GetRuns());
            }
        }
    }

    private void MarkRuns([ParameterNames(new string[] { "LeftPoint", "RightPoint", "Pen", "Path" })] Quadruple<PointF, PointF, StrokeStyle, FloatingObject> segment, IEnumerable<FieldRun> runs)
    {
        foreach (FieldRun run in runs)
        {
            if (SpansDiagonally(run.GetBounds(), segment.Item1, segment.Item2))
            {
                // The flag is true when the left end has the larger Y, which tells the run which
                // pair of corners the line joins.
                run.SetDiagonalLine(segment.Item1.Y > segment.Item2.Y, segment.Item3);
                connectedIds.Add(segment.Item4.GetId());
            }
        }
    }

    private bool SpansDiagonally(RectangleF bounds, PointF left, PointF right)
    {
        // Uses a 3-point tolerance on each edge. Vertically the ends may meet top-then-bottom or
        // bottom-then-top, so both diagonals match.
        if (Math.Abs(bounds.Left - left.X) <= 3f && Math.Abs(bounds.Right - right.X) <= 3f)
        {
            return (Math.Abs(bounds.Top - left.Y) <= 3f && Math.Abs(bounds.Bottom - right.Y) <= 3f)
                || (Math.Abs(bounds.Bottom - left.Y) <= 3f && Math.Abs(bounds.Top - right.Y) <= 3f);
        }
        return false;
    }

    private void CollectSegments(EntryInput input)
    {
        foreach (FloatingObject shape in input.GetShapes())
        {
            if (shape.GetGeometry().GetStroke()?.GetFill() is ShadingEffect)
            {
                CollectFigures(shape, shape.GetGeometry().GetStroke());
            }
        }
    }

    private void CollectFigures(FloatingObject shape, StrokeStyle stroke)
    {
        for (int i = 0; i < shape.GetGeometry().GetFigures().GetCount(); i++)
        {
            PathFigure figure = shape.GetGeometry().GetFigures().GetItems()[i];
            List<PointF> points = GeometryHelper.GetPoints(figure);
            if (points.Count >= 2)
            {
                for (int j = 1; j < points.Count; j++)
                {
                    AddSegment(points[j - 1], points[j], stroke, shape);
                }
                if (figure.IsClosed())
                {
                    AddSegment(points[0], points[points.Count - 1], stroke, shape);
                }
            }
        }
    }

    private void AddSegment(PointF first, PointF second, StrokeStyle stroke, FloatingObject shape)
    {
        // Keeps only segments that change at least 10 in Y and at least 20 in X, storing the
        // smaller-X end first. For example, (50,0)-(20,30) is stored as (20,30),(50,0), while
        // (0,0)-(15,40) is dropped.
        if (Math.Abs(first.Y - second.Y) >= 10f)
        {
            if (first.X - second.X >= 20f)
            {
                segments.Add(new Quadruple<PointF, PointF, StrokeStyle, FloatingObject>(second, first, stroke, shape));
            }
            else if (second.X - first.X >= 20f)
            {
                segments.Add(new Quadruple<PointF, PointF, StrokeStyle, FloatingObject>(first, second, stroke, shape));
            }
        }
    }
}
