/// <summary>
/// Holds a glyph's bounds and outline points and converts the points into closed contours of
/// straight points and three-point Bezier curves, with y negated. BuildOutline walks the points in
/// order. Advance records in current where each contour began, so reaching a contour's end draws
/// back to its start. CloseShape files a finished contour and hands back an empty one.
/// </summary>
internal sealed class Glyph
{
    public Glyph(int unitsPerEm)
    {
        // The scale 1024 / unitsPerEm is 0.5 for 2048 units, and zero units gives infinity rather
        // than an exception.
        edges = new SegmentList2(1024f / unitsPerEm);
    }

    public short GetMinX()
    {
        return this.minX;
    }

    public void SetMinX(short value)
    {
        this.minX = value;
    }

    public short GetMinY()
    {
        return this.minY;
    }

    public void SetMinY(short value)
    {
        this.minY = value;
    }

    public short GetMaxX()
    {
        return this.maxX;
    }

    public void SetMaxX(short value)
    {
        this.maxX = value;
    }

    public short GetMaxY()
    {
        return this.maxY;
    }

    public void SetMaxY(short value)
    {
        this.maxY = value;
    }

    public SegmentList2 GetEdges()
    {
        return this.edges;
    }

    public CompositeShape BuildOutline()
    {
        var result = new CompositeShape();
        var first = edges[0];
        current = first;
        current.SetMarked(true);
        var previous = current;
        var outline = new ClosedShape();
        outline.__n09598a7f1f4bfc71b55f3c40(new PolylineShape(new[] { (float)current.Right(), -(float)current.Bottom() }));
        
        for (var i = 1; i <= edges.aydr(); i++)
        {
            // After a point whose HasTopEdge is set, or past the last index, Advance makes
            // edges[i] the new start and yields the old, marked start, which is then drawn as a
            // straight point that closes the contour.
            var edge = i >= edges.aydr() || previous.HasTopEdge() ? Advance(edges[i]) : edges[i];
            if (edge.HasLeftEdge() || edge.IsMarked())
            {
                outline.__n09598a7f1f4bfc71b55f3c40(new PolylineShape(new[] { (float)edge.Right(), -(float)edge.Bottom() }));
            }
            else
            {
                var next = i + 1 >= edges.aydr() || edge.HasTopEdge() ? Advance(edges[i + 1]) : edges[i + 1];
                // If next has HasLeftEdge set, it ends the curve directly and i++ consumes it.
                // Otherwise an implied point halfway to next ends the curve and becomes previous
                // for the following segment.
                if (next.HasLeftEdge())
                {
                    outline.__n09598a7f1f4bfc71b55f3c40(new BezierCurve2(
                        new System.Drawing.PointF(previous.Right(), -previous.Bottom()),
                        new System.Drawing.PointF(edge.Right(), -edge.Bottom()),
                        new System.Drawing.PointF(next.Right(), -next.Bottom())));
                    previous = edge;
                    edge = next;
                    i++;
                }
                else
                {
                    // For example, edge x 10 and next x 30 give halfX = buvv(10), and the midpoint
                    // x is 10 plus that.
                    var halfX = DataHelper.buvv((next.Right() - edge.Right()) / 2f);
                    var halfY = DataHelper.buvv((next.Bottom() - edge.Bottom()) / 2f);
                    var midpoint = new EdgeInfo(halfX, halfY, edge.Right() + halfX, edge.Bottom() + halfY, true, false);
                    outline.__n09598a7f1f4bfc71b55f3c40(new BezierCurve2(
                        new System.Drawing.PointF(previous.Right(), -previous.Bottom()),
                        new System.Drawing.PointF(edge.Right(), -edge.Bottom()),
                        new System.Drawing.PointF(midpoint.Right(), -midpoint.Bottom())));
                    previous = edge;
                    edge = midpoint;
                }
            }

            // A contour-ending point files the outline into result and starts an empty one. Edge
            // is then reloaded from edges[i], so previous follows the index.
            if (previous.HasTopEdge())
            {
                outline = CloseShape(outline, result);
                if (i < edges.aydr())
                    edge = edges[i];
            }

            previous = edge;
        }

        if (current != null)
            outline.__n09598a7f1f4bfc71b55f3c40(new PolylineShape(new[] { (float)current.Right(), -(float)current.Bottom() }));
        CloseShape(outline, result);
        return result;
    }

    private static ClosedShape CloseShape(ClosedShape shape, CompositeShape target)
    {
        var closed = shape;
        closed.SetIsClosed(true);
        target.__n09598a7f1f4bfc71b55f3c40(shape);
        return new ClosedShape();
    }

    /// <summary>
    /// A null edge leaves current unchanged, but the old start is still returned.
    /// </summary>
    private EdgeInfo Advance(EdgeInfo edge)
    {
        var previousStart = current;
        if (edge != null)
        {
            current = edge;
            current.SetMarked(true);
        }

        return previousStart;
    }

    private EdgeInfo current;
    private readonly SegmentList2 edges;
    private short minX;
    private short minY;
    private short maxX;
    private short maxY;
}
