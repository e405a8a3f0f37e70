using System.Collections.Generic;
using SelneNo.ImageFilters;

internal sealed class ComplexSampleBuffer : SignalBase, IHandleWriter, IToggleState
{
    public void LoadSamples(IList<long> srcData, int startIndex)
    {
        // The count is Count - startIndex, capped at Samples.Length. For example, 10 items
        // from index 2 copy 8. A negative count copies nothing.
        var copyLength = System.Math.Min(srcData.Count - startIndex, Samples.Length);
        ComplexUtils.Complex[] dst = Samples;
        // The array branch gives the same result through direct indexing.
        if (srcData as long[] != null)
        {
            long[] src = (long[])srcData;
            for (int i = 0; i < copyLength; i++)
            {
                dst[i] = PixelToComplexConverter.ColorToComplexWide(src[i + startIndex]);
            }
        }
        else
        {
            for (int i = 0; i < copyLength; i++)
            {
                dst[i] = PixelToComplexConverter.ColorToComplexWide(srcData[i + startIndex]);
            }
        }
    }
}
