/*
 * Converts packed ARGB integers into the inherited complexValues buffer, one converted value per
 * slot, starting at a given offset in the source list.
 */
using System;
using System.Collections.Generic;
using SelneNo.ImageFilters.ComplexUtils;

internal sealed class ComplexBufferFiller : SignalBase, IArgbBufferLoader, IToggleState
{
    public void LoadArgb(IList<int> values, int offset)
    {
        // Copies no more than the values left after offset and no more than the buffer holds; 10
        // values from offset 4 into an 8-slot buffer copy 6.
        var count = Math.Min(values.Count - offset, complexValues.Length);
        var buffer = complexValues;
        // An int[] is indexed directly rather than through the IList interface; both branches fill
        // the buffer the same way.
        if (values is int[] array)
        {
            for (var i = 0; i < count; i++)
                buffer[i] = PixelToComplexConverter.ColorToComplex(array[i + offset]);
        }
        else
        {
            for (var j = 0; j < count; j++)
                buffer[j] = PixelToComplexConverter.ColorToComplex(values[j + offset]);
        }
    }
}
