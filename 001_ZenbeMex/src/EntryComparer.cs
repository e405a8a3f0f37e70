/*
 * Orders Layer objects by folding their three order values into one weighted integer and
 * subtracting the two results.
 */
using System.Collections.Generic;
#pragma warning disable 1591
internal sealed class EntryComparer : IComparer<Layer>
{
    public EntryComparer()
    {
    }

    public int Compare(Layer x, Layer y)
    {
        // For example, orders 2, 3 and 4 give 2*1000 + 3*100 + 4 = 2304.
        int first = x.GetPrimaryOrder() * 1000 + x.GetSecondaryOrder() * 100 + (int)x.GetTertiaryOrder();
        int second = y.GetPrimaryOrder() * 1000 + y.GetSecondaryOrder() * 100 + (int)y.GetTertiaryOrder();
        return first - second;
    }
}
