/*
 * Resizes a strided pixel array by choosing between two resampling filters from the scale ratio
 * and passing the same arguments on to the chosen one.
 */
using System;

internal sealed class AdaptiveResampler : IDataFilter
{
    public AdaptiveResampler()
    {
    }
    public int[] Filter(int[] data, int stride, int newWidth, int newHeight)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringTable.d(2013459607));
        }
        if (stride == 0 && data.Length != 0)
        {
            throw new InvalidGridException(StringTable.d(2013459610));
        }
        ArgbChannels sourceData = new ArgbChannels(data, stride);
        double dx = (double)newWidth / (double)sourceData.GetWidth();
        double dy = (double)newHeight / (double)sourceData.GetHeight();
        IDataFilter interp;
        // If either axis grows less than threefold, Lanczos3 is used; for example, 100 to 250
        // pixels gives 2.5. Wbrf2 is chosen only when both ratios reach 3.
        if (dx < 3.0 || dy < 3.0) 
        {
            interp = new ResizerFactory().QMiFd(ResampleFilter.Lanczos3);
        }             else 
        {
            interp = new ResizerFactory().QMiFd(ResampleFilter.Wbrf2);
        }
        if (interp == null)
        {
            return null;
        }
        return interp.Filter(data, stride, newWidth, newHeight);
    }
}
