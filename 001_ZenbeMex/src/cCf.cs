/*
 * Steps a page cursor across the columns of a multi-page layout, wrapping to the next row after
 * the last column.
 */
using ZenbeMex.Layout;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Saving;

#pragma warning disable CS1591

internal sealed class cCf : vCf
{
	internal cCf(MultiPageLayout options, ue strategy, IReadOnlyCollection<y0> pages)
        : base(options, strategy, pages)
	{
	}

	protected override void vCfiFI(System.Drawing.SizeF pageSize)
	{
        if (this.B == this.b.g() - 1)
		{
            this.c = this.n + this.b.O();
            this.v = this.b.BorderWidth / 2f;
            this.B = 0;
		}
		else
		{
            // Otherwise it moves right by the page width plus the m() gap.
            this.v += pageSize.Width + this.b.m();
            this.B++;
		}
	}
}
