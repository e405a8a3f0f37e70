/// <summary>
/// Resamples a block of indices to the target size: it maps the region to its scaled counterpart,
/// resizes the index array with the adaptive filter, and passes the result to the inner writer for
/// the scaled region.
/// </summary>
internal sealed class AdaptiveFilter : ScaledResampler
{
    public AdaptiveFilter(int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, IIndexWriter writer, CachedObject cache) :
        base(sourceWidth, sourceHeight, targetWidth, targetHeight, writer, cache)
    {
    }
    
    public override void WriteIndices(BlockRegion region, int[] indices, ColorBuffer source, ColorBuffer target)
    {
        BlockRegion scaled = this.ScaleRectangle(region);
        
        int sourceWidth = region.Width();
        int scaledWidth = scaled.Width();
        int scaledHeight = scaled.Height();
        // An empty scaled region, for example one that shrinks to zero width or height, writes
        // nothing and does not call Complete on the options.
        if (scaledWidth > 0 && scaledHeight > 0)
        {
            IIndexWriter inner = GetInnerResampler();
            // The index array is read with the unscaled region's width as its row length, and the
            // output is sized for the scaled width and height.
            int[] resized = new ResizerFactory().Create(ResampleFilter.Adaptive).Resize(indices, sourceWidth, scaledWidth, scaledHeight);
            // The caller's source and target buffers are not passed on; the target buffer is built
            // from the scaled region's right and bottom edges.
            inner.WriteIndices(scaled, resized, scaled.Location(), new ColorBuffer(scaled.Right(), scaled.Bottom()));
            this.GetOptions().Complete();
        }
    }
}
