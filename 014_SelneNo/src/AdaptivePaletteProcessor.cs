/*
 * Resamples a block of ARGB32 pixels with the adaptive filter and forwards the result to an inner
 * pixel loader. Process aligns the source rectangle through the base filter, resamples into the
 * aligned size, passes the pixels on for that rectangle, then calls Collect on the shared context.
 */
using SelneNo;

internal sealed class AdaptivePaletteProcessor : ResampleFilter
{
    public AdaptivePaletteProcessor(
        int destWidth, int destHeight, int srcWidth, int srcHeight,
        IPartialArgb32PixelLoader pixelLoader, MemoryTracker tracker)
        : base(destWidth, destHeight, srcWidth, srcHeight, pixelLoader, tracker)
    {
    }

    public override void Process(
        Rectangle sourceRect, int[] sourceArgb32Pixels,
        Point destPoint, Point srcPoint)
    {
        Rectangle estRect = this.AlignRectangle(sourceRect);
        int sw = sourceRect.Width;
        int estWidth = estRect.Width;
        int estHeight = estRect.Height;

        // An aligned rectangle with zero width or height skips everything, the Collect call
        // included.
        if (estWidth > 0 && estHeight > 0)
        {
            IPartialArgb32PixelLoader estPixelLoader = this.GetInnerLoader();

            int[] estPixelsArgb32 = new ResamplerFactory().Analyze(ResizeFilter.Adaptive).bffz(sourceArgb32Pixels, sw, estWidth, estHeight);

            estPixelLoader.Process(estRect, estPixelsArgb32, estRect.Location, new Point(estRect.Right, estRect.Bottom));

            this.GetContext().Collect();
        }
    }
}
