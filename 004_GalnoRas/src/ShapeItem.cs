/// <summary>
/// Wraps a slide auto shape as a comparison node and exposes its size, position, text frame and
/// style for comparison. The constructor builds the style target from the shape, records the
/// shape's transform and bounds, and loads one paragraph item per text paragraph. Geometry getters
/// and setters act on the live shape. Bounds, change type, the child list and the style-change list
/// are fields that start as a snapshot, None or empty, and can be replaced.
/// </summary>
internal sealed class ShapeItem : TextStyleBase {
    private readonly Aspose.Slides.IAutoShape autoShape;
    private ChartTitleStyle styleTarget;
    private GalnoRas.Comparison.Options.ChangeType changeType;
    private System.Collections.Generic.List<ComparisonNode3> children;
    private System.Collections.Generic.List<GalnoRas.Comparison.Result.StyleChangeInfo> styleChanges;
    private System.Drawing.RectangleF bounds;
    internal ShapeItem(Aspose.Slides.IAutoShape shape) {
        styleChanges = new System.Collections.Generic.List<GalnoRas.Comparison.Result.StyleChangeInfo>();
        styleTarget = new GalnoRas.Comparison.Slides.Styles.ComparisonAutoShapeStyle(shape);
        autoShape = shape;
        changeType = GalnoRas.Comparison.Options.ChangeType.None;
        children = new System.Collections.Generic.List<ComparisonNode3>();
        // Bounds are a snapshot taken here, so later SetWidth, SetLeft and similar calls change
        // the shape but not this rectangle. The style's XForm set next also captures values, in
        // the order height, width, X, Y.
        bounds = new System.Drawing.RectangleF(shape.X, shape.Y, shape.Width, shape.Height);
        (this.ReadStyleTarget() as GalnoRas.Comparison.Slides.Styles.ComparisonAutoShapeStyle).XForm = new Vector4Value(autoShape.Height, autoShape.Width, autoShape.X, autoShape.Y);
        // Paragraph loading runs last because it reads autoShape, which is assigned above.
        LoadParagraphs();
    }
    internal override float Width() {
        return autoShape.Width;
    }
    internal override void SetWidth(float value) {
        autoShape.Width = value;
    }
    internal override float Height() {
        return autoShape.Height;
    }
    internal override void SetHeight(float value) {
        autoShape.Height = value;
    }
    internal override float Left() {
        return autoShape.X;
    }
    internal override void SetLeft(float value) {
        autoShape.X = value;
    }
    /// <summary>
    /// Bottom reads and writes the shape's Y value directly.
    /// </summary>
    internal override float Bottom() {
        return autoShape.Y;
    }
    internal override void SetBottom(float value) {
        autoShape.Y = value;
    }
    internal sealed override ChartTitleStyle ReadStyleTarget() {
        return styleTarget;
    }
    internal sealed override void WriteStyleTarget(ChartTitleStyle value) {
        styleTarget = value;
    }
    /// <summary>
    /// A new wrapper is created on every call, so GetKey and other callers never share one
    /// instance.
    /// </summary>
    public override TextFrameBase GetTextFrame() {
        return new TextFrameWrapper2(autoShape.TextFrame);
    }
    internal override string GetShapeTypeName() {
        return autoShape.ShapeType.ToString();
    }
    internal sealed override GalnoRas.Comparison.Options.ChangeType ReadChangeType() {
        return changeType;
    }
    internal sealed override void WriteChangeType(GalnoRas.Comparison.Options.ChangeType value) {
        changeType = value;
    }
    internal sealed override System.Collections.Generic.List<ComparisonNode3> ReadChildren() {
        return children;
    }
    internal sealed override void WriteChildren(System.Collections.Generic.List<ComparisonNode3> value) {
        children = value;
    }
    internal sealed override System.Collections.Generic.List<GalnoRas.Comparison.Result.StyleChangeInfo> ReadStyleChanges() {
        return styleChanges;
    }
    internal sealed override void WriteStyleChanges(System.Collections.Generic.List<GalnoRas.Comparison.Result.StyleChangeInfo> value) {
        styleChanges = value;
    }
    /// <summary>
    /// Appends to the current children list, which WriteChildren may have replaced. Paragraph items
    /// from LoadParagraphs go to the inherited childNodes collection instead.
    /// </summary>
    internal override void AttachChild(ComparisonNode3 child) {
        ReadChildren().Add(child);
    }
    private void LoadParagraphs() {
        foreach (Aspose.Slides.IParagraph paragraph in autoShape.TextFrame.Paragraphs) {
            childNodes.Add(new ParagraphComparisonItem(paragraph));
        }
    }
    internal override object ReadSource() {
        return autoShape;
    }
    /// <summary>
    /// The key is the frame's full text, so two shapes with identical text produce the same key.
    /// </summary>
    internal override string GetKey() {
        return GetTextFrame().GetText();
    }
    internal override System.Drawing.RectangleF ReadBounds() {
        return bounds;
    }
    internal override void WriteBounds(System.Drawing.RectangleF value) {
        bounds = value;
    }
    public override string GetDisplayText() {
        return "Shape";
    }
}
