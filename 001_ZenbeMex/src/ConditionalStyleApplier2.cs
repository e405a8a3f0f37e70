/*
 * For each visited cell, looks up its conditional style and applies that style's formatting to the
 * target when there is any.
 */
using ZenbeMex;

internal sealed class ConditionalStyleApplier2 : TableStyleApplierBase
{
    public ConditionalStyleApplier2()
    {
    }

    protected override void VisitCell(TableLayoutKind d)
    {
        ConditionalStyle conditionalStyle = ConditionalStyleHelper.GetConditionalStyle(d);
        if (conditionalStyle != null && conditionalStyle.HasFormatting())
        {
            conditionalStyle.GetFormatting().ApplyTo(this.target);
        }
    }
}
