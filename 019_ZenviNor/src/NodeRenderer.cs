/// <summary>
/// Handles a node by casting it to a payload holder and setting that payload as the context's
/// stylesheet.
/// </summary>
internal sealed class NodeRenderer : ForwardingHandler
{
    protected override void Process(FileCacheKey node, DeviceContext context)
    {
        PayloadHolder2 eShape = (PayloadHolder2)node;
        context.SetStylesheet(eShape.GetPayload());
    }
}
