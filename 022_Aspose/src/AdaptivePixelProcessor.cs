/*
 * Takes a rectangle of ARGB pixels and gets its source bounds from the base resampler. It maps the
 * caller's pixel array onto those bounds with the adaptive index mapper and passes the mapped
 * pixels to the base's source loader. It then calls aqzx on the base's resize context. The loader
 * and the context both come from the base class, so the base must be fully built before Process
 * runs.
 */
using Aspose.PSD;

internal sealed class AdaptivePixelProcessor : PixelResampler
{
    public AdaptivePixelProcessor(int width, int height, int newWidth, int newHeight, IPartialArgb32PixelLoader partialArgb32PixelLoader,
        BlockKind blockKind)
        : base(width, height, newWidth, newHeight, partialArgb32PixelLoader, blockKind)
    {
    }

    public override void Process(Rectangle rectangle, int[] argbArray, Point destPoint, Point sourcePoint)
    {
        var boundsRectangle = base.ComputeSourceBounds(rectangle);
        int inputHalfStride = rectangle.Width;
        int width = boundsRectangle.Width;
        int height = boundsRectangle.Height;

        // Zero or negative width or height skips mapping, loading and the context call. The
        // non-short-circuit & evaluates both comparisons, which has no side effects here.
        if ((width > 0) & (height > 0))
        {
            var partialArgb32PixelLoader = base.GetSourceLoader();
            IIndexMapper mapper = new ResamplerFactory().osy(ResamplingFilter.Adaptive);
            var reductedArgbs = mapper.MapIndices(argbArray, inputHalfStride, width, height);

            partialArgb32PixelLoader.Process(boundsRectangle, reductedArgbs, boundsRectangle.Location,
                new Point(boundsRectangle.Right, boundsRectangle.Bottom));
            base.GetResizeContext().aqzx();
        }
    }
}
