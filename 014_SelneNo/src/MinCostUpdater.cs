/*
 * Lowers the cost stored at index to a candidate built from high and low, if smaller.
 */
using System;

internal static partial class MinCostUpdater
{
    private static unsafe void UpdateMinCost(MinCostUpdater.PackedCode high, MinCostUpdater.PackedCode index,
        MinCostUpdater.PackedCode low, uint* costs)
    {
        uint candidate = (uint)((high << 5) + low);
        // The caller must ensure costs holds an entry at index, since the pointer access is not
        // bounds-checked.
        costs[(uint)index] = Math.Min(costs[(uint)index], candidate);
    }
}
