/// <summary>
/// Creates one RasterOperation2 bound to itself at construction, and GetTarget returns that same
/// instance every time.
/// </summary>
internal sealed class ListenerHost:PrimitiveArrayOperation {
    private readonly RecordHandlerBase2 target;
    public ListenerHost() {
        target=new RasterOperation2(this);
    }
    public override RecordHandlerBase2 GetTarget() {
        return target;
    }
}
