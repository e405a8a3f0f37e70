/*
 * Lowers the uint cost stored at index to the candidate high*32+low when that candidate is
 * smaller.
 */
using System;

internal static partial class CostTable
{
    private static unsafe void UpdateMinimumCost(Slot high, Slot index, Slot low, uint* costs)
    {
        // For example, high 2 and low 3 give a candidate of 67.
        uint l = (uint)((high << 5) + low);
        *((uint*)((nint)costs + (uint)index * 4)) = Math.Min(*((uint*)((nint)costs + (uint)index * 4)), l);
    }
}
