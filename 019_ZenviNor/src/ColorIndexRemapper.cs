using System;
using ZenviNor;

/// <summary>
/// Wraps another region filler, rewriting color indices in place before passing the fill on, and
/// forwards long conversions to the inner object when it supports them.
/// </summary>
internal sealed class ColorIndexRemapper : IRegionFiller, ILongConverter
{
    private readonly int replacementIndex;
    private readonly IRegionFiller inner;
    private readonly int sourceIndex;

    internal ColorIndexRemapper(int sourceIndex, int replacementIndex, IRegionFiller inner)
    {
        this.sourceIndex = sourceIndex;
        this.replacementIndex = replacementIndex;
        this.inner = inner;
    }

    public void FillRegion(Rectangle bounds, int[] indices, Point start, Point end)
    {
        for (var index = 0; index < indices.Length; index++)
        {
            // Index 0 is replaced as well as the source index, and the caller's array is changed
            // in place. For example, source 3 and replacement 9 turn [0, 3, 5] into [9, 9, 5].
            if (indices[index] == this.sourceIndex || indices[index] == 0)
            {
                indices[index] = this.replacementIndex;
            }
        }

        inner.FillRegion(bounds, indices, start, end);
    }

    public long Convert(long value)
    {
        long result = 0;
        // When the inner filler does not implement ILongConverter, the result stays 0 whatever
        // value is passed in.
        ILongConverter converter = inner as ILongConverter;
        if (converter != null)
        {
            result += converter.Convert(value);
        }

        return result;
    }
}
