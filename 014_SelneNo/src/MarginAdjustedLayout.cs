/*
 * Lays out text taken from the style's operands or given directly. When aock() or aocm() is
 * positive, it arranges to aocs() by aocu(), adding half of aock() to the first when aoch()
 * contains either of two looked-up names; an aock() of 4 adds 2.
 */
using System;

internal class MarginAdjustedLayout : LayoutBase
{
    public MarginAdjustedLayout(TextStyle style)
        : base(style)
    {
        this.uvw(style.Operands.aonb());
        return;
    }

    public MarginAdjustedLayout(string text, TextStyle style)
        : base(style)
    {
        this.uvw(text);
        return;
    }

    protected override void ArrangeWithPadding(TextOptions options)
    {
        float alpha = options.aock();
        bool flag = alpha > 0f || options.aocm() > 0f;
        if (flag)
        {
            float offset = options.aoch().Contains(NameLookup.aiyd(342552387)) || options.aoch().Contains(NameLookup.aiyd(342548490)) ? alpha / 2f : 0f;
            this.uvz().cguc(options.aocs() + offset, options.aocu());
        }
    }
}
