/// <summary>
/// Turns a ComparableSegmentSet into an array of GetFlags() + 1 points: the context's current point
/// first, then each segment's cbcc() result. With a clip region, the points go to the region's ehqb
/// and the current image point moves to the last point. Without one, ProcessPath runs only if a pen
/// is set, and the current bitmap point moves to the last point either way. TryProcess returns true
/// only when there is no clip region.
/// </summary>
internal abstract class PathNodeTransformer : ForwardingVisitorBase
{

    protected abstract void ProcessPath(IntPoint[] points, DeviceContext context);
    public override void ProcessNode(FileCacheKey record, DeviceContext context)
    {
        ComparableSegmentSet segmentSet = (ComparableSegmentSet)record;
        IntPoint[] points = new IntPoint[segmentSet.GetFlags() + 1];
        points[0] = context.HasClipRegion() ? context.GetCurrentImage() : context.GetCurrentBitmap();
        for (int i = 0; i < segmentSet.GetSegments().Length; i++)
        {
            points[i + 1] = segmentSet.GetSegments()[i].cbcc();
        }
        if (context.HasClipRegion())
        {
            context.GetClipRegion().ehqb(points);
            context.SetCurrentImage(points[points.Length - 1]);
        }
        else
        {
            if (context.GetPen() != null)
            {
                this.ProcessPath(points, context);
            }
            context.SetCurrentBitmap(points[points.Length - 1]);
        }
    }

    internal override bool TryProcess(FileCacheKey record, DeviceContext context)
    {
        return !context.HasClipRegion();
    }
}
