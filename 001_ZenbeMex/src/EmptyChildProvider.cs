/*
 * A layout variant whose GetEmptyItems returns a new empty list for any item passed, while
 * construction just forwards both arguments to the base.
 */
using System.Collections.Generic;

internal sealed class EmptyChildProvider : LayoutBase2
{
    public EmptyChildProvider(FontMetrics2 metrics, bool flag) : base(metrics, flag)
    { }

    public override List<ChildItem> GetEmptyItems(ChildItem item)
    {
        return new List<ChildItem>();
    }
}
