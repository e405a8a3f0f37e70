/*
 * Resamples rows of 64-bit pixels to a scaled rectangle and forwards them to the inner row writer.
 * Indexed input is not supported.
 */
using System;

internal sealed class RegionFilter : ScaledResampler, IRowWriter, IIndexWriter
{
    public RegionFilter(int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, IRowWriter writer, CachedObject pool)
        : base(sourceWidth, sourceHeight, targetWidth, targetHeight, writer, pool)
    {
    }

    /// <summary>
    /// Only the long-pixel WriteRow path is supported, so index data always throws
    /// NotSupportedException.
    /// </summary>
    public override void WriteIndices(BlockRegion region, int[] indices, ColorBuffer start, ColorBuffer end)
    {
        throw new NotSupportedException();
    }

    public void WriteRow(BlockRegion region, long[] pixels, ColorBuffer start, ColorBuffer end)
    {
        BlockRegion scaled = ScaleRectangle(region);
        int sourceWidth = region.c();
        int width = scaled.c();
        int height = scaled.t();
        // An empty or negative scaled rectangle writes nothing and skips the jlv call.
        if (width <= 0 || height <= 0)
        {
            return;
        }
        IRowWriter inner = (IRowWriter)GetInnerResampler();
        // The adaptive filter resizes the source rows, sourceWidth pixels wide, to width by
        // height.
        long[] array = new ResizerFactory().QMiFd(ResampleFilter.Adaptive).JqiFd(pixels, sourceWidth, width, height);
        inner.WriteRow(scaled, array, scaled.GetLocation(), new ColorBuffer(scaled.b(), scaled.m()));
        GetOptions().jlv();
    }
}
