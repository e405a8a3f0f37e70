/// <summary>
/// Resizes a pixel array through another resampler chosen by scale factor. The new size is divided
/// by the buffer's column and row counts as doubles, so 100 columns widened to 250 gives 2.5.
/// Returns null if the factory supplies no resampler.
/// </summary>
internal sealed class AdaptiveResampler : Resampler {
    public long[] Resize(long[] pixels, int width, int newWidth, int newHeight) {
        if (pixels == null) {
            throw new System.ArgumentNullException(ResourceCache.Lookup(596709277));
        }

        if (width == 0 && pixels.Length != 0) {
            throw new BaseDetailException(ResourceCache.Lookup(596709287));
        }

        var buffer = new QuadChannelBuffer(pixels, width);

        double widthRatio = ((double)newWidth / buffer.GetColumns());
        double heightRatio = ((double)newHeight / buffer.GetRows());

        Resampler resampler;
        // If either axis grows less than threefold, Lanczos3 is used; only when both ratios reach
        // 3 or more is Wbrf chosen.
        if (widthRatio < 3 || heightRatio < 3) {
            resampler = new ResamplerFactory().OMiFd(ResampleFilter.Lanczos3);
        } else {
            resampler = new ResamplerFactory().OMiFd(ResampleFilter.Wbrf);
        }

        if (resampler == null) {
            return null;
        }

        return resampler.AqiFd(pixels, width, newWidth, newHeight);
    }
}
