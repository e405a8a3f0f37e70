/*
 * Abstract holder of one PointD for nodes that subclasses transform by a 2D transform and clone.
 */
using SelneNo.FileFormats.Cdr.Types;

internal abstract class CdrPointNode
{
	protected PointD point;

	public abstract void ApplyTo(Transform2D transform);

	public abstract CdrPointNode Clone();

	protected CdrPointNode()
	{
	}

	public PointD GetPoint()
	{
		return point;
	}

	public void SetPoint(PointD value)
	{
		point = value;
	}
}
