/// <summary>
/// Creates one RasterOperation2 bound to itself and returns that same instance from GetTarget.
/// </summary>
internal sealed class ContextHolderTwo : ObjectWriterBase {
    private readonly RecordHandlerBase2 target;
    public ContextHolderTwo() {
        target = new RasterOperation2(this);
    }
    public override RecordHandlerBase2 GetTarget() {
        return target;
    }
}
