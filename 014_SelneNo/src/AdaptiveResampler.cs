/*
 * Checks the pixel array and width, then picks a resampling filter from the target-to-source size
 * ratios and hands the call on to it, unchanged. Both filters come from
 * ResamplerFactory.CreateWriter, chosen by mode.
 */
using System;
using SelneNo.CoreExceptions;

internal sealed class AdaptiveResampler : ISignalFilter
{
    public long[] Resample(long[] pixels, int width, int newWidth, int newHeight)
    {
        if (pixels == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312492006));
        }

        // A zero width is accepted only for an empty pixel array.
        if (width == 0 && pixels.Length != 0)
        {
            throw new ImageException(StringDecoder.DecodeString(312491968));
        }

        Rgba64Unpacker unpacker = new Rgba64Unpacker(pixels, width);
        // For example, going from 100 to 250 pixels wide gives scaleX 2.5.
        double scaleX = (double)newWidth / unpacker.GetWidth();
        double scaleY = (double)newHeight / unpacker.GetHeight();

        ISignalFilter filter;
        // Lanczos3 is used if either axis grows by less than threefold. Wbrf is used only when
        // both axes grow at least threefold.
        if (scaleX < 3.0 || scaleY < 3.0)
        {
            filter = new ResamplerFactory().CreateWriter(ResamplingMode.Lanczos3);
        }
        else
        {
            filter = new ResamplerFactory().CreateWriter(ResamplingMode.Wbrf);
        }

        // If the factory returns no filter, this returns null rather than throwing.
        if (filter == null)
        {
            return null;
        }

        return filter.Resample(pixels, width, newWidth, newHeight);
    }
}
