using PointF = System.Drawing.PointF;

/// <summary>
/// Visitor that flattens each figure into a polygon of control points and end points, then drops
/// tangent breaks and duplicate points.
/// </summary>
internal sealed class PathSimplifier : IPathVisitor
{
    private ByteList breakIndices;
    private PolygonPath polygon;
    private PathBuilder result;
    private readonly NodeCloner cloner = new NodeCloner();

    public PathSimplifier()
    {
    }

    /// <summary>
    /// Converts arbitrary shape to the corresponding contour.
    /// </summary>
    internal static PathBuilder SimplifyShape(Shape2 shape)
    {
        PathSimplifier filter = new PathSimplifier();
        return filter.Convert(shape);
    }

    bool IPathVisitor.Visit(PathFigure figure)
    {
        polygon = new PolygonPath();
        breakIndices = new ByteList();
        return true;
    }

    bool IPathVisitor.EndVisit(PathFigure figure)
    {
        Cleanup();
        result.Add(polygon);
        return true;
    }

    bool IPathVisitor.Visit(FirstDeclaration segment)
    {
        polygon.AddPoint(segment.GetPoint());
        return true;
    }

    bool IPathVisitor.Visit(ArcSegment segment)
    {
        PathData data = segment.GetPathData();
        for (int i = 0; i < data.GetCount(); ++i)
        {
            // Each piece adds both control points and marks the second one as a break candidate.
            // Only the last piece's end point is added.
            polygon.AddPoint(data.GetControlPoint1(i));
            polygon.AddPoint(data.GetControlPoint2(i));
            breakIndices.Add(polygon.GetCount() - 1);
        }
        polygon.AddPoint(data.GetEndPoint(data.GetCount() - 1));
        return true;
    }

    /// <summary>
    /// Converts arbitrary shape to the corresponding contour.
    /// </summary>
    private PathBuilder Convert(Shape2 shape)
    {
        result = new PathBuilder();
        Shape2 workingCopy = PrepareShape(shape);

        // If neither the stroke brush nor the fill paints anything, one empty polygon is returned.
        if (!CanFill(workingCopy))
        {
            return new PathBuilder(new PolygonPath()); // empty shape won't be filled
        }

        workingCopy.GetPath().Accept(this);
        // The transform comes from the source shape, not the working copy.
        if (shape.GetTransform() != null)
            result.Add(shape.GetTransform());
        result.Add(true);
        return result;
    }

    /// <summary>
    /// Prepares geometry for conversion (adjusts dimensions/creates working copy).
    /// </summary>
    private Shape2 PrepareShape(Shape2 shape)
    {
        if (shape.Stroke() == null)
            return shape; // the source shape is only read

        Shape2 workingCopy = cloner.CloneWithOptions(shape, false, false);

        // The copy always gets a default stroke of width 1, whatever the source stroke was.
        workingCopy.Stroke(new StrokeStyle(ColorValue.Default));
        workingCopy.Stroke().SetWidth(1f);

        bool noErase = shape.Fill() != null || shape.GetPath().Accept();

        // A zero-width stroke is treated as 0.75 wide when offsetting.
        float offset = shape.Stroke().GetWidth() == 0 ? 0.75f : shape.Stroke().GetWidth();

        // A filled zero-width stroke needs no offset, so the copy is used as it is.
        if (noErase && shape.Stroke().GetWidth() == 0)
        {
            return workingCopy;
        }

        // Shrinks by half the stroke width, for example by 2 for a 4-wide stroke.
        Shape2 innerShape = ShapeOffsetter.Offset(workingCopy, -offset * 0.5f);

        if (noErase)
            return innerShape;
        else
            return EraseOutline(shape.Stroke().GetWidth(), workingCopy, innerShape);
    }

    /// <summary>
    /// Adds the reversed outer outline to the inner shape so that the stroke area is left out.
    /// </summary>
    private static Shape2 EraseOutline(float width, Shape2 shape, Shape2 innerShape)
    {
        // The outer outline grows by half the width and is reversed so it runs opposite to the
        // inner outline.
        Shape2 outerShape = ShapeOffsetter.Offset(shape, width * 0.5f);
        outerShape = ReverseCopier.ReverseChain(outerShape);

        // the last outline is merged into the first figure of the inner shape
        for (int i = 0; i < outerShape.GetPath().GetFigureCount(); ++i)
        {
            // The last outer figure's segments go in front of the inner shape's first figure,
            // which must exist. Every other outer figure is added as its own figure.
            if (i == outerShape.GetPath().GetFigureCount() - 1)
            {
                PathFigure cur = outerShape.GetPath().GetFigures()[i];
                PathFigure next = innerShape.GetPath().GetFigures()[0];

                for (int k = 0; k < cur.GetSegmentCount(); ++k)
                    next.GetSegments().Insert(k, cur.GetSegments()[k]);
            }
            else
            {
                innerShape.GetPath().GetFigures().Add(outerShape.GetPath().GetFigures()[i]);
            }
        }

        return innerShape;
    }

    private void Cleanup()
    {
        // Breaks must be removed first: the stored indices refer to positions before any vertex is
        // removed.
        RemoveTangentBreaks();
        MergeCoincidentPoints();
    }

    /// <summary>
    /// Removes the vertices at the tangent breakpoints.
    /// </summary>
    private void RemoveTangentBreaks()
    {
        ByteList breakpoints = this.GetBreakpoints();
        for (int i = 0; i < breakpoints.GetCount(); ++i)
        {
            // Each earlier removal shifts later vertices one place left, hence "- i". This relies
            // on ascending indices. Example: breaks 3 and 7 remove 3, then 6.
            polygon.RemoveVertex(breakpoints[i] - i);
        }
    }

    /// <summary>
    /// Collects the break positions where the curve is tangent.
    /// </summary>
    /// <returns>List of "breakpoints".</returns>
    private ByteList GetBreakpoints()
    {
        ByteList resultantList = new ByteList();
        for (int i = 0; i < breakIndices.GetCount(); ++i)
        {
            int pos = breakIndices[i];
            // A break index always has a following point: either the next control point or the
            // arc's end point.
            if (IsTangent(polygon[pos - 1].ToPointF(), polygon[pos].ToPointF(), polygon[pos + 1].ToPointF(), polygon.IsClockwise()))
                resultantList.Add(pos);
        }
        return resultantList;
    }

    /// <summary>
    /// Returns true if the middle point is tangent for the given direction.
    /// </summary>
    private static bool IsTangent(PointF left, PointF middle, PointF right, bool direction)
    {
        Line2D line = new Line2D(left, right);
        bool underMiddle = ! line.IsAbove(middle);
        bool edge = left.X - right.X > 0;

        if (direction)
            return underMiddle ^ edge;
        // For a direction that is not clockwise, this is the negation of underMiddle ^ edge.
        return underMiddle && edge || ! edge && ! underMiddle;
    }

    /// <summary>
    /// Merges all adjacent points with zero distance between.
    /// </summary>
    private void MergeCoincidentPoints()
    {
        if (polygon.GetCount() < 2)
            return;

        ByteList jointPoints = new ByteList();
        // Each point is compared with its predecessor and the later one is removed. The last point
        // is left to the closing check below.
        for (int count = polygon.GetCount(), i = 1; i < count - 1; ++i)
            if (GeometryUtil.AreEqual(polygon[i - 1].ToPointF(), polygon[i].ToPointF()))
                jointPoints.Add(i);
        for (int i = 0; i < jointPoints.GetCount(); ++i)
            polygon.RemoveVertex(jointPoints[i] - i);

        // A closing point equal to the first is dropped, but only when more than two points
        // remain.
        if (polygon.GetCount() > 2 && GeometryUtil.AreEqual(polygon[0].ToPointF(), polygon[polygon.GetCount() - 1].ToPointF()))
            polygon.RemoveVertex(polygon.GetCount() - 1);
    }

    private static bool CanFill(Shape2 shape)
    {
        // A visible stroke brush is enough even when there is no fill.
        if (shape.Stroke() != null && IsFillable(shape.Stroke().GetBrush()))
            return true;
        return IsFillable(shape.Fill());
    }

    /// <summary>
    /// Returns true if the brush paints anything visible.
    /// </summary>
    private static bool IsFillable(Brush fill)
    {
        if (fill == null)
            return false;

        SolidBrush solidBrush = fill as SolidBrush;
        // Brushes that are not solid always count as fillable. A solid brush counts only with
        // non-zero alpha.
        return solidBrush == null || solidBrush.GetColor().GetAlpha() != 0;
    }
}
