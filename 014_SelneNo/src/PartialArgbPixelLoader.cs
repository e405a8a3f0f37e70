/*
 * Resamples blocks of 64-bit ARGB pixels and passes them to an inner 64-bit loader, while the
 * 32-bit Process path always throws NotSupportedException. Process64 aligns the requested
 * rectangle and resamples from the rectangle's width to the aligned size with the adaptive filter.
 * It delivers the result covering the whole aligned rectangle and then calls Collect on the
 * context. An empty aligned rectangle does nothing.
 */
using System;
using SelneNo;

internal sealed class PartialArgbPixelLoader : ResampleFilter, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
{
    public PartialArgbPixelLoader(int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, IPartialArgb64PixelLoader innerLoader, MemoryTracker memoryTracker) : base(sourceWidth, sourceHeight, targetWidth, targetHeight, innerLoader, memoryTracker) { }
    public override void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        throw new NotSupportedException();
    }
    public void Process64(Rectangle rectangle, long[] pixels, Point start, Point end)
    {
        Rectangle aligned = AlignRectangle(rectangle);
        int sourceWidth = rectangle.Width;
        int width = aligned.Width;
        int height = aligned.Height;
        if (width > 0 && height > 0)
        {
            IPartialArgb64PixelLoader loader = (IPartialArgb64PixelLoader)GetInnerLoader();
            long[] resampled = new ResamplerFactory().Inspect(ResizeFilter.Adaptive).rcg(pixels, sourceWidth, width, height);
            loader.Process64(aligned, resampled, aligned.Location, new Point(aligned.Right, aligned.Bottom));
            GetContext().Collect();
        }
    }
}
