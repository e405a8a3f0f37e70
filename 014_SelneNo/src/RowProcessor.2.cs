/*
 * Tracks how much of the bounds rectangle has arrived: each Process call widens processedRegion,
 * then sends int data to a lazily created PartialArgbLoader and 64-bit data to the base loader;
 * IsComplete compares the region with ahpn().
 */
using System;
using Point = SelneNo.Point;
using Rectangle = SelneNo.Rectangle;

internal sealed class RowProcessor : Argb64Loader
{
    private PartialArgbLoader partialLoader;
    private Rectangle processedRegion;

    public RowProcessor(Rectangle bounds)
        : base(bounds, default(Point))
    {
    }

    public bool IsComplete()
    {
        return this.processedRegion == this.ahpn();
    }

    public Rectangle GetProcessedRegion()
    {
        return this.processedRegion;
    }

    public int[] GetInnerResults()
    {
        return this.partialLoader != null ? this.partialLoader.ahpp() : null;
    }

    private PartialArgbLoader GetPartialLoader()
    {
        // Created on the first int Process call, so GetInnerResults returns null until then.
        return this.partialLoader ?? (this.partialLoader = new PartialArgbLoader(this.ahpn(), default(Point)));
    }


    public override void Process(
        Rectangle rect,
        int[] data,
        Point offset,
        Point size)
    {
        this.ExtendRegion(rect);
        this.GetPartialLoader().Process(rect, data, offset, size);
    }

    public override void Process64(
        Rectangle rect,
        long[] data,
        Point offset,
        Point size)
    {
        this.ExtendRegion(rect);
        base.Process64(rect, data, offset, size);
    }

    private void ExtendRegion(Rectangle rect)
    {
        // Accepts input only while the right edge is short of ahpn().Right; the first rectangle
        // becomes the region, later ones add only Width. Widths 40 then 60 at X 0 in 100-wide
        // bounds complete it; a third call throws.
        if (this.processedRegion.Right < this.ahpn().Right)
        {
            if (this.processedRegion == Rectangle.Empty)
                this.processedRegion = rect;
            else
                this.processedRegion.Width += rect.Width;
            return;
        }
        throw new ArgumentOutOfRangeException("cmid");
    }
}
