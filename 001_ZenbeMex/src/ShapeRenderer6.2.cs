/// <summary>
/// Lazily builds and caches the drawable parts of one shape: a DrawingShape holding a stroke and a
/// fill, an open PathFigure added to that DrawingShape's path, and the stroke width. Each getter
/// creates its part on first use. Reset drops every cached part, while ResetState only clears the
/// frame label, origin, readiness and frame settings. Layout and metrics are built once in the
/// constructor and are never replaced.
/// </summary>
internal sealed class ShapeRenderer6 {
    private DrawingShape drawingShape;
    private Geometry frameSettings;
    private PathFigure frameLabel;
    private OverflowState anchorMode;
    private bool ready;
    private ShapeGroup renderContext;
    /// <summary>
    /// Stored as a boxed float so that null can mean "not yet computed"; Reset sets it back to
    /// null.
    /// </summary>
    private object strokeWidth;
    private NodeWriter2 strokeBrush;
    private FillSource2 geometry;
    private readonly ShapeTransformer layout;
    private readonly FillSource fillSource;
    private readonly ZenbeMex.IWarningCallback warningCallback;
    private ZenbeMex.Drawing.Shape shape;
    private bool editable;
    private RotationCalculator painter;
    private readonly ShapeMetrics metrics;
    private System.Drawing.PointF origin = System.Drawing.PointF.Empty;
    internal ShapeRenderer6(FillSource source, IShapeOptions options, ZenbeMex.IWarningCallback callback) {
        fillSource = source;
        warningCallback = callback;
        shape = (ZenbeMex.Drawing.Shape)(object)source.GetShapeNode();
        System.Drawing.SizeF size = source.GetShapeNode().GetBoundsSize();
        System.Drawing.SizeF sizeInPoints = source.GetShapeNode().SizeInPoints;
        // A non-empty override size replaces both the bounds size and the size in points, so
        // layout and metrics are built from the override.
        if (!source.GetOverrideSize().IsEmpty) {
            size = source.GetOverrideSize();
            sizeInPoints = source.GetOverrideSizeInPoints();
        }
        layout = new ShapeTransformer(shape, size, options);
        renderContext = new ShapeGroup(null);
        metrics = ShapeLayoutCalculator.CreateShapeGeometry(shape, size, sizeInPoints, layout);
        painter = new RotationCalculator(shape, layout, metrics);
    }
    /// <summary>
    /// Rebuilds the painter from the current shape with the original layout and metrics, which
    /// matters after SetShape.
    /// </summary>
    internal void ResetPainter() {
        painter = new RotationCalculator(shape, layout, metrics);
    }
    private void CreateDrawingShape() {
        // The DrawingShape is assigned before its stroke and fill are fetched, because
        // CreateGeometry passes the drawingShape field to FillFactory.CreateFill.
        drawingShape = new DrawingShape();
        drawingShape.Add(GetStrokeBrush());
        drawingShape.Add(GetGeometry());
        renderContext.Add((Drawable)drawingShape);
    }
    private void CreateFrameLabel() {
        frameLabel = new PathFigure();
        frameLabel.SetClosed(false);
        // Fetching the path through GetShapeGroup first creates and registers the DrawingShape if
        // it does not exist yet.
        GetShapeGroup().GetPath().GetFigures().Add(frameLabel);
    }
    private void CreateStrokeBrush() {
        // Empty metrics or an unstroked shape leave no stroke, so each later GetStrokeBrush call
        // tries creation again.
        if (metrics.IsEmpty() || !shape.Stroked) {
            strokeBrush = null;
            return;
        }
        strokeBrush = StrokeFactory2.CreateStroke(shape.Stroke, GetStrokeWidth(), warningCallback);
    }
    private void CreateGeometry() {
        if (metrics.IsEmpty()) {
            geometry = null;
            return;
        }
        IBrushStyle fill = shape.GetFillStyle();
        // No fill is made when the fill style is disabled, fill is suppressed, or the shape is an
        // OLE placeholder or an image shape.
        if (!fill.IsEnabled() || shape.IsFillSuppressed() || IsOlePlaceholder() || ImageHelper.IsImageShape(shape)) {
            geometry = null;
            return;
        }
        // The shape's rotation applies to the fill only when the fill is marked as rotated.
        float rotation = shape.IsFillRotated() ? (float)shape.Rotation : 0f;
        System.Drawing.SizeF size = metrics.GetSize();
        geometry = FillFactory.CreateFill(fill, size, rotation, layout, editable, drawingShape);
    }
    private bool IsOlePlaceholder() {
        object attribute = shape.GetShapeAttribute(443);
        bool hasOleContent = shape.OleFormat != null && shape.OleFormat.GetOleObject() != null && !shape.OleFormat.GetOleObject().IsEmpty();
        // True only for an OLE object with non-empty OLE content and an image, and with no value
        // for the shape attribute it looks up.
        return shape.IsOleObject() & hasOleContent && attribute == null && shape.HasImage();
    }
    internal void Reset() {
        drawingShape = null;
        strokeBrush = null;
        geometry = null;
        strokeWidth = null;
        ResetState();
    }
    /// <summary>
    /// Clears positioning and readiness but keeps the cached DrawingShape, stroke, fill and stroke
    /// width.
    /// </summary>
    internal void ResetState() {
        frameLabel = null;
        origin = System.Drawing.PointF.Empty;
        ready = false;
        frameSettings = null;
    }
    internal ShapeTransformer GetLayout() {
        return layout;
    }
    internal ShapeGroup GetRenderContext() {
        return renderContext;
    }
    internal void SetRenderContext(ShapeGroup value) {
        renderContext = value;
    }
    internal DrawingShape GetShapeGroup() {
        if (drawingShape == null) {
            CreateDrawingShape();
        }
        return drawingShape;
    }
    internal PathFigure GetFrameLabel() {
        if (frameLabel == null) {
            CreateFrameLabel();
        }
        return frameLabel;
    }
    internal NodeWriter2 GetStrokeBrush() {
        if (strokeBrush == null) {
            CreateStrokeBrush();
        }
        return strokeBrush;
    }
    internal FillSource2 GetGeometry() {
        // A cached BitmapImage fill is rebuilt on every call, and so is a null fill.
        if (geometry == null || (object)geometry is BitmapImage) {
            CreateGeometry();
        }
        return geometry;
    }
    internal System.Drawing.PointF GetOrigin() {
        return origin;
    }
    internal OverflowState GetAnchorMode() {
        return anchorMode;
    }
    internal void SetOrigin(System.Drawing.PointF value, OverflowState mode) {
        origin = value;
        anchorMode = mode;
    }
    internal bool IsReady() {
        return ready;
    }
    internal void SetReady(bool value) {
        ready = value;
    }
    internal Geometry GetFrameSettings() {
        return frameSettings;
    }
    internal void SetFrameSettings(Geometry value) {
        frameSettings = value;
    }
    internal float GetStrokeWidth() {
        if (strokeWidth == null) {
            // The line width is clamped to at least 0.14: 0 becomes 0.14, while 2.5 stays 2.5.
            strokeWidth = (float)System.Math.Max(fillSource.GetLineWidth(), 0.14);
        }
        return (float)strokeWidth;
    }
    public ZenbeMex.Drawing.Shape GetShape() {
        return shape;
    }
    /// <summary>
    /// Only the shape reference changes; the layout, metrics and painter still reflect the
    /// constructor's shape until ResetPainter runs.
    /// </summary>
    public void SetShape(ZenbeMex.Drawing.Shape value) {
        shape = value;
    }
    internal ZenbeMex.IWarningCallback GetWarningCallback() {
        return warningCallback;
    }
    internal bool IsEditable() {
        return editable;
    }
    internal void SetEditable(bool value) {
        editable = value;
    }
    public ShapeMetrics GetMetrics() {
        return metrics;
    }
    public RotationCalculator GetPainter() {
        return painter;
    }
    public void SetPainter(RotationCalculator value) {
        painter = value;
    }
}
