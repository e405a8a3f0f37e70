/*
 * Places pages left to right, moving the shared offset v past each page.
 */
namespace ZenbeMex;

internal sealed class HorizontalPageArranger : vCf
{
    internal HorizontalPageArranger(ZenbeMex.Saving.MultiPageLayout layout, ue context, System.Collections.Generic.IReadOnlyCollection<y0> pages)
        : base(layout, context, pages)
    {
    }

    protected override void vCfiFI(System.Drawing.SizeF pageSize)
    {
        // For example, width 600 with b.m() returning 10 advances v by 610.
        this.v += pageSize.Width + this.b.m();
    }
}
