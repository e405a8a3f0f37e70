/*
 * Holds a rectangle and a point array, each read and replaced through its own get and set methods.
 */
using ZenviNor;

internal sealed class ShapeBounds : ShapeBase2
{
	public Rectangle GetBounds()
	{
		return this.bounds;
	}

	public void SetBounds(Rectangle value)
	{
		this.bounds = value;
	}

	public Point[] GetPoints()
	{
		return this.points;
	}

	public void SetPoints(Point[] value)
	{
		this.points = value;
	}

	private Rectangle bounds;

	private Point[] points;
}
