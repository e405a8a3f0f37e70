/*
 * Aligns the requested rectangle and resamples the pixels from the source width to the aligned
 * size with an adaptive filter. It passes the result to the next sink over the aligned area, then
 * commits the settings.
 */
using ZenviNor;

internal sealed class PaletteRasterizer : ResamplerBase
{
    public override void FillRegion(Rectangle rectangle, int[] pixels, Point location, Point end)
    {
        var aligned = AlignRectangle(rectangle);
        var sourceWidth = rectangle.Width;
        var width = aligned.Width;
        var height = aligned.Height;

        // An aligned area with no width or height sends nothing and commits nothing.
        if (width > 0 && height > 0)
        {
            var next = GetNextSink();
            var resampled = new ResamplerFactory().CreateResampler(ResampleFilter2.Adaptive).Resample(pixels, sourceWidth, width, height);
            next.FillRegion(aligned, resampled, aligned.Location, new Point(aligned.Right, aligned.Bottom));
            GetSettings().Commit();
        }
    }
}
