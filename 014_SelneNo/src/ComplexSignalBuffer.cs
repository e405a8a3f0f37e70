using System;
using System.Collections.Generic;

using SelneNo.ImageFilters.ComplexUtils;

/// <summary>
/// Writable buffer of complex values filled from packed RGB integers.
/// </summary>
internal sealed class ComplexSignalBuffer : ComplexListBase, ComplexVector, TransformBase2
{
    public ComplexSignalBuffer(IList<Complex> values)
        : base(values)
    {
        SetWritable(true);
    }

    public void CopyFrom(IList<int> source, int offset)
    {
        int i;

        // Every source element from offset on is read; count is also capped by the buffer
        // length. Example: 10 sources, offset 2, 16 items gives 8.
        int count = Math.Min(source.Count - offset, Items.Count);
        IList<Complex> target = Items;
        // The array branch indexes the array directly instead of going through the IList indexer.
        if (source is int[])
        {
            int[] array = (int[])source;
            for (i = 0; i < count; i++)
                target[i] = ComplexPixelConverter.ToComplexFromRgb(array[i + offset]);
        }
        else
        {
            for (i = 0; i < count; i++)
                target[i] = ComplexPixelConverter.ToComplexFromRgb(source[i + offset]);
        }
    }
}
