/*
 * Base hit-test shape whose two-point and four-point Contains overloads accept every input unless
 * a subclass overrides them.
 */
using System.Drawing;

internal abstract class HitTestShape
{
	protected HitTestShape()
	{
	}

	public virtual bool Contains(PointF start, PointF end)
	{
		return true;
	}

	public virtual bool Contains(PointF first, PointF second, PointF third, PointF fourth)
	{
		return true;
	}
}
