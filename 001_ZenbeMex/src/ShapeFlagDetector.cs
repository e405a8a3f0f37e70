/// <summary>
/// Answers whether any node reached by a LayoutNode2's Accept is a hit. A hit is a shape whose
/// stroke or fill brush passes EmptyValueScanner.Scan, image bytes for which ByteTransform.HasAlpha
/// holds, or a run with a non-opaque start or end color. Each Visit returns at once when the flag
/// is already set, so the first hit stays.
/// </summary>
internal sealed class ShapeFlagDetector : NodeVisitor2 {
    private bool found;
    private ShapeFlagDetector() {
        this.Found(false);
    }
    public static bool Detect(LayoutNode2 node) {
        // A fresh detector for each call keeps the flag from carrying over between Detect calls.
        ShapeFlagDetector detector = new ShapeFlagDetector();
        node.Accept(detector);
        return detector.Found();
    }
    public override void Visit(DrawingShape shape) {
        if (this.Found()) {
            return;
        }
        if (shape.GetStroke() != null) {
            // The flag is written only while it is false, so a false scan result here changes
            // nothing, and the fill is checked only if the stroke misses.
            this.Found(EmptyValueScanner.Scan(shape.GetStroke()));
            if (this.Found()) {
                return;
            }
        }
        if (shape.GetFill() != null && shape.GetFill().Brush() != null) {
            this.Found(EmptyValueScanner.Scan(shape.GetFill().Brush()));
        }
    }
    public override void Visit(ImageNode2 image) {
        if (this.Found()) {
            return;
        }
        this.Found(ByteTransform.HasAlpha(image.GetImageBytes()));
    }
    public override void Visit(ClusterRun run) {
        if (this.Found()) {
            return;
        }
        if (!ColorInterpolator.IsOpaque(run.StartColor()) || !ColorInterpolator.IsOpaque(run.EndColor())) {
            this.Found(true);
        }
    }
    private bool Found() {
        return found;
    }
    private void Found(bool value) {
        found = value;
    }
}
