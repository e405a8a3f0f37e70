/*
 * Chooses a resampling filter from how much the target enlarges the source, then hands the whole
 * job to the mapper the factory creates. It returns that mapper's result unchanged, or null if the
 * factory gives no mapper.
 */
using System;
using Aspose.PSD.CoreExceptions;

internal sealed class AdaptiveResampler : IIndexMapper
{
    public AdaptiveResampler()
    {
    }

    public int[] MapIndices(int[] sourceArgb32PxArray, int sourceWidth, int targetWidth, int targetHeight)
    {
        if (sourceArgb32PxArray == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109574674));
        }

        // Zero width with pixels present cannot describe a row layout. An empty array with zero
        // width still passes this check.
        if (sourceWidth == 0 && sourceArgb32PxArray.Length != 0)
        {
            throw new ImageException(StringTable.DecodeString(2109574681));
        }

        var info = new SourceBitmap(sourceArgb32PxArray, sourceWidth);
        var ratioWidth = (double)targetWidth / info.GetWidth();
        var ratioHeight = (double)targetHeight / info.GetHeight();
        IIndexMapper scaler;
        // If either axis grows less than threefold, Lanczos3 is chosen; for example, 100 to 250
        // pixels is a ratio of 2.5. Wbrf is used only when both ratios reach 3.
        if (ratioWidth < 3 || ratioHeight < 3)
        {
            scaler = new ResamplerFactory().Create(ResamplingFilter.Lanczos3);
        }
        else
        {
            scaler = new ResamplerFactory().Create(ResamplingFilter.Wbrf);
        }

        if (scaler == null)
        {
            return null;
        }

        return scaler.MapIndices(sourceArgb32PxArray, sourceWidth, targetWidth, targetHeight);
    }
}
