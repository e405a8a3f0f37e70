/// <summary>
/// Turns a node, cast to ChannelKey, into a closed rounded-rectangle path and either adds it to the
/// context's clip region or, when there is none, hands it to the subclass's DrawPath. The corner
/// arc size is the filter's fddi and fddk values truncated to int and capped at the channel's dzov
/// and dzow, so a 40 by 40 corner with dzov 30 becomes 30 by 40. Four 90-degree arcs starting at
/// 180, -90, 0 and 90 degrees are joined by straight edges inset by half the arc size. TryProcess
/// reports true exactly when the context has no clip region.
/// </summary>
internal abstract class RoundedRectangleRenderer : ForwardingVisitorBase
{
    protected abstract void DrawPath(PathBuilder5 path, DeviceContext context);

    public override void ProcessNode(FileCacheKey node, DeviceContext context)
    {
        ChannelKey key = (ChannelKey)node;
        PathBuilder5 path = new PathBuilder5();
        int arcWidth = (int)key.GetFilter().fddi();
        int arcHeight = (int)key.GetFilter().fddk();
        if (arcWidth > key.GetChannel().dzov())
        {
            arcWidth = key.GetChannel().dzov();
        }
        if (arcHeight > key.GetChannel().dzow())
        {
            arcHeight = key.GetChannel().dzow();
        }
        path.AddArc(
            key.GetChannel().dzon(), key.GetChannel().dzop(),
            arcWidth, arcHeight,
            180, 90);
        path.AddLine(key.GetChannel().dzon() + arcWidth / 2f, key.GetChannel().dzop(),
            key.GetChannel().dzor() - arcWidth / 2f, key.GetChannel().dzop());
        path.AddArc(key.GetChannel().dzor() - arcWidth, key.GetChannel().dzop(),
            arcWidth, arcHeight,
            -90, 90);
        path.AddLine(key.GetChannel().dzor(),
            key.GetChannel().dzop() + arcHeight / 2, key.GetChannel().dzor(),
            key.GetChannel().dzot() - arcHeight / 2);
        path.AddArc(key.GetChannel().dzor() - arcWidth,
            key.GetChannel().dzot() - arcHeight, arcWidth,
            arcHeight, 0, 90);
        path.AddLine(key.GetChannel().dzor() - arcWidth / 2f,
            key.GetChannel().dzot(), key.GetChannel().dzon() + arcWidth / 2f,
            key.GetChannel().dzot());
        path.AddArc(key.GetChannel().dzon(),
            key.GetChannel().dzot() - arcHeight, arcWidth,
            arcHeight, 90, 90);
        path.AddLine(key.GetChannel().dzon(),
            key.GetChannel().dzot() - arcHeight / 2,
            key.GetChannel().dzon(),
            key.GetChannel().dzop() + arcHeight / 2);
        path.CloseFigure();

        if (context.HasClipRegion())
        {
            context.GetClipRegion().AddPath(path, false);
        }
        else
        {
            DrawPath(path, context);
        }
    }

    internal override bool TryProcess(FileCacheKey node,
        DeviceContext context)
    {
        return !context.HasClipRegion();
    }
}
