/*
 * Returns x across and y.Height − d − e down, so height 100, d 10 and e 5 give 85.
 */
using System.Drawing;

internal sealed class ScaledPointMapper : AxisLayout
{
	public ScaledPointMapper()
	{
	}

	public override PointF GetPosition(float d, float e, float x, SizeF y)
	{
		return new PointF(x, y.Height - d - e);
	}
}
