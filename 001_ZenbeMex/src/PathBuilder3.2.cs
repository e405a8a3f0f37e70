/// <summary>
/// Builds Glyph2 segments from point contours. Each point becomes a ChangeSet vertex carrying the
/// current tolerance, and a repeated closing point is dropped. The contour then joins the current
/// segment, which is created on demand. Starting a segment or taking the segments first flushes the
/// open one, which marks each of its contours as nested inside another (cnbs) or not (cnbr).
/// TakeSegments returns everything gathered and starts an empty list.
/// </summary>
internal abstract class PathBuilder3
{
    protected FillSource2 LineStyle;

    protected NodeWriter2 FillStyle;

    protected float ExtentX;

    protected float ExtentY;

    private System.Collections.Generic.List<Glyph2> segments;

    /// <summary>
    /// Set when a segment starts, and applied to each vertex added until the next start;
    /// BeginSegment sets it to zero.
    /// </summary>
    private float tolerance;

    private Glyph2 currentSegment;

    protected PathBuilder3(float extentX, float extentY)
    {
        ExtentX = extentX;
        ExtentY = extentY;
        segments = new System.Collections.Generic.List<Glyph2>();
    }

    internal void SetLineStyle(FillSource2 style)
    {
        LineStyle = style;
    }

    internal void SetFillStyle(NodeWriter2 style)
    {
        FillStyle = style;
    }

    internal void BeginSegment()
    {
        this.StartSegment(0f, null, null);
    }

    internal void BeginSegmentWithTolerance(float value)
    {
        this.StartSegment(value, null, null);
    }

    internal void StartSegment(float value, NodeWriter2 fill, FillSource2 line)
    {
        // The previous segment is flushed before tolerance changes. The new segment's index is the
        // number of segments already flushed, and it takes the current LineStyle, so SetLineStyle
        // must come before the segment it should affect.
        FlushSegment();
        tolerance = value;
        currentSegment = new Glyph2(FillMode2.Winding, segments.Count, fill, line);
        currentSegment.acgw(LineStyle);
    }

    internal void AddRectangle(System.Drawing.RectangleF rect)
    {
        PointList2 points = new PointList2();
        points.Add(new System.Drawing.PointF(rect.Left, rect.Top));
        points.Add(new System.Drawing.PointF(rect.Right, rect.Top));
        points.Add(new System.Drawing.PointF(rect.Right, rect.Bottom));
        points.Add(new System.Drawing.PointF(rect.Left, rect.Bottom));
        // Passing true closes the four corners into a contour with no repeated start point.
        this.AddPath(points, true);
    }

    internal void AddPath(PointList2 points, bool closed)
    {
        Contour contour = new Contour(points.Count(), closed);
        for (int i = 0; i < points.Count(); i++)
        {
            System.Drawing.PointF point = points[i];
            ChangeSet vertex = new ChangeSet((double)point.X, (double)point.Y, (double)tolerance);
            contour.dncv(vertex);
        }
        // A path added with no open segment starts one with zero tolerance and null fill and line
        // arguments.
        if (currentSegment == null)
        {
            this.BeginSegment();
        }
        currentSegment.dncv(RemoveClosingPoint(contour));
    }

    private static void OrientContours(Glyph2 segment)
    {
        // nested[i] ends true when every vertex of contour i lies inside some other contour, as
        // tested by GeometryHelper3.evjb.
        bool[] nested = new bool[segment.dxnf()];
        MarkNestedContours(segment, nested);
        for (int i = 0; i < segment.dxnf(); i++)
        {
            Contour contour = segment[i];
            if (nested[i])
            {
                contour.cnbs();
            }
            else
            {
                contour.cnbr();
            }
        }
    }

    private static void MarkNestedContours(Glyph2 segment, bool[] nested)
    {
        for (int outer = 0; outer < segment.dxnf(); outer++)
        {
            // A contour already marked nested is skipped both as a container and as a candidate,
            // so the result can depend on contour order.
            if (!nested[outer])
            {
                Contour container = segment[outer];
                for (int inner = 0; inner < segment.dxnf(); inner++)
                {
                    MarkIfInside(outer, inner, nested, segment, container);
                }
            }
        }
    }

    private static void MarkIfInside(int outer, int inner, bool[] nested, Glyph2 segment, Contour container)
    {
        if (outer != inner && !nested[inner])
        {
            Contour candidate = segment[inner];
            // An empty candidate stays unmarked because it has no vertex to test.
            if (candidate.dxnf() == 0)
            {
                return;
            }
            nested[inner] = GeometryHelper3.evjb(candidate[0], container);
            // The loop stops at the first vertex outside the container, so one such vertex rules
            // the contour out.
            for (int i = 1; i < candidate.dxnf() && nested[inner]; i++)
            {
                nested[inner] = GeometryHelper3.evjb(candidate[i], container);
            }
        }
    }

    internal static Contour RemoveClosingPoint(Contour contour)
    {
        // Only contours of two or more vertices are trimmed, and all three of anxm, anxn and anxo
        // must match. For example (0,0),(1,0),(1,1),(0,0) keeps three vertices, and two equal
        // vertices leave one.
        if (contour.dxnf() > 1)
        {
            ChangeSet first = contour[0];
            ChangeSet last = contour[contour.dxnf() - 1];
            if (first.anxm() == last.anxm() && first.anxn() == last.anxn() && first.anxo() == last.anxo())
            {
                contour.dxnb(contour.dxnf() - 1);
            }
        }
        return contour;
    }

    protected Glyph2[] TakeSegments()
    {
        // Flushing keeps the open segment; clearing currentSegment afterwards stops a later flush
        // from adding it a second time.
        FlushSegment();
        currentSegment = null;
        Glyph2[] result = segments.ToArray();
        // A new list makes the indices of later segments restart at zero.
        segments = new System.Collections.Generic.List<Glyph2>();
        return result;
    }

    private void FlushSegment()
    {
        if (currentSegment != null)
        {
            // Contours are oriented only here, once, when the segment is stored, not as they are
            // added.
            OrientContours(currentSegment);
            segments.Add(currentSegment);
        }
    }
}
