/// <summary>
/// Casts the key to PenKey and sets the device context's raster operation to its pen style. Other
/// key types make the cast throw.
/// </summary>
internal sealed class ValueWriterVisitor : ForwardingHandler
{
    protected override void Process(FileCacheKey key, DeviceContext context)
    {
        PenKey penKey = (PenKey)key;
        context.SetRasterOp(penKey.GetPenStyle());
    }
}
