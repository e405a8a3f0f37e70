/// <summary>
/// Renders a hatch pattern. The matrix scales points to pixels, with the transform's matrix
/// appended when present. The hatch image is drawn into an 8 by 8 writer at a scale of 8. Apply
/// writes the result to the loader; TryApply always declines and CreateContext returns null.
/// </summary>
internal sealed class SolidBrush : TransformOperation {
    private readonly PageSetupWriter writer;
    public SolidBrush(ElementContext context, string name, HatchBrushData hatch, Transform2 transform) : base(context, name) {
        float scale = (float)UnitConverter.PointToPixel(1d);
        TransformMatrix matrix = new TransformMatrix(scale, 0f, 0f, scale, 0f, 0f);
        if (transform.Matrix() != null) {
            matrix.Multiply(transform.Matrix(), System.Drawing.Drawing2D.MatrixOrder.Append);
        }
        writer = new PageSetupWriter(context, matrix, new System.Drawing.Size(8, 8));
        writer.Graphics().DrawImage(ImageEncoder2.CreateHatchImage(hatch), new TransformMatrix(8f, 0f, 0f, 8f, 0f, 0f), (CropRectangle)null, writer.GetLayoutSource());
    }
    public override void Apply(IClipboardLoader loader) {
        writer.WriteTo(loader);
    }
    public override bool TryApply(FillSource2 source, Transform2 transform) {
        return false;
    }
    public override string DisplayName() {
        return writer.Name();
    }
    public override ClipRegion CreateContext() {
        return null;
    }
}
