/*
 * Overrides the base check with a geometric test that compares the widths and left and right edges
 * of four related objects from the base class, and returns true or false.
 */
using System;
using System.Drawing;

namespace ZenbeMex.Layout.Core
{
	internal sealed class CUx : DUx
	{
		public CUx(GUj first, GUj second, float minGap) : base(first, second, minGap) { }

		protected override bool DUxiFN()
		{
			// A null object gives an empty rectangle, so its width counts as zero in the size
			// checks below.
			var boundsFirst = ((aUj)this.B())?.O() ?? RectangleF.Empty;
			var boundsSecond = ((aUj)this.b())?.O() ?? RectangleF.Empty;
			var min_size = Math.Min(boundsFirst.Width, boundsSecond.Width);
			if (!this.b().aUjiFU() && !this.B().aUjiFU() && !this.m().aUjiFU() && !this.O().aUjiFU())
			{
				if (iUt.d(((aUj)this.m()).O().Left, ((aUj)this.O()).O().Left, 3.0) || ((aUj)this.O()).O().Left - ((aUj)this.m()).O().Left > 3.0 && iUt.d(((aUj)this.b()).O().Right, ((aUj)this.O()).O().Right, 3.0))
				{
					// Example: widths 100 and 80 give 12 as the third argument; if that width
					// check fails, the result depends on a single entry in n() and on the first
					// width not being more than 2 smaller.
					return !iUt.d(boundsFirst.Width, boundsSecond.Width, 0.15 * min_size)
						? ((wUj)this.b())?.n().Count == 1 && boundsFirst.Width - boundsSecond.Width > -2f
						: true;
				}
			}
			return false;
		}
	}
}
