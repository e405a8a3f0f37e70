/*
 * Checks a region copy request and passes its pixel data down a chain of cursors. MapRegion takes
 * 32-bit pixels, validates them, widens them to longs through WideArgbAdapter, and hands them to
 * CopyBlocks. CopyBlocks repeats the same checks, gives the pixels to an optional writer from
 * ScanFactory and to a ValueWriter against the source, then forwards the call past any further
 * BlockCopier links.
 */
using System;

internal sealed class BlockCopier : BlockBase2, BitCursor, IRegionMapper
{
    public BlockCopier(ImageSource2 source, ImageRegion region, BitCursor downstream) : base(source, region, downstream)
    {
    }

    private BitCursor GetDownstream()
    {
        return (BitCursor)base.d();
    }

    public override void MapRegion(ImageRegion region, int[] pixels, Extent sourceExtent, Extent targetExtent)
    {
        if (pixels == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405845120));
        }

        if (sourceExtent != region.GetLocation())
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405845097), ResourceStrings.GetString(-1405843659));
        }

        if (targetExtent != new Extent(region.b(), region.m()))
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405845094), ResourceStrings.GetString(-1405845351));
        }

        // The array may be longer than needed but not shorter: if c() returns 4 and t() returns 3,
        // at least 12 entries are needed.
        int required = region.c() * region.t();

        if (pixels.Length < required)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405845087), ResourceStrings.GetString(-1405845483) + required.ToString() + ResourceStrings.GetString(-1405845399));
        }

        // The widened copy is what CopyBlocks and every downstream cursor receive.
        long[] widePixels = WideArgbAdapter.ToWideLongs(pixels);

        CopyBlocks(region, widePixels, sourceExtent, targetExtent);
    }

    public void CopyBlocks(ImageRegion region, long[] pixels, Extent sourceExtent, Extent targetExtent)
    {
        int required = 0;

        if (pixels == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405843685));
        }

        if (sourceExtent != region.GetLocation())
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405843666), ResourceStrings.GetString(-1405843659));
        }

        if (targetExtent != new Extent(region.b(), region.m()))
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405845358), ResourceStrings.GetString(-1405845351));
        }

        required = region.c() * region.t();

        if (pixels.Length < required)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405845490), ResourceStrings.GetString(-1405845483) + required.ToString() + ResourceStrings.GetString(-1405845399));
        }

        ImageSource2 source = ((LayerBase)this).d();
        // The writer is looked up by the source hash XORed with the SyncRoot hash; a null result
        // just skips the extra write step.
        BlockWriter writer = ScanFactory.CreateScanResult(source, source.GetHashCode() ^ ScanFactory.SyncRoot.GetHashCode());
        if (writer != null)
            writer.d(((BindingSource)((LayerBase)this).d()).jFiFd(), pixels, region);
        ValueWriter.Create(this).Write(this, region, pixels, source.nbb(), writer);
        BitCursor next = GetDownstream();
        // Later BlockCopier links are skipped, so their own writer steps do not run for this call;
        // the same arguments go to the first cursor of another type.
        while (next is BlockCopier copier)
        {
            next = copier.GetDownstream();
        }
        next.CopyBlocks(region, pixels, sourceExtent, targetExtent);
    }
}
