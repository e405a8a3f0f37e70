/*
 * Aligns the source to the target horizontally first, then aligns that result vertically.
 */
using System.Drawing;

internal sealed class RectangleUnionMapper : RectangleAligner2
{
	public override RectangleF AlignRectangle(RectangleF source, RectangleF target)
	{
		return RectangleAligner2.AlignVertically(RectangleAligner2.AlignHorizontally(source, target), target);
	}
}
