/*
 * Wraps complex values in a FourierTransform base with Normalized(true) applied at construction,
 * and lets callers overwrite leading items with values from an Int64 list converted by
 * ColorConverter.ToGrayscale.
 */
using System;
using System.Collections.Generic;
using System.Numerics;

internal sealed class ValueSeries : FourierTransform, As, IFlagHolder
{
    public ValueSeries(IList<Complex> values) : base(values)
    {
        Normalized(true);
    }

    public void CopyValues(IList<Int64> values, Int32 offset)
    {
        var itemCount = this.Items.Count;
        var available = values.Count - offset;
        // Copies min(values.Count - offset, Items.Count) values, and the remaining items keep
        // their old contents. For example, 10 values, offset 4 and 5 items give available 6 and
        // count 5; a negative available copies nothing.
        var count = System.Math.Min(available, itemCount);

        var items = this.Items as IList<Complex>;

        // Arrays are indexed directly, while other lists go through the IList indexer, and both
        // paths give the same result.
        if (values is Int64[])
        {
            var array = (Int64[])values;

            for (var index = 0; index < count; index++)
            {
                items[index] = ColorConverter.ToGrayscale(array[index + offset]);
            }

            return;
        }

        for (var index = 0; index < count; index++)
        {
            items[index] = ColorConverter.ToGrayscale(values[index + offset]);
        }
    }
}
