/*
 * Holds a bounding rectangle plus point and segment arrays; the setters keep the passed arrays
 * themselves, so later edits to those arrays show through the getters.
 */
using ZenviNor;

internal sealed class ShapeState2 : ShapeBase2
{
	private Rectangle bounds;

	private Point[] points;

	private OleValue[] segments;

	public Rectangle GetBounds()
	{
		return bounds;
	}

	public void SetBounds(Rectangle value)
	{
		bounds = value;
	}

	public Point[] GetPoints()
	{
		return points;
	}

	public void SetPoints(Point[] value)
	{
		points = value;
	}

	public OleValue[] GetSegments()
	{
		return segments;
	}

	public void SetSegments(OleValue[] value)
	{
		segments = value;
	}
}
