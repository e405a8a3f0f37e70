/// <summary>
/// Base for visitors that turn a record's handles into a point array starting at the current
/// position. With a clip region, the points go to the region. Otherwise, if a pen is set, they go
/// to the subclass's ProcessPoints. In both cases the last point becomes the new current position.
/// TryProcess returns true only when there is no clip region.
/// </summary>
internal abstract class PathPointsProcessor
	: ForwardingVisitorBase
{
    protected abstract void ProcessPoints(IntPoint[] points, DeviceContext renderer);

    public override void ProcessNode(FileCacheKey node, DeviceContext renderer)
    {
        var record = (ObjectRecord4)node;
        // The array size comes from GetFlags plus one, not from the handle count. Slot 0 holds the
        // starting position, which is read from the image when clipping and from the bitmap
        // otherwise.
        var points = new IntPoint[(int)record.GetFlags() + 1];
        points[0] = renderer.HasClipRegion() ? renderer.GetCurrentImage() : renderer.GetCurrentBitmap();
        for (var i = 0; i < record.GetHandles().Length; i++)
        {
            points[i + 1] = record.GetHandles()[i].bmeu();
        }

        if (renderer.HasClipRegion())
        {
            renderer.GetClipRegion().ehqg(points);
            renderer.SetCurrentImage(points[points.Length - 1]);
            return;
        }

        if (renderer.GetPen() != null)
        {
            ProcessPoints(points, renderer);
        }

        // The position advances even when there is no pen, so the next record continues from this
        // end point.
        renderer.SetCurrentBitmap(points[points.Length - 1]);
    }

    internal override bool TryProcess(FileCacheKey node, DeviceContext renderer)
    {
        return !renderer.HasClipRegion();
    }
}
