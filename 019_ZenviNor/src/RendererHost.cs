/// <summary>
/// Renderer that forwards records to a raster operation.
/// </summary>
internal sealed class RendererHost : ArcRenderer3
{
    private readonly RasterOperation2 _operation;

    public RendererHost()
    {
        // The operation is given this renderer, so records it receives can call back into the
        // host.
        _operation = new RasterOperation2(this);
    }

    public override RecordHandlerBase2 GetTarget()
    {
        return _operation;
    }
}
