/*
 * Returns the given x and y unchanged, ignoring offset and size.
 */
using System.Drawing;

internal sealed class IdentityPointMapper : LayoutMetrics3
{
	public IdentityPointMapper()
	{
	}

	public override PointF GetPosition(float x, float offset, float y, SizeF size)
	{
		return new PointF(x, y);
	}
}
