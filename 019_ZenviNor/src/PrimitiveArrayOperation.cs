/// <summary>
/// Base for operations on point lists. The element's first GetFlags() items become integer points.
/// When a clip region exists, the points are added to it as a polygon. Otherwise they go to the
/// subclass's ProcessItems, but only when a pen is selected. TryProcess reports true only when no
/// clip region is set.
/// </summary>
internal abstract class PrimitiveArrayOperation : ForwardingVisitorBase
{
    protected abstract void ProcessItems(IntPoint[] points, DeviceContext context);

    public override void ProcessNode(FileCacheKey element, DeviceContext context)
    {
        StyleKey record = (StyleKey)element;
        IntPoint[] points = new IntPoint[(int)record.GetFlags()];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = record.GetItems()[i].ToIntPoint();
        }

        if (context.HasClipRegion())
        {
            context.GetClipRegion().AddPolygon(points);
            return;
        }

        if (context.GetPen() != null)
        {
            ProcessItems(points, context);
        }
    }

    internal override bool TryProcess(FileCacheKey element, DeviceContext context)
    {
        return !context.HasClipRegion();
    }
}
