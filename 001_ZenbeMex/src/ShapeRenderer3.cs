/// <summary>
/// Holds per-shape rendering state and builds its drawing pieces on demand. The surface, its
/// overlay figure, the stroke pen, the fill brush and the stroke width are each created by their
/// getter on first use and then cached. Building the surface applies the current stroke and fill
/// and adds the surface to the render context, so the stroke and fill are created at that point if
/// they don't exist yet. Reset drops every cached piece so the next getters rebuild them.
/// ResetState clears only the overlay, origin, dirty flag and clip path.
/// </summary>
internal sealed class ShapeRenderer3 {
    private Shape2 surface;
    private PathSegment clipPath;
    private PathFigure overlay;
    private OverflowFlags anchorInfo;
    private bool dirty;
    private GradientBrush renderContext;
    private object strokeWidth;
    private StrokeStyle stroke;
    private Brush fill;
    private readonly Transform2 shapeMetrics;
    private readonly ShapeLayoutSource layout;
    private readonly ZenbeMex.IWarningCallback warningCallback;
    private ZenbeMex.Drawing.Shape shape;
    private bool isInline;
    private RenderCanvas canvas;
    private readonly ShapeLayoutInfo layoutInfo;
    private System.Drawing.PointF origin = System.Drawing.PointF.Empty;

    internal ShapeRenderer3(ShapeLayoutSource layout, MatrixTransform transform, ZenbeMex.IWarningCallback warningCallback) {
        this.layout = layout;
        this.warningCallback = warningCallback;
        shape = (ZenbeMex.Drawing.Shape)layout.GetShape();
        System.Drawing.SizeF size = layout.GetShape().GetRenderedSize();
        System.Drawing.SizeF sizeInPoints = layout.GetShape().SizeInPoints;
        // A non-empty target size from the layout replaces both the rendered size and the size in
        // points used below for the metrics, layout info and canvas.
        if (!layout.GetTargetSize().IsEmpty) {
            size = layout.GetTargetSize();
            sizeInPoints = layout.GetTargetSizeInPoints();
        }
        shapeMetrics = new Transform2(shape, size, transform);
        renderContext = new GradientBrush(null);
        layoutInfo = ShapeLayoutInfoFactory.Create(shape, size, sizeInPoints, shapeMetrics);
        canvas = new RenderCanvas(shape, shapeMetrics, layoutInfo);
    }

    internal void ResetCanvas() {
        // Builds a new canvas from the current shape field, which SetShape may have changed, and
        // from the metrics and layout info fixed at construction.
        canvas = new RenderCanvas(shape, shapeMetrics, layoutInfo);
    }

    private void CreateSurface() {
        // surface is assigned before the stroke and fill are applied, so CreateFill, reached
        // through GetFill here, passes this new surface to BrushFactory instead of null.
        surface = new Shape2();
        surface.Apply(GetStroke());
        surface.Apply(GetFill());
        renderContext.Add(surface);
    }

    private void CreateOverlay() {
        overlay = new PathFigure();
        overlay.SetClosed(false);
        // Going through GetSurface means that requesting the overlay also creates the surface,
        // stroke and fill if they are missing.
        GetSurface().GetPath().GetFigures().Add(overlay);
    }

    private void CreateStroke() {
        // A hidden layout or an unstroked shape leaves stroke null. Because GetStroke tests for
        // null, every later GetStroke call runs this check again instead of caching the absence.
        if (layoutInfo.IsHidden() || !shape.Stroked) {
            stroke = null;
            return;
        }
        stroke = LineStyleConverter.BuildStrokePen(shape.Stroke, GetStrokeWidth(), warningCallback);
    }

    private void CreateFill() {
        if (layoutInfo.IsHidden()) {
            fill = null;
            return;
        }
        IFillFormat fillFormat = shape.GetFillFormat();
        // No brush is built when the fill format is invisible, the fill is suppressed, the shape
        // is an unlinked OLE object with image bytes, or LineCapConverter reports no fill.
        if (!fillFormat.IsVisible() || shape.IsFillSuppressed() || IsUnlinkedOleObject() || LineCapConverter.HasNoFill(shape)) {
            fill = null;
            return;
        }
        // The shape's rotation reaches the brush only when the fill is set to rotate; otherwise 0
        // is used. isInline is read at this moment, so a later SetInline has no effect until the
        // fill is rebuilt.
        float rotation = shape.IsFillRotated() ? (float)shape.Rotation : 0f;
        System.Drawing.SizeF size = layoutInfo.GetSize();
        fill = BrushFactory.CreateBrush(fillFormat, size, rotation, shapeMetrics, isInline, surface);
    }

    private bool IsUnlinkedOleObject() {
        // True only for an OLE shape whose embedded object exists and is not linked, when shape
        // attribute 443 is absent and image bytes are present.
        object attribute = shape.FetchShapeAttr(443);
        bool unlinked = shape.OleFormat != null && shape.OleFormat.GetOleObject() != null && !shape.OleFormat.GetOleObject().IsLinked();
        return shape.IsOleShape() & unlinked && attribute == null && shape.HasImageBytes();
    }

    internal void Reset() {
        surface = null;
        stroke = null;
        fill = null;
        strokeWidth = null;
        ResetState();
    }

    internal void ResetState() {
        overlay = null;
        origin = System.Drawing.PointF.Empty;
        dirty = false;
        clipPath = null;
    }

    internal Transform2 GetShapeMetrics() {
        return shapeMetrics;
    }

    internal GradientBrush GetRenderContext() {
        return renderContext;
    }

    internal void SetRenderContext(GradientBrush value) {
        renderContext = value;
    }

    internal Shape2 GetSurface() {
        if (surface == null) {
            CreateSurface();
        }
        return surface;
    }

    internal PathFigure GetOverlay() {
        if (overlay == null) {
            CreateOverlay();
        }
        return overlay;
    }

    internal StrokeStyle GetStroke() {
        if (stroke == null) {
            CreateStroke();
        }
        return stroke;
    }

    internal Brush GetFill() {
        // A fill that is an EffectElement is rebuilt on every call, and a null fill is retried, so
        // only other brush types stay cached.
        if (fill == null || fill is EffectElement) {
            CreateFill();
        }
        return fill;
    }

    internal System.Drawing.PointF GetOrigin() {
        return origin;
    }

    internal OverflowFlags GetAnchorInfo() {
        return anchorInfo;
    }

    internal void SetPosition(System.Drawing.PointF position, OverflowFlags flags) {
        // Origin and anchor flags are set together, but ResetState restores only the origin and
        // leaves the anchor flags as they were.
        origin = position;
        anchorInfo = flags;
    }

    internal bool IsDirty() {
        return dirty;
    }

    internal void SetDirty(bool value) {
        dirty = value;
    }

    internal PathSegment GetClipPath() {
        return clipPath;
    }

    internal void SetClipPath(PathSegment value) {
        clipPath = value;
    }

    internal float GetStrokeWidth() {
        if (strokeWidth == null) {
            // The layout line width is clamped to at least 0.14 and boxed into strokeWidth, so
            // null can mark it as not yet computed. Reset clears it.
            strokeWidth = (float)System.Math.Max(layout.GetLineWidth(), 0.14);
        }
        return (float)strokeWidth;
    }

    public ZenbeMex.Drawing.Shape GetShape() {
        return shape;
    }

    public void SetShape(ZenbeMex.Drawing.Shape value) {
        shape = value;
    }

    internal ZenbeMex.IWarningCallback GetWarningCallback() {
        return warningCallback;
    }

    internal bool IsInline() {
        return isInline;
    }

    internal void SetInline(bool value) {
        isInline = value;
    }

    public ShapeLayoutInfo GetLayoutInfo() {
        return layoutInfo;
    }

    public RenderCanvas GetCanvas() {
        return canvas;
    }

    public void SetCanvas(RenderCanvas value) {
        canvas = value;
    }
}
