/// <summary>
/// Tints colors toward white. ProcessPackage hands two matrices to the processor's overlay filter
/// through bhbf: first ColorMatrices.akee(), then the tint matrix. Transform applies the product of
/// the same two matrices, in that order, to a single color.
/// </summary>
internal sealed class ContextualRewriter : DocumentTransformer {
    readonly ArgbColor3 tintColor;

    public ContextualRewriter(ArgbColor3 tintColor) {
        this.tintColor = tintColor;
    }

    public override void ProcessPackage(ImageProcessor processor) {
        processor.GetOverlay().bhbf(ColorMatrices.akee());
        ColorFilter filter = processor.GetOverlay();
        filter.bhbf(ColorMatrices.CreateTintMatrix(tintColor, ArgbColor3.White));
    }

    public override ArgbColor3 Transform(ArgbColor3 color) {
        ColorMatrix2 matrix = ColorMatrices.akee();
        return ColorMatrix2.Transform(color, ColorMatrix2.Multiply(matrix, ColorMatrices.CreateTintMatrix(tintColor, ArgbColor3.White)));
    }
}
