/// <summary>
/// Resample copies the bitmap via MarshalBitmap, runs Invert on the buffer with an adaptive-kernel
/// resampler and maps the result onto the copy through a fresh plotter. An empty copy skips all of
/// this.
/// </summary>
internal sealed class AdaptiveResampler2 : ResamplerBase
{
    public AdaptiveResampler2(int x, int y, int w, int h, IRegionMapper mapper, MemoryBudget budget) : base(x, y, w, h, mapper, budget)
    {
    }

    public override void Resample(ImageRegion bitmap, int[] buffer, Extent bounds1, Extent bounds2)
    {
        ImageRegion clone = MarshalBitmap(bitmap);
        // The row width comes from the original bitmap, while width and height come from the
        // marshalled copy, so both are passed to Invert.
        int byteDiv = bitmap.Width();
        int srcWidth = clone.Width();
        int srcHeight = clone.Height();
        if (srcWidth > 0 && srcHeight > 0)
        {
            IRegionMapper plotter = CreatePlotter();
            int[] srcBuffer = new DefaultResamplerFactory().CreateAsyncResampler(ScalingKernel.Adaptive).Invert(buffer, byteDiv, srcWidth, srcHeight);
            plotter.MapRegion(clone, srcBuffer, clone.Location(), new Extent(clone.OriginX(), clone.OriginY()));
            // Collection is requested only after a non-empty region was mapped.
            GetMemoryBudget().CollectIfUsed();
        }
    }
}
