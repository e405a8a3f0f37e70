/// <summary>
/// Picks a resampling filter from the scale factor between the source grid and the target size. It
/// then passes the same arguments to the resampler that the factory creates for that filter, and
/// returns null if the factory returns none.
/// </summary>
internal sealed class IntArrayResampler : IPixelResampler
{
    public IntArrayResampler()
    {
    }

    public int[] Resample(int[] pixels,
                          int width,
                          int targetWidth,
                          int targetHeight)
    {
        if (pixels == null)
        {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596709296));
        }

        if (width == 0 && pixels.Length != 0)
        {
            throw new BaseDetailException(ResourceCache.Lookup(596709287));
        }

        PixelGrid grid = new PixelGrid(pixels,
                                       width);
        double scaleX = (double)targetWidth / grid.GetWidth();
        double scaleY = (double)targetHeight / grid.GetHeight();
        IPixelResampler resampler;
        // Lanczos3 is used when either axis shrinks or grows by less than threefold, e.g. 100 to
        // 250 pixels is 2.5; Wbrf is used only when both axes grow by 3 or more.
        if (scaleX < 3d || scaleY < 3d)
        {
            resampler = new ResamplerFactory().Create(ResampleFilter.Lanczos3);
        }
        else
        {
            resampler = new ResamplerFactory().Create(ResampleFilter.Wbrf);
        }

        if (resampler == null)
        {
            return null;
        }

        return resampler.Resample(pixels,
                                  width,
                                  targetWidth,
                                  targetHeight);
    }
}
