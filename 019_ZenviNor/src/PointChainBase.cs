/// <summary>
/// Builds a point list that starts at the current position and continues with the node's items.
/// With a clip region active the list is added to that region; without one, a subclass draws it
/// when a pen is set. In both cases the last point becomes the new current position.
/// </summary>
internal abstract class PointChainBase : ForwardingVisitorBase
{
    protected abstract void ApplyPoints(IntPoint[] points, DeviceContext context);

    public override void ProcessNode(FileCacheKey node, DeviceContext context)
    {
        FontKey key = (FontKey)node;

        // Sized as the key's flags plus one slot for the start point, so items must not outnumber
        // flags; flags 3 with three items gives four points.
        IntPoint[] points = new IntPoint[(int)key.GetFlags() + 1];
        points[0] = (context.HasClipRegion()) ? context.GetCurrentImage() : context.GetCurrentBitmap();
        for (int i = 0; i < key.GetItems().Length; i++)
        {
            points[i + 1] = key.GetItems()[i].ToIntPoint();
        }
        if (context.HasClipRegion())
        {
            context.GetClipRegion().AddPoints(points);
            context.SetCurrentImage(points[points.Length - 1]);
        }
        else
        {
            if (context.GetPen() != null)
            {
                ApplyPoints(points, context);
            }
            context.SetCurrentBitmap(points[points.Length - 1]);
        }
    }

    internal override bool TryProcess(FileCacheKey node, DeviceContext context)
    {
        return !context.HasClipRegion();
    }
}
