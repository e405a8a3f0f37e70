/*
 * Holds a short index and an array of anchor points, both set and read directly. The setter stores
 * the array reference it is given.
 */
using ZenviNor;

internal sealed class PointPrimitive2 : Element5
{
	private short index;

	private Point[] anchorPoints;

	public short GetIndex()
	{
		return index;
	}

	public void SetIndex(short value)
	{
		index = value;
	}

	public Point[] GetAnchorPoints()
	{
		return anchorPoints;
	}

	public void SetAnchorPoints(Point[] value)
	{
		anchorPoints = value;
	}
}
