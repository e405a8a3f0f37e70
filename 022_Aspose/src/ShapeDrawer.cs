/// <summary>
/// Builds figures on a canvas. Each Add method wraps its input in a shape, links the shape to the
/// current figure and appends it to the canvas layer set. CommitFigure moves the figure into the
/// canvas's figure list. Position and scale calls are passed straight to the canvas.
/// </summary>
internal sealed class ShapeDrawer
{
    private TypedItemList currentFigure;
    private Canvas canvas;

    /// <summary>
    /// Initializes a new instance of the <see cref="ShapeDrawer" /> class.
    /// </summary>
    /// <param name="canvas">The canvas.</param>
    public ShapeDrawer(Canvas canvas)
    {
        this.currentFigure = new TypedItemList();
        this.canvas = canvas;
        canvas.SetPositionX(1000);
    }

    /// <summary>
    /// Gets the canvas.
    /// </summary>
    /// <returns>The canvas.</returns>
    public Canvas GetCanvas()
    {
        return this.canvas;
    }

    public void SetPosition(double x, double y)
    {
        this.canvas.SetPositionX(x);
        this.canvas.SetPositionY(y);
    }

    public void SetScale(double x, double y)
    {
        this.canvas.SetScaleX(x);
        this.canvas.SetScaleY(y);
    }

    /// <summary>
    /// The figure can be committed once. Afterwards the field is null, so later commits add nothing
    /// and new segments are linked to null, as nothing in this class creates another figure.
    /// </summary>
    public void CommitFigure()
    {
        if (this.currentFigure != null)
        {
            this.canvas.GetFigures().Add(this.currentFigure);
        }

        this.currentFigure = null;
    }

    public void AddLineSegment(LineArgs args)
    {
        LineSegment segment = new LineSegment(args.GetFrom(), args.GetTo());
        segment.SetFigure(this.currentFigure);
        this.canvas.GetLayerSet().Layers().Add(segment);
    }

    public void AddArcSegment(ScalePair scale)
    {
        ArcSegment segment = new ArcSegment(scale.Horizontal(), scale.Vertical());
        segment.SetFigure(this.currentFigure);
        this.canvas.GetLayerSet().Layers().Add(segment);
    }

    public void AddCurveSegment(AffineMatrix matrix)
    {
        // The matrix's six components, in the order M11, M12, M21, M22, OffsetX, OffsetY, become
        // the shape's constructor arguments.
        TriangleShape segment = new TriangleShape(matrix.M11(), matrix.M12(), matrix.M21(), matrix.M22(), matrix.OffsetX(), matrix.OffsetY());
        segment.SetClipPath(this.currentFigure);
        this.canvas.GetLayerSet().Layers().Add(segment);
    }

    public void AddMoveSegment(CoordinatePair point)
    {
        PointShape segment = new PointShape(point.GetX(), point.GetY());
        segment.SetAnchor(this.currentFigure);
        this.canvas.GetLayerSet().Layers().Add(segment);
    }

    internal void AppendSegments(LayerSet layerSet)
    {
        // Adds the same segment objects, so both layer sets then share them.
        foreach (IAffineMatrix segment in layerSet.Layers())
        {
            this.canvas.GetLayerSet().Layers().Add(segment);
        }
    }

    internal void AppendOffsetSegments(LayerSet layerSet, double dx, double dy)
    {
        foreach (IAffineMatrix segment in layerSet.Layers())
        {
            // Adds the object returned by GetInverse, moved by dx and dy, instead of the segment
            // itself.
            IAffineMatrix copy = segment.GetInverse();
            copy.Translate(dx, dy);
            this.canvas.GetLayerSet().Layers().Add(copy);
        }
    }
}
