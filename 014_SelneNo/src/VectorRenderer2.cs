/// <summary>
/// Builds a nested canvas tree of paths. It tracks the current canvas, a group transform, and the
/// stroke, fill, text fill and font it hands out through the base-class getters.
/// </summary>
internal sealed class VectorRenderer2 : VectorCanvasBase {
    private BrushBase outlinePen;
    private BrushBase textPen;
    private TextFont font;
    private PenStyle2 brush;
    private Transform2D currentGroup;
    private bool groupingEnabled;

    /// <summary>
    /// Graphics state is replaced with a DefaultStateFactory right after the base constructor runs.
    /// </summary>
    public VectorRenderer2(SelneNo.ImageOptions.VectorRasterizationOptions options) : base((IDisposableProvider)new PassThroughHelper(), options) {
        graphicsState = new DefaultStateFactory(null);
    }

    public Transform2D GetCurrentGroup() {
        return currentGroup;
    }

    public void SetCurrentGroup(Transform2D value) {
        currentGroup = value;
    }

    public bool IsGroupingEnabled() {
        return groupingEnabled;
    }

    public void SetGroupingEnabled(bool value) {
        groupingEnabled = value;
    }

    public void AddPath(Aspose.Rendering.GarmenixPath path) {
        currentCanvas.AddPath(path);
    }

    /// <summary>
    /// The new canvas is attached to the current one before it becomes current, so PopCanvas can
    /// climb back through GetParent.
    /// </summary>
    public void PushCanvas(Transform2D transform) {
        Aspose.Rendering.GarmenixCanvas canvas = new Aspose.Rendering.GarmenixCanvas();
        currentCanvas.Add(canvas);
        canvas.SetTransform(transform);
        currentCanvas = canvas;
    }

    /// <summary>
    /// Moves up only when a parent canvas exists and is not the root; popping a direct child of the
    /// root leaves that child current.
    /// </summary>
    public void PopCanvas() {
        Aspose.Rendering.GarmenixCanvas parent = currentCanvas.GetParent() as Aspose.Rendering.GarmenixCanvas;
        if (parent != null && parent != rootCanvas) {
            currentCanvas = parent;
        }
    }

    /// <summary>
    /// A null transform is ignored. If the current canvas has no transform it gets a new
    /// Transform2D, and the argument is then multiplied into it.
    /// </summary>
    public void AddToGroup(Transform2D transform) {
        if (transform == (Transform2D)null) {
            return;
        }

        if (currentCanvas.GetTransform() == (Transform2D)null) {
            currentCanvas.SetTransform(new Transform2D());
        }

        currentCanvas.GetTransform().Multiply(transform);
    }

    public void SetBrush(PenStyle2 value) {
        brush = value;
    }

    public void SetOutlinePen(BrushBase value) {
        outlinePen = value;
    }

    public void DrawPath(Aspose.Rendering.GarmenixPath path, bool applyGroup) {
        // Both operands are evaluated; the path is transformed in place only when a group is set
        // and applyGroup is true.
        if (GetCurrentGroup() != (Transform2D)null & applyGroup) {
            path.Transform(GetCurrentGroup());
        }

        // With grouping on, a stroked clone is added first and the original is added at the end
        // without a pen; otherwise the original itself carries the stroke.
        if (IsGroupingEnabled()) {
            Aspose.Rendering.GarmenixPath copy = path.Clone();
            copy.SetPen(GetStrokeStyle());
            currentCanvas.Add(copy);
        } else {
            path.SetPen(GetStrokeStyle());
        }

        if (path.IsClosed()) {
            path.SetBrush(GetFillStyle());
        }

        currentCanvas.Add(path);
    }

    public void DrawPath(Aspose.Rendering.GarmenixPath path) {
        DrawPath(path, true);
    }

    public void SetFont(TextFont value) {
        // Null falls back to a regular font of size 16.
        font = value ?? new TextFont(16f, GraphicsConversions.ToDrawing(SelneNo.FontStyle.Regular), new FontMetrics2());
    }

    public void SetTextPen(BrushBase value) {
        textPen = value;
    }

    public override TextFont GetFont() {
        return font;
    }

    public override BrushBase GetTextFill() {
        return textPen;
    }

    /// <summary>
    /// The brush field supplies both the stroke and border style, and outlinePen supplies the fill.
    /// </summary>
    public override PenStyle2 GetStrokeStyle() {
        return brush;
    }

    public override PenStyle2 GetBorderStyle() {
        return brush;
    }

    public override BrushBase GetFillStyle() {
        return outlinePen;
    }
}
