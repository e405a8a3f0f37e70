/// <summary>
/// Casts the rendered key to CacheEntry and hands it, with the device context, to ProcessNode.
/// </summary>
internal abstract class NodeVisitor2 : ForwardingRenderer
{
    public override void RenderTo(FileCacheKey key, DeviceContext context)
    {
        var entry = (CacheEntry)key;
        ProcessNode(entry, context);
    }

    protected abstract void ProcessNode(CacheEntry entry, DeviceContext context);
}
