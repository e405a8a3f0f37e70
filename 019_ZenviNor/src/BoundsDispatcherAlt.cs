/// <summary>
/// Keeps one RecordHandlerBase3 bound to itself, and GetTarget returns it. WriteValueCore fills
/// source and destination rectangles from the layer state; both rectangles reuse the start and end
/// index. It reads the brush, a color from the transform and a matrix from the palette. It builds a
/// clip image from the bounds only when they exist, otherwise null, and forwards everything to
/// DrawRaster.
/// </summary>
internal sealed class BoundsDispatcherAlt:BaseValueWriter {
    private readonly RecordHandlerBase3 target;
    public BoundsDispatcherAlt() {
        target=new RecordHandlerBase3(this);
    }
    public override ElementVisitor5 GetTarget() {
        return target;
    }
    protected override void WriteValueCore(LayerState2 state,DeviceContext context) {
        RasterOperation operation;
        Color2 color;
        AffineMatrix8 matrix;
        RasterImage3 clip;
        IntRectangle source=new IntRectangle(state.GetFlags(),state.GetDepth(),state.GetStartIndex(),state.GetEndIndex());
        IntRectangle destination=new IntRectangle(state.GetRowCount(),state.GetColumnCount(),state.GetStartIndex(),state.GetEndIndex());
        operation=state.GetBrush();
        color=state.GetTransform().ToColor();
        matrix=state.GetPalette().ToMatrix();
        clip=state.GetBounds()!=null ? state.GetBounds().CreateImage(context.GetPalette()):null;
        DrawRaster(operation,clip,source,destination,color,matrix,context);
    }
}
