/*
 * Buffers 64-bit rows and flushes them to a writer. WriteLongs sends rows through the base row
 * processing, WriteBuffer hands finished buffers to the writer, and 32-bit MapRegion calls go to
 * an inner PixelFilter. The writer is either a LongPixelWriter created around the cursor or the
 * cursor itself.
 */
using System;

internal sealed partial class LongScanlineFilter : ScanlineFilterBase<Int64[]>, BitCursor, IRegionMapper, ISumSource
{
    public LongScanlineFilter(ImageSource2 source, ImageRegion region, BitCursor cursor, DirectoryBase directory, bool buffered) : base(source, region, directory, buffered, 0)
    {
        this.intFilter = new PixelFilter(source, region, cursor, directory, buffered, 0);
        this.InitializeWriter(source, region, cursor, directory);
    }

    public void MapRegion(ImageRegion region, Int32[] values, Extent origin, Extent extent)
    {
        this.intFilter.MapRegion(region, values, origin, extent);
    }

    public void WriteLongs(ImageRegion region, Int64[] values, Extent origin, Extent extent)
    {
        this.ProcessRow(region, values);
    }

    public Int64 AccumulateSize(Int64 size)
    {
        Int64 total = 0L;
        // The result is the writer's total only when the writer is an ISumSource; otherwise it is
        // 0.
        var sumSource = this.writer as ISumSource;
        if (sumSource != null)
        {
            total += sumSource.AccumulateSize(size);
        }

        return total;
    }

    protected override void ReleaseResources()
    {
        // The cast reaches TileProcessor's consumed-row position, because ScanlineFilterBase's own
        // GetCurrentRow returns the block size instead.
        if (((TileProcessor)this).GetCurrentRow() > 0)
        {
            this.ProcessRemainder();
        }

        if (((TileProcessor)this.intFilter).GetCurrentRow() > 0L)
        {
            this.intFilter.Dispose();
        }

        // Only a writer created by this class is disposed; a cursor that is used directly is not
        // disposed here.
        if (this.writer is LongPixelWriter)
        {
            (this.writer as LongPixelWriter).Dispose();
            this.writer = null;
        }

        base.ReleaseResources();
    }

    private void InitializeWriter(ImageSource2 source, ImageRegion region, BitCursor cursor, DirectoryBase directory)
    {
        // When Reject returns true, writes go through a LongPixelWriter wrapper; otherwise they go
        // straight to the cursor.
        if (NoOpPredicates.Reject(source))
        {
            this.writer = new LongPixelWriter(source, region, cursor, directory);
        }
        else
        {
            this.writer = cursor;
        }
    }

    protected override Int64[] CreateBuffer(ImageRegion region)
    {
        // The buffer holds one Int64 for each pixel of the region.
        return new Int64[region.Width() * region.Height()];
    }

    protected override void WriteBuffer(ImageRegion region, Int64[] values)
    {
        this.writer.WriteLongs(region, values, region.GetOrigin(), region.GetExtent());
    }
}
