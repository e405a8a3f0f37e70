/*
 * Merges two contexts through Context.capt and reports priority 4 from Priority.
 */
using System;
using ZenbeMex;

internal sealed class RangeMergeOperator : uai
{
    public RangeMergeOperator()
    {
    }

    #region Override members
    protected override FieldResult MergeRanges(Context source, Context target)
    {
        // For example, capx values 3 and 7 give 7; aqpt is source minus target, so it can be
        // negative.
        int maxValue = Math.Max(source.capx(), target.capx());
        return Context.capt(source, target, source.aqpt() - target.aqpt(), maxValue);
    }

    internal override int Priority()
    {
        return 4;
    }
    #endregion
}
