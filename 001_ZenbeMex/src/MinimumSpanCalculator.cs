/*
 * Returns the smallest span that Measurer.GetSpan reports among the items from the base class, or
 * 0 when there are no items.
 */
using System.Collections.Generic;

internal sealed class MinimumSpanCalculator : ItemListProviderBase
{
    public MinimumSpanCalculator(ComparisonSource source, ComparisonKey key, ComparisonOptions2 options)
        : base(source, key, options)
    {
    }

    //----------------------------------------------------------------------

    public override int Compute()
    {
        IList<ComparisonKey> items = GetItems();
        if (items.Count == 0)
        {
            return 0;
        }

        // Starting at int.MaxValue lets the first span become the minimum; spans 7, 3 and 5 give
        // 3.
        int result = int.MaxValue;
        foreach (ComparisonKey item in items)
        {
            result = System.Math.Min(result, Measurer.GetSpan(item));
        }
        return result;
    }
}
