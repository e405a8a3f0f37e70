/*
 * Resamples long-valued pixel tiles with the adaptive filter and pushes the result to the next
 * filter in the chain; the int overload always throws.
 */
using System;

internal sealed class AdaptiveResampler2 : ImageProcessorBase, IArrayFilter, CopyStepBase
{
    public AdaptiveResampler2(int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, IArrayFilter next, BufferFactory3 bufferFactory)
        : base(sourceWidth, sourceHeight, targetWidth, targetHeight, next, bufferFactory)
    {
    }

    public override void InverseUnsupported(IntRect area, int[] pixels, PackedPoint start, PackedPoint end)
    {
        throw new NotSupportedException();
    }

    public void bQiFd(IntRect area, long[] pixels, PackedPoint start, PackedPoint end)
    {
        IntRect targetArea = d(area);
        int sourceWidth = area.GetWidth();
        int targetWidth = targetArea.GetWidth();
        int targetHeight = targetArea.GetHeight();
        // Areas that map to an empty target are dropped without calling the next filter. The
        // source width comes from the incoming area, and the target size comes from d(area).
        if (targetWidth > 0 && targetHeight > 0)
        {
            IArrayFilter filter = (IArrayFilter)iiz();
            long[] resampled = new ResamplerFactory().OMiFd(ResampleFilter.Adaptive).AqiFd(pixels, sourceWidth, targetWidth, targetHeight);
            filter.bQiFd(targetArea, resampled, targetArea.GetLocation(), new PackedPoint(targetArea.Right(), targetArea.Bottom()));
            ijb().ocb();
        }
    }
}
