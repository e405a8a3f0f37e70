/// <summary>
/// Base for renderers that work from a payload node's bounds. When the context has no pen, the
/// width and height are shrunk by one. With a clip region active, an ellipse of those bounds is
/// added to the region instead of being drawn; otherwise the bounds go to RenderShape. TryProcess
/// accepts a node only when no clip region is set.
/// </summary>
internal abstract class ShapeRenderer11 : ForwardingVisitorBase
{
    protected abstract void RenderShape(IntRectangle bounds, DeviceContext context);
    public override void ProcessNode(FileCacheKey node, DeviceContext context)
    {
        IntRectangle start = ((PayloadNode)node).GetPayload().GetBounds();
        if (context.GetPen() == null)
        {
            start.SetWidth(start.GetWidth() - 1);
            start.SetHeight(start.GetHeight() - 1);
        }
        if (context.HasClipRegion())
        {
            context.GetClipRegion().AddEllipse(start);
            return;
        }
        RenderShape(start, context);
    }
    internal override bool TryProcess(FileCacheKey node, DeviceContext context)
    {
        DeviceContext obj = context;
        bool flag = !obj.HasClipRegion();
        return flag;
    }
}
