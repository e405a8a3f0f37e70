/*
 * Chooses a resampler from the scale factors and delegates the whole resize to it.
 */
using System;
using SelneNo.CoreExceptions;

internal sealed class ResamplingFilter : IIntFilter
{
    public int[] Filter(int[] pixels, int width, int newWidth, int newHeight)
    {
        if (pixels == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312491981));
        }

        if (width == 0 && pixels.Length != 0)
        {
            throw new ImageException(StringDecoder.DecodeString(312491968));
        }

        ImageMatrix matrix = new ImageMatrix(pixels, width);
        double scaleX = (double)newWidth / matrix.GetWidth();
        double scaleY = (double)newHeight / matrix.GetHeight();

        IIntFilter filter;
        // Lanczos3 is used when either axis grows less than threefold, which includes any
        // shrinking. For example, 100 to 250 pixels gives 2.5 and Lanczos3, while 100 to 400 on
        // both axes gives Wbrf.
        if (scaleX < 3d || scaleY < 3d)
        {
            filter = new ResamplerFactory().CreateReader(ResamplingMode.Lanczos3);
        }
        else
        {
            filter = new ResamplerFactory().CreateReader(ResamplingMode.Wbrf);
        }

        // If the factory returns no filter, null is returned instead of throwing.
        if (filter == null)
        {
            return null;
        }

        return filter.Filter(pixels, width, newWidth, newHeight);
    }
}
