/*
 * Takes rows of byte pixel data through Process, passes them to the base scanline filter with
 * ProcessRow, copies the overlapping part of each source region into tile buffers, and forwards
 * finished tiles to the processor held in v. At construction, v becomes either a new
 * ByteTileWriter wrapping the supplied processor or that processor itself. On release,
 * ProcessRemainder runs before the writer is disposed, and base cleanup runs last.
 */
using System.Text;

internal class ByteTileSource : ScanlineFilterBase<byte[]>, IProcessor
{
    public ByteTileSource(ImageSource2 codecs, CallContext managedImage, ImageRegion key, IProcessor cache, bool allowFallback = false, int scope = 0)
        : base(codecs, key, null, allowFallback, scope)
    {
        InitializeWriter(codecs, key, cache, managedImage);
        fcj = managedImage;
    }

    public void Process(ImageRegion region, byte[] data, Extent sourceExtent, Extent targetExtent)
    {
        ProcessRow(region, data);
    }

    public void Process(ImageRegion region, byte[] data, Extent sourceExtent, Extent targetExtent, DecodeOptions options)
    {
        // The options argument is ignored.
        Process(region, data, sourceExtent, targetExtent);
    }

    protected override void ReleaseResources()
    {
        ProcessRemainder();
        // Only a ByteTileWriter created here is disposed, and a processor supplied by the caller
        // is left open.
        ByteTileWriter writer = this.v as ByteTileWriter;
        if (writer != null)
        {
            writer.Dispose();
            this.v = null;
        }

        base.ReleaseResources();
    }

    protected override void CopyPixels(ImageRegion sourceRegion, byte[] sourceData, ImageRegion targetRegion, byte[] targetData)
    {
        // Rows must arrive in order, so a region whose top is not the current row throws.
        if (((TileProcessor)this).GetCurrentRow() != sourceRegion.GetTop())
        {
            throw new DataException3(ResourceStrings.GetString(-1405841572));
        }

        long bytesPerPixel = fcj.d().iky();
        ImageRegion tileRegion = ctk;
        long targetStride = Buffer2.d(tileRegion.c() * bytesPerPixel) * 8L;
        Buffer2 source;
        source = new Buffer2(sourceData);
        long sourceStride = Buffer2.d(sourceRegion.c() * bytesPerPixel) * 8L;
        ImageRegion rect = ImageRegion.Intersect(sourceRegion, targetRegion);

        for (int row = rect.GetTop(); row < rect.m(); row++)
        {
            // Offsets are measured from each region's own top-left. For example, with 3 bytes per
            // pixel, an overlap left of 10 and a source left of 4, the column offset is 18 bytes.
            long sourceOffset = (row - sourceRegion.GetTop()) * sourceStride + (rect.GetLeft() - sourceRegion.GetLeft()) * bytesPerPixel;
            source.Position = sourceOffset;
            long destinationOffset = (row - targetRegion.GetTop()) * targetStride + (rect.GetLeft() - targetRegion.GetLeft()) * bytesPerPixel;
            source.pjLXD75KFjZxtHmK4kbgXWTcuTOu5U(targetData, destinationOffset, rect.c() * bytesPerPixel);
        }
    }

    protected override void FlushTile(ImageRegion region, byte[] data)
    {
        this.v.Process(region, data, region.GetLocation(), region.GetBottomRight());
    }


    /// <summary>
    /// Tiles are supposed to be completely filled so the buffer is allocated
    /// to the tile size.
    /// </summary>
    protected override byte[] AllocateTileBuffer(ImageRegion region)
    {
        // The width comes from ctk rather than region, so partial regions still get full-width
        // buffers.
        return new byte[Buffer2.d(ctk.c() * fcj.d().iky()) * region.t()];
    }

    private void InitializeWriter(ImageSource2 source, ImageRegion region, IProcessor processor, CallContext context)
    {
        if (NoOpPredicates.Reject((BindingSource)source))
        {
            this.v = new ByteTileWriter(source, region, processor, context);
        }
        else
        {
            this.v = processor;
        }
    }
}
