/*
 * Fills the base table from a list of longs, converting each through PixelConverter.ToGrayComplex,
 * and indexes a long array directly.
 */
using System;
using System.Collections.Generic;

internal sealed class ValueSampleSet : ColorTableBase, ILongValueSetter, IAdjustable
{
    public ValueSampleSet(ColorEntry[] entries) : base(entries) { }

    public void CopyFromLongs(IList<long> values, int offset)
    {
        // The values that remain after offset are copied, never more than the table holds.
        int length = Math.Min(values.Count - offset, base.d.Length);
        // With 10 values, offset 3 and 4 entries, values 3 to 6 are copied; an offset at the end
        // copies nothing.
        ColorEntry[] vec = base.d;
        if (values is long[] array)
        {
            for (int i = 0; i < length; i++)
            {
                vec[i] = PixelConverter.ToGrayComplex(array[i + offset]);
            }
            return;
        }
        for (int j = 0; j < length; j++)
        {
            vec[j] = PixelConverter.ToGrayComplex(values[j + offset]);
        }
    }
}
