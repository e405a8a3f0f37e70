/*
 * Looks up the value for a row and column pair through ValueCache.GetOrCreate, keyed by
 * DimensionKey, and unboxes it as a Double.
 */
using System;

internal sealed class PointDistanceCalculator : ValueCache
{
    public PointDistanceCalculator()
        : base()
    {
    }

    public Double MeasureDistance(Int32 row, Int32 col)
    {
        DimensionKey key = new DimensionKey(row, col);
        return (Double)(object)this.GetOrCreate(key);
    }
}
