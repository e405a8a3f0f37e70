/// <summary>
/// Turns a visit over a drawable tree into calls on an EncodedWriter. Block begin and end calls
/// open and close a block sized to the block's width and height. Groups, shapes and borders open
/// elements through the writer's shape writer, and anchors are written directly. Finish closes the
/// writer and must be called once the visit is done.
/// </summary>
internal sealed class XamlOutputWriter : VisitorBase2 {
    private readonly EncodedWriter writer;

    private string outputPath;

    private readonly Options options;

    /// <summary>
    /// Registered as the visitor in the constructor. Its context is passed to VisibilityCheck when
    /// borders are filtered.
    /// </summary>
    private readonly VisitState visitState = new VisitState();

    public XamlOutputWriter(System.IO.Stream stream, SaveOptions2 saveOptions) {
        writer = new EncodedWriter(stream, saveOptions);
        options = new Options(saveOptions.GetRenderingOptions());
        SetVisitor(visitState);
    }

    /// <summary>
    /// The drawable calls back into this class's Visit and VisitEnd overrides through the visitor
    /// registered with the base class.
    /// </summary>
    public void AcceptVisitor(Drawable drawable) {
        drawable.Accept(GetVisitor());
    }

    public void Finish() {
        writer.Close();
    }

    public override void Visit(BlockData block) {
        writer.BeginBlock(block.GetWidth(), block.GetHeight());
    }

    public override void VisitEnd(BlockData block) {
        writer.EndBlock();
    }

    public override void Visit(ShapeGroup group) {
        writer.GetShapeWriter().BeginElement(group);
    }

    public override void VisitEnd(ShapeGroup group) {
        writer.GetShapeWriter().EndElement();
    }

    public override void Visit(ShapeNode2 shape) {
        // Hidden shapes open no element, so nothing is written for them.
        if (shape.IsHidden()) {
            return;
        }
        writer.GetShapeWriter().BeginElement(shape);
    }

    public override void Visit(DrawingShape shape) {
        writer.GetShapeWriter().BeginElement(shape);
    }

    public override void Visit(Border3 border) {
        // VisibilityCheck may return null, and in that case the border writes nothing.
        border = VisibilityCheck.Filter(border, GetVisitor(), options, visitState.GetContext());
        if (border != null) {
            writer.GetShapeWriter().BeginElement(border);
        }
    }

    public override void Visit(TextAnchor2 anchor) {
        writer.WriteAnchor(anchor);
    }

    public string GetOutputPath() {
        return outputPath;
    }

    public void SetOutputPath(string path) {
        outputPath = path;
    }
}
