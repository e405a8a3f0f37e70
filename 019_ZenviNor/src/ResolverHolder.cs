/// <summary>
/// Creates one RasterOperation2 bound to itself at construction and returns that same instance from
/// every GetTarget call.
/// </summary>
internal sealed class ResolverHolder : PathNodeTransformer
{
    private readonly RecordHandlerBase2 _handler;

    public ResolverHolder()
    {
        _handler = new RasterOperation2(this);
    }

    public override RecordHandlerBase2 GetTarget()
    {
        return _handler;
    }
}
