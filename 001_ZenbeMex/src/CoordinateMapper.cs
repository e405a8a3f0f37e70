/*
 * Returns a point that keeps x and uses outerPageWidth as its y.
 */
using System.Drawing;

internal sealed class CoordinateMapper : dny
{
	public override PointF MapPoint(float x, float y, float outerPageWidth, SizeF innerPageSize)
	{
		return new PointF(x, outerPageWidth);
	}
}
