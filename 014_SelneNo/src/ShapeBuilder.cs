/// <summary>
/// Collects segments into a current ShapeList and passes finished lists and shape objects to a
/// CachedPage. Segment methods shift values by the page's cokt() or cokr() result before storing
/// them. FlushSegments and CommitSegments pass the current list to the page's cold() collection.
/// Shape methods attach the current list to each new shape.
/// </summary>
internal sealed class ShapeBuilder
{
    private ShapeList segments;
    private PathStyle style;
    private CachedPage page;

    public ShapeBuilder(CachedPage cachedPage)
    {
        this.segments = new ShapeList();
        this.style = new PathStyle();
        this.page = cachedPage;
        this.page.cola(1000);
    }

    public CachedPage GetCanvas()
    {
        return this.page;
    }

    public void SetOffset(double f, double f2)
    {
        GetCanvas().coks(f);
        GetCanvas().coku(f2);
    }

    public void SetSize(double f, double f2)
    {
        GetCanvas().cokw(f);
        GetCanvas().coky(f2);
    }

    /// <summary>
    /// After this call segments is null, so the methods that append to it throw
    /// NullReferenceException until CommitSegments assigns a new list.
    /// </summary>
    public void FlushSegments()
    {
        if (this.segments != null)
        {
            GetCanvas().cold().Add(this.segments);
        }
        this.segments = null;
    }

    /// <summary>
    /// Modifies the caller's arrays in place: even-indexed entries of each row are shifted by
    /// cokt() in first and by cokr() in second, so [1, 2, 3, 4] with cokt() = 10 becomes [11, 2,
    /// 13, 4].
    /// </summary>
    public void AddNoiseCurve(double[][] first, double[][] second)
    {
        int row;
        int column;
        for (row = 0; row < first.Length; row++)
        {
            for (column = 0; column < first[row].Length; column++)
            {
                if (column % 2 == 0)
                {
                    first[row][column] = first[row][column] + GetCanvas().cokt();
                }
            }
        }

        int row2;
        int column2;
        for (row2 = 0; row2 < second.Length; row2++)
        {
            for (column2 = 0; column2 < second[row2].Length; column2++)
            {
                if (column2 % 2 == 0)
                {
                    second[row2][column2] = second[row2][column2] + GetCanvas().cokr();
                }
            }
        }

        ShapeSet shapeSet = new ShapeSet(first, second);
        this.segments.Add(shapeSet);
    }

    /// <summary>
    /// Uses cokt(), the same shift that AddNoiseCurve applies to first; AddCurveSegment uses
    /// cokr().
    /// </summary>
    public void AddLineSegment(double f, double f2)
    {
        this.segments.Add(new BoundedRange(f + GetCanvas().cokt(), f2));
    }

    public void AddCurveSegment(double f, double f2)
    {
        this.segments.Add(new Segment2(f + GetCanvas().cokr(), f2));
    }

    /// <summary>
    /// Starting a fresh list sends later segments to a separate list.
    /// </summary>
    public void CommitSegments()
    {
        GetCanvas().cold().Add(this.segments);
        this.segments = new ShapeList();
    }

    /// <summary>
    /// Each AddShapeOfKind method builds a shape from its argument, attaches the current segments
    /// list, and adds the shape to the __n6206c818e99ba533e2ba0575() entries.
    /// </summary>
    public void AddShapeOfKindOne(Size2D size)
    {
        BarElement bar = new BarElement(size.Width(), size.Height());
        bar.bpdn(this.segments);
        GetCanvas().__n6206c818e99ba533e2ba0575().GetEntries().Add(bar);
    }

    public void AddShapeOfKindTwo(EllipseSpec ellipse)
    {
        PointD2 point = new PointD2(ellipse.btza(), ellipse.btzb());
        point.SetLink(this.segments);
        GetCanvas().__n6206c818e99ba533e2ba0575().GetEntries().Add(point);
    }

    public void AddShapeOfKindThree(BezierCurve4 curve)
    {
        CoordinatePair pair = new CoordinatePair(curve.unz(), curve.uoa(), curve.uob(), curve.uoc(), curve.uod(), curve.uoe());
        pair.SetTag(this.segments);
        GetCanvas().__n6206c818e99ba533e2ba0575().GetEntries().Add(pair);
    }

    public void AddShapeOfKindFour(DoublePoint4 doublePoint)
    {
        Point2D2 point = new Point2D2(doublePoint.GetHorizontal(), doublePoint.GetVertical());
        point.SetAnchor(this.segments);
        GetCanvas().__n6206c818e99ba533e2ba0575().GetEntries().Add(point);
    }

    /// <summary>
    /// Adds the entries themselves, so both collections then hold the same objects.
    /// </summary>
    internal void AppendLayer(CloneableCollection collection)
    {
        foreach (ICloneablePath path in collection.GetEntries())
        {
            this.GetCanvas().__n6206c818e99ba533e2ba0575().GetEntries().Add(path);
        }
    }

    internal void AppendLayer(CloneableCollection collection, double f, double f2)
    {
        foreach (ICloneablePath path in collection.GetEntries())
        {
            // Move is called on the object Clone2 returns, not on the collection's entry.
            ICloneablePath copy = path.Clone2();
            copy.Move(f, f2);
            this.GetCanvas().__n6206c818e99ba533e2ba0575().GetEntries().Add(copy);
        }
    }
}
