/// <summary>
/// Builds paths and shapes on a drawable.
/// </summary>
internal sealed class ShapeBuilder 
{
    private TypedItemList path;
    private PlainMarker marker;
    private Drawable canvas;

    /// <summary>
    /// Initializes a new instance of the <see cref="ShapeBuilder"/> class.
    /// </summary>
    /// <param name="canvasValue">
    /// The drawable.
    /// </param>
    public ShapeBuilder(Drawable canvasValue)
    {
        this.path = new TypedItemList();
        this.marker = new PlainMarker();
        this.canvas = canvasValue;
        // The rotation value is set once, when the builder is created, on the drawable passed in.
        canvasValue.SetRotation(1000);
    }

    /// <summary>
    /// The canvas.
    /// </summary>
    /// <returns>
    /// The <see cref="Drawable"/>.
    /// </returns>
    public Drawable GetGraphics()
    {
        return this.canvas;
    }

    /// <summary>
    /// Sets the start point.
    /// </summary>
    /// <param name="x">
    /// The x.
    /// </param>
    /// <param name="y">
    /// The y.
    /// </param>
    public void SetStartPoint(double x, double y)
    {
        // The start point is stored as the drawable's minimum X and Y, which the Add methods later
        // use as offsets.
        this.GetGraphics().SetMinX(x);
        this.GetGraphics().SetMinY(y);
    }

    /// <summary>
    /// Sets the end point.
    /// </summary>
    /// <param name="x">
    /// The x.
    /// </param>
    /// <param name="y">
    /// The y.
    /// </param>
    public void SetEndPoint(double x, double y)
    {
        this.GetGraphics().SetX(x);
        this.GetGraphics().SetY(y);
    }

    /// <summary>
    /// Flushes the current path.
    /// </summary>
    public void FlushPath()
    {
        if (this.path != null)
        {
            // After flushing, path is null, so any Add call before EndPath would throw a
            // NullReferenceException; EndPath is the one that starts a fresh path.
            this.GetGraphics().GetTransform().Add(this.path);
        }
        
        this.path = null;
    }

    /// <summary>
    /// Adds a curve.
    /// </summary>
    /// <param name="x">
    /// The x.
    /// </param>
    /// <param name="y">
    /// The y.
    /// </param>
    public void AddCurve(double[][] x, double[][] y)
    {
        int ic, c;
        for (ic = 0; ic < x.Length; ic++)
        {
            for (c = 0; c < x[ic].Length; c++)
            {
                // Only even indices are shifted, so the arrays are read as interleaved pairs whose
                // first value is the coordinate to offset.
                if (c % 2 == 0)
                {
                    // x values are offset by the minimum Y and y values by the minimum X; AddLine
                    // and AddArc follow the same crossed pairing.
                    x[ic][c] = x[ic][c] + this.GetGraphics().GetMinY();
                }
            }
        }
        
        for (ic = 0; ic < y.Length; ic++)
        {
            for (c = 0; c < y[ic].Length; c++)
            {
                if (c % 2 == 0)
                {
                    y[ic][c] = y[ic][c] + this.GetGraphics().GetMinX();
                }
            }
        }
        
        PiecewiseMapper patnb = new PiecewiseMapper(x, y);
        // The arrays passed in are changed in place, so callers see the offset values afterwards.
        this.path.Add(patnb);
    }

    /// <summary>
    /// Adds a line.
    /// </summary>
    /// <param name="x">
    /// The x.
    /// </param>
    /// <param name="y">
    /// The y.
    /// </param>
    public void AddLine(double x, double y)
    {
        this.path.Add(new ValueRange2(x + this.GetGraphics().GetMinY(), y));
    }

    /// <summary>
    /// Adds an arc.
    /// </summary>
    /// <param name="x">
    /// The x.
    /// </param>
    /// <param name="y">
    /// The y.
    /// </param>
    public void AddArc(double x, double y)
    {
        this.path.Add(new SliderRange(x + this.GetGraphics().GetMinX(), y));
    }

    /// <summary>
    /// Ends the current path and starts a new one.
    /// </summary>
    public void EndPath()
    {
        // The finished path is handed to the transform and replaced, so later segments go into a
        // new list rather than the one just stored.
        this.GetGraphics().GetTransform().Add(this.path);
        this.path = new TypedItemList();
    }
    
    /// <summary>
    /// The add rectangle.
    /// </summary>
    /// <param name="r">
    /// The r.
    /// </param>
    public void AddRectangleShape(DoublePair r)
    {
        MutablePoint rect = new MutablePoint(r.GetFirst(), r.GetSecond());
        // Each shape records the current path as its parent before being added to the drawable's
        // node list.
        rect.SetParent(this.path);
        this.GetGraphics().GetNodes().GetItems().Add(rect);
    }

    /// <summary>
    /// The add ellipse.
    /// </summary>
    /// <param name="r">
    /// The ellipse.
    /// </param>
    public void AddEllipseShape(DoublePoint r)
    {
        Point2D elli = new Point2D(r.GetX(), r.GetY());
        elli.SetAnchor(this.path);
        this.GetGraphics().GetNodes().GetItems().Add(elli);
    }

    /// <summary>
    /// The add pie.
    /// </summary>
    /// <param name="r">
    /// The extents.
    /// </param>
    public void AddPieShape(ExtentValues r)
    {
        TriangleBounds pie = new TriangleBounds(r.GetFirst(), r.GetSecond(), r.GetThird(), r.GetFourth(), r.GetFifth(), r.GetSixth());
        pie.SetOwner(this.path);
        this.GetGraphics().GetNodes().GetItems().Add(pie);
    }

    /// <summary>
    /// The add gradient.
    /// </summary>
    /// <param name="r">
    /// The vector.
    /// </param>
    public void AddGradientShape(DoubleVector r)
    {
        ClosePathSegment segment = new ClosePathSegment(r.GetHorizontalValue(), r.GetVerticalValue());
        segment.SetOwner(this.path);
        this.GetGraphics().GetNodes().GetItems().Add(segment);
    }

    /// <summary>
    /// Adds the items.
    /// </summary>
    /// <param name="items">
    /// The items.
    /// </param>
    internal void AddItems(CloneableItemList items)
    {
        foreach (ICloneablePath item in items.GetItems())
        {
            this.GetGraphics().GetNodes().GetItems().Add(item);
        }
    }

    /// <summary>
    /// Adds moved copies of the items.
    /// </summary>
    /// <param name="items">
    /// The items.
    /// </param>
    /// <param name="dx">
    /// The x offset.
    /// </param>
    /// <param name="dy">
    /// The y offset.
    /// </param>
    internal void AddItems(CloneableItemList items, double dx, double dy)
    {
        foreach (ICloneablePath item in items.GetItems())
        {
            // The copies are moved, and the originals in the list are left unchanged.
            ICloneablePath copy = item.Clone2();
            copy.MoveBy(dx, dy);
            this.GetGraphics().GetNodes().GetItems().Add(copy);
        }
    }
}
