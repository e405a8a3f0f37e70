/*
 * Resamples rows of long samples. WriteLongRows maps the incoming region to a source area and
 * rescales the data from the region's width to that area's width with an adaptive kernel. It then
 * writes the result to the target cursor. The int-pixel MapRegion path always throws
 * NotSupportedException.
 */
using System;

internal sealed class PredictorWriter : ResamplerBase, BitCursor, IRegionMapper
{
    public PredictorWriter(
        int frameNumber,
        int pixelCount,
        int length,
        int samplesPerPixel,
        BitCursor pool,
        MemoryBudget sampleType)
        : base(frameNumber, pixelCount, length, samplesPerPixel, pool, sampleType) { }

    public override void MapRegion(ImageRegion region, int[] pixels, Extent sourceExtent, Extent targetExtent)
    {
        throw new NotSupportedException();
    }

    public void WriteLongRows(ImageRegion region, long[] data, Extent sourceExtent, Extent targetExtent)
    {
        var sourceArea = this.d(region);
        var sliceInputWidth = region.c();
        var sliceOutputWidth = sourceArea.c();
        var h = sourceArea.t();

        // An empty area, with zero width or height, skips resampling and writing entirely.
        if (sliceOutputWidth > 0 && h > 0)
        {
            var targetData = (BitCursor)iyh();
            var inputData = new DefaultResamplerFactory().CreateAsyncResampler(ScalingKernel.Adaptive)
                .jqiFd(data, sliceInputWidth, sliceOutputWidth, h);
            targetData.WriteLongRows(
                sourceArea, inputData, sourceArea.GetLocation(),
                new Extent(sourceArea.b(), sourceArea.m()));
            iyj().CollectIfUsed();
        }
    }
}
