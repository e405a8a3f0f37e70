internal abstract partial class RegionProcessor : ScanBase
{
    /// <summary>
    /// Starts with no expected width; fill is needed only when fillRemainder is set and the context
    /// bounds clip these bounds in width or height.
    /// </summary>
    public RegionProcessor(ContextBase context, Rect bounds, Layout layout, bool fillRemainder = true)
        : base(context, bounds)
    {
        expectedWidth = -1;
        // Negates the bounds origin, so adding it maps context coordinates into region-local ones.
        offset = new Point2(-bounds.GetX(), -bounds.GetY());
        this.bounds = bounds;
        Rect ar = Rect.Intersect(((IContext)context).GetBounds(), bounds);
        needsFill = ((ar.GetWidth() < bounds.GetWidth()) || (ar.GetHeight() < bounds.GetHeight())) && fillRemainder;
    }

    public int GetDepth() { return depth; }
    protected void SetDepth(int value) { depth = value; }

    /// <summary>
    /// Processes the strip from the current depth to the bounds height, e.g. height 100 and depth
    /// 60 gives a 40-high strip from y 60; nothing runs once depth reaches the height.
    /// </summary>
    public virtual void ProcessRemainder()
    {
        Rect ar = bounds;
        int cr = ar.GetHeight() - GetDepth();
        if (needsFill && cr > 0)
        {
            int fr = 0;
            int gr = GetDepth();
            ar = bounds;
            Rect er = new Rect(fr, gr, ar.GetWidth(), cr);
            ProcessRegion(er);
        }
    }

    protected IView CreateView()
    {
        Rect ar = Rect.Intersect(((IContext)((IRegionOwner)this).GetContext()).GetBounds(), ((IRegionOwner)this).GetBounds());
        // Shifts the clipped area into local coordinates.
        ar.Offset(offset);
        return new View(ar);
    }

    protected void EnsureCapacity(Rect region)
    {
        // The first region fixes the width; a later region of another width throws.
        if (expectedWidth < 0)
        {
            expectedWidth = region.GetWidth();
        }
        else if (expectedWidth != region.GetWidth())
        {
            throw new LayoutException(StringDecoder.GetString(177710269));
        }
        if (GetDepth() < region.GetY())
        {
            // The gap fill starts at the current depth; e.g. depth 10 and region at y 25 fills a
            // 15-high strip from y 10.
            Rect ar = new Rect(0, GetDepth(), bounds.GetWidth(), region.GetY() - GetDepth());
            ProcessRegion(ar);
        }
    }
}
