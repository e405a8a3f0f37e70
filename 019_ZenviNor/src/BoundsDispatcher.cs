/// <summary>
/// Builds one RecordHandlerBase3 over itself at construction, and GetTarget returns that same
/// instance. ExecuteCore reads a source rectangle and a destination rectangle from eight option
/// values. It also reads the fill mode, a color and a matrix. When a clip region is present it
/// turns that region into an image using the context palette, and otherwise passes null. All of
/// these go to DrawRaster.
/// </summary>
internal sealed class BoundsDispatcher:ObjectHandlerBase {
    private readonly RecordHandlerBase3 target;
    public BoundsDispatcher() {
        target=new RecordHandlerBase3(this);
    }
    public override ElementVisitor5 GetTarget() {
        return target;
    }
    protected override void ExecuteCore(RasterOptions options,DeviceContext context) {
        RasterOperation operation;
        Color2 color;
        AffineMatrix8 matrix;
        RasterImage3 clip;
        IntRectangle source=new IntRectangle(options.GetAlpha(),options.GetOpacity(),options.GetRotation(),options.GetFlags());
        IntRectangle destination=new IntRectangle(options.GetWidth(),options.GetHeight(),options.GetOffsetX(),options.GetOffsetY());
        operation=options.GetFillMode();
        color=options.GetColorSpace().ToColor();
        matrix=options.GetPalette().ToMatrix();
        clip=options.GetClipRegion()!=null ? options.GetClipRegion().CreateImage(context.GetPalette()):null;
        DrawRaster(operation,clip,source,destination,color,matrix,context);
    }
}
