internal sealed partial class AnnotationShape : DrawingElement2, IAxcProvider, IFormatHolder, IAxcHolder {
    /// <summary>
    /// Never reassigned after construction, but ApplyTransform changes this object in place, so
    /// anything else holding the same PathBuilder sees the change.
    /// </summary>
    private readonly PathBuilder geometry;
    private Pen2 style;
    private Brush2 fill;
    private PathBuilder target;
    private TransformMatrix format;
    /// <summary>
    /// Only geometry and style are set here; fill, target and format stay null until their setters
    /// are called, and CloneWithGeometry copies each of them only when it is non-null.
    /// </summary>
    public AnnotationShape(PathBuilder geometry, Pen2 style) : base() {
        this.geometry = geometry;
        this.style = style;
    }
    public Pen2 GetStyle() {
        return this.style;
    }
    public void SetStyle(Pen2 style) {
        this.style = style;
    }
    public Brush2 GetFill() {
        return this.fill;
    }
    public void SetFill(Brush2 fill) {
        this.fill = fill;
    }
    public PathBuilder Target() {
        return this.target;
    }
    public void SetTarget(PathBuilder target) {
        this.target = target;
    }
    public TransformMatrix Format() {
        return this.format;
    }
    public void SetFormat(TransformMatrix format) {
        this.format = format;
    }
    public PathBuilder GetGeometry() {
        return this.geometry;
    }
    public override void Accept(NodeVisitor visitor) {
        visitor.Visit(this);
    }
    public static AnnotationShape CreateFromPathSource(PointFList points, bool closed, bool smooth) {
        return new AnnotationShape(PathBuilder.FromCurve(points, closed, smooth));
    }
    public static AnnotationShape CreateFromPoints(System.Drawing.PointF[] points, bool closed, bool smooth) {
        return new AnnotationShape(PathBuilder.FromPoints(points, closed, smooth));
    }
    /// <summary>
    /// The returned shape's geometry gets exactly one figure. The closed flag goes to the figure's
    /// bbvq, and the raw coordinate array is wrapped in one PointPath that is added through the
    /// figure's bbvt list.
    /// </summary>
    public static AnnotationShape CreateFromCurve(float[] coordinates, bool closed) {
        AnnotationShape shape = new AnnotationShape();
        PathFigure figure = new PathFigure();
        figure.bbvq(closed);
        shape.GetGeometry().Segments().Add(figure);
        figure.bbvt().Add(new PointPath(coordinates));
        return shape;
    }
    public static AnnotationShape CreateFromRectangle(System.Drawing.RectangleF rectangle) {
        return new AnnotationShape(PathBuilder.FromRectangle(rectangle));
    }
    public static AnnotationShape CreateFromStyledRectangle(System.Drawing.RectangleF rectangle, Pen2 style) {
        return new AnnotationShape(PathBuilder.FromRectangle(rectangle), style);
    }
    public static AnnotationShape CreateFromLine(System.Drawing.PointF start, System.Drawing.PointF end) {
        return new AnnotationShape(PathBuilder.FromLine(start, end));
    }
    public static AnnotationShape CreateFromStyledLine(System.Drawing.PointF start, System.Drawing.PointF end, Pen2 style) {
        return new AnnotationShape(PathBuilder.FromLine(start, end), style);
    }
    /// <summary>
    /// The point becomes a 2 by 2 rectangle centred on it. For example, (5, 7) gives a rectangle at
    /// (4, 6) that spans x 4..6 and y 6..8.
    /// </summary>
    public static AnnotationShape CreateFromStyledPoint(System.Drawing.PointF point, Pen2 style) {
        AnnotationShape shape = CreateFromRectangle(new System.Drawing.RectangleF(point.X - 1F, point.Y - 1F, 2F, 2F));
        shape.SetStyle(style);
        return shape;
    }
    /// <summary>
    /// The transform is applied to the geometry in place rather than to a copy, so call Duplicate
    /// first if the original must survive.
    /// </summary>
    public void ApplyTransform(TransformMatrix matrix) {
        this.GetGeometry().Transform(matrix);
    }
    /// <summary>
    /// The geometry is cloned before it is handed to CloneWithGeometry, so the copy and this shape
    /// can be transformed independently.
    /// </summary>
    public AnnotationShape Duplicate() {
        return this.CloneWithGeometry(this.GetGeometry().Clone());
    }
    /// <summary>
    /// The passed geometry is used as given, not copied. Style, fill, target and format are each
    /// copied through their own copy method, and only when they are non-null.
    /// </summary>
    public AnnotationShape CloneWithGeometry(PathBuilder geometry) {
        AnnotationShape copy = new AnnotationShape(geometry);
        if (this.style != null) {
            copy.style = this.style.Clone();
        }
        if (this.fill != null) {
            copy.fill = this.fill.__n53a7c914917f246039596518();
        }
        if (this.target != null) {
            copy.target = this.target.Clone();
        }
        if (this.format != null) {
            copy.format = this.format.aqck();
        }
        return copy;
    }
    public override DrawingElement2 Clone() {
        return this.Duplicate();
    }
    /// <summary>
    /// A style counts as empty when it is null, when FloatComparer.aswf accepts its width, or when
    /// its brush is null or the brush's __n79b2b9e589e86ee7205fb31b returns true. If the style is
    /// not empty, the result is false and the fill is never inspected. Otherwise the result depends
    /// on the fill: null, or its same check, makes the whole shape empty.
    /// </summary>
    public bool IsEmpty() {
        bool empty = this.style == null || FloatComparer.aswf(this.style.Width());
        if (!empty) {
            empty = this.style.Brush() == null || this.style.Brush().__n79b2b9e589e86ee7205fb31b();
        }
        if (empty) {
            empty = this.fill == null || this.fill.__n79b2b9e589e86ee7205fb31b();
        }
        return empty;
    }
}
