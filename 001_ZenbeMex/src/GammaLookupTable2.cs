/*
 * Fills a byte table of range+1 entries: a linear part up to threshold, then a rounded power curve
 * for the remaining indices.
 */
using System;

internal sealed class GammaLookupTable2 : LookupTableBase
{
    protected internal GammaLookupTable2(int threshold, double factor, int range, double scale, double exponent, double offset) : base(range + 1, 0)
    {
        int index;
        double step = 1d / (float)range;

        index = 0;
        // Each value is rounded to nearest by flooring value + 0.5. For example, factor 2 at index
        // 3 gives floor(6.5) = 6.
        for (; index <= threshold; index++)
            Table[index] = (byte)Math.Floor(factor * index + 0.5);

        // Here the index is scaled into 0..1 by step. For example, with range 4 and index 2 the
        // base is 0.5, raised to exponent, times scale, minus offset.
        for (; index <= range; index++)
            Table[index] = (byte)Math.Floor(scale * Math.Pow(index * step, exponent) - offset + 0.5);
    }

    public static GammaLookupTable2 Create(int threshold, double factor, int range, double scale, double exponent, double offset)
    {
        GammaLookupTable2 table = new GammaLookupTable2(threshold, factor, range, scale, exponent, offset);
        return table;
    }
}
