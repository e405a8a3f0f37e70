/// <summary>
/// Casts the cache key to RasterOptions and passes it to the subclass's Render; a non-null key of
/// any other type makes the cast throw.
/// </summary>
internal abstract class ObjectHandlerBase : ForwardingRenderer
{
    protected abstract void Render(RasterOptions options, DeviceContext context);

    public override void RenderTo(FileCacheKey key, DeviceContext context)
    {
        RasterOptions options = (RasterOptions)key;
        Render(options, context);
    }
}
