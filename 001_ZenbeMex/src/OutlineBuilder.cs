/*
 * Turns a stroked shape into a filled shape whose path traces the edges of the stroke.
 * CreateOutlined walks the source path with a builder acting as IPathVisitor. VisitFigure starts a
 * new figure with the same closed flag, VisitLine appends the offset edges of each polyline, arcs
 * add nothing, and EndFigure stores the figure in the outline group. The stroke's brush becomes
 * the new shape's fill and the stroke is dropped. A shape without a stroke is returned unchanged.
 */
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Returns a copy of a path outlined with the width of its stroke. Used to support hairlines.
/// </summary>
internal sealed class OutlineBuilder : IPathVisitor
{
    /// <summary>
    /// Per-call state: set up by CreateOutlined before the visit, then read and filled by the
    /// visitor methods.
    /// </summary>
    private PathGroup outline;
    private PathFigure currentFigure;
    private float strokeWidth;

    public OutlineBuilder()
    {
    }

    public static Shape2 CreateOutlined(Shape2 shape)
    {
        if (shape.GetStroke() == null)
        {
            // The same instance is returned, not a copy.
            return shape;
        }

        OutlineBuilder builder = new OutlineBuilder();
        builder.outline = new PathGroup();
        builder.strokeWidth = shape.GetStroke().GetWidth();

        shape.GetPath().Accept(builder);

        Shape2 result = new Shape2(builder.outline);
        // The stroke width now lives in the geometry, so drawing a stroke as well would widen it a
        // second time.
        result.SetStroke(null);
        result.SetFill(shape.GetStroke().GetBrush());

        return result;
    }

    bool IPathVisitor.VisitFigure(PathFigure figure)
    {
        currentFigure = new PathFigure();
        currentFigure.SetClosed(figure.IsClosed());

        return true;
    }

    bool IPathVisitor.VisitLine(FirstDeclaration line)
    {
        foreach (FirstDeclaration part in BuildOutline(line, currentFigure.IsClosed()))
        {
            currentFigure.GetSegments().Add(part);
        }

        return true;
    }

    bool IPathVisitor.VisitArc(ArcSegment arc)
    {
        // Arcs contribute no segments; returning true keeps the visit going.
        return true;
    }

    bool IPathVisitor.EndFigure(PathFigure figure)
    {
        outline.GetFigures().Add(currentFigure);
        return true;
    }

    /// <summary>
    /// Returns the lines that bound the given line on both sides.
    /// </summary>
    private List<FirstDeclaration> BuildOutline(FirstDeclaration line, bool closed)
    {
        // Closed lines get a near-zero width of 0.01, so their two edges almost coincide with the
        // line; open lines use the full stroke width. With a stroke width of 4, each edge of an
        // open line lies 2 units from it.
        float lineWidth = closed ? 0.01f : strokeWidth;

        FirstDeclaration upper = new FirstDeclaration(), lower = new FirstDeclaration();

        int i = 0;

        // The previous point.
        PointF previous = PointF.Empty;

        // The current point.
        PointF current = PointF.Empty;

        // The offset used for the previous pair of points.
        float previousOffset = 0f;

        for (; i < line.GetPoints().GetCount(); i++)
        {
            if (i == 0)
            {
                // Seeds the window. A closed line takes its last point as predecessor. An open
                // line takes points[1], so previous to current runs back along the first segment,
                // counts as parallel below and gets a square start; open lines therefore need at
                // least two points.
                previous = closed ? line.GetPoints()[line.GetPoints().GetCount() - 1] : line.GetPoints()[1];
                current = line.GetPoints()[0];
            }

            PointF next;

            if (i == line.GetPoints().GetCount() - 1)
            {
                // Closed lines wrap to the first point; open lines reflect back to the point
                // before, so the last segment runs backwards along the final one.
                next = closed ? line.GetPoints()[0] : line.GetPoints()[i - 1];
            }
            else
            {
                next = line.GetPoints()[i + 1];
            }

            // Only the first and last points of a closed line skip the sharp-join limit below.
            bool isEnd = closed && (i == 0 || i == line.GetPoints().GetCount() - 1);

            // The magnitude is always lineWidth / 2, with a sign taken from GetDirection. Width 4,
            // current (0,0), next (5,0) gives 2; next (-5,0) gives -2. The last open point takes
            // its sign from previous to current, because its next point was reflected back.
            float offset = ((i != line.GetPoints().GetCount() - 1 || closed)
                               ? GetDirection(current, next)
                               : GetDirection(previous, current)) * lineWidth / 2f;

            if (i == 0)
            {
                // The first pass has no earlier offset, so one is derived from the seeded
                // predecessor.
                previousOffset = GetDirection(previous, current) * lineWidth / 2f;
            }

            Line2D segment = new Line2D(current, next);
            Line2D previousSegment = new Line2D(previous, current);
            Line2D upperEdge = segment.Offset(offset);
            Line2D lowerEdge = segment.Offset(-offset);
            PointF[] upperPoint = new PointF[1];
            PointF[] lowerPoint = new PointF[1];

            // When the two segments are parallel their offset edges never meet at a single point,
            // so the corners are taken where the normal through the current point crosses each
            // edge.
            if (Line2D.AreParallel(segment, previousSegment))
            {
                Line2D normal = segment.Perpendicular(current);
                Line2D.Intersect(normal, upperEdge, upperPoint);
                Line2D.Intersect(normal, lowerEdge, lowerPoint);
            }
            else
            {
                // Otherwise each corner is where the previous segment's offset edge meets the
                // current one, a mitred join.
                Line2D previousUpper = previousSegment.Offset(previousOffset);
                Line2D previousLower = previousSegment.Offset(-previousOffset);

                Line2D.Intersect(previousUpper, upperEdge, upperPoint);
                Line2D.Intersect(previousLower, lowerEdge, lowerPoint);
            }

            // The limit is 30 times the width: with width 4, corners more than 120 apart are
            // pulled back onto the normal.
            if (!isEnd &&
                GeometryUtil.Distance(lowerPoint[0], upperPoint[0]) > lineWidth * 30f)
            {
                // Limits sharp joins by placing both points on the normal through the current point.
                Line2D joint = new Line2D(lowerPoint[0], upperPoint[0]);
                Line2D normal = joint.Perpendicular(current);

                Line2D.Intersect(normal, upperEdge, upperPoint);
                Line2D.Intersect(normal, lowerEdge, lowerPoint);
            }

            upper.GetPoints().Add(upperPoint[0]);
            lower.GetPoints().Add(lowerPoint[0]);

            // Slides the three-point window and keeps this offset for the next join.
            previous = current;
            current = next;
            previousOffset = offset;
        }

        List<FirstDeclaration> result = new List<FirstDeclaration>();

        // A closed line yields two separate loops, the outer edge and the reversed inner edge. An
        // open line yields one polyline that runs out along the upper edge and back along the
        // lower one, enclosing the stroke.
        if (closed)
        {
            result.Add(upper);

            lower.GetPoints().Reverse();
            result.Add(lower);
        }
        else
        {
            lower.GetPoints().Reverse();
            upper.GetPoints().AddRange(lower.GetPoints());
            result.Add(upper);
        }

        return result;
    }

    private static int GetDirection(PointF from, PointF to)
    {
        // Returns -1 when moving toward smaller X, or straight along X toward larger Y; otherwise
        // 1, including for identical points.
        if (from.X > to.X || (from.X == to.X &&
                              from.Y < to.Y))
        {
            return -1;
        }

        return 1;
    }
}
