/*
 * Holds a rectangle and two points as plain settable values, with no checks or links between them.
 * Each getter returns the value last set.
 */
using ZenviNor;

internal sealed class ViewBounds2 : ShapeBase2
{
	private Rectangle bounds;

	private Point origin;

	private Point anchor;

	public Rectangle GetBounds()
	{
		return bounds;
	}

	public void SetBounds(Rectangle bounds)
	{
		this.bounds = bounds;
	}

	public Point GetOrigin()
	{
		return origin;
	}

	public void SetOrigin(Point origin)
	{
		this.origin = origin;
	}

	public Point GetAnchor()
	{
		return anchor;
	}

	public void SetAnchor(Point anchor)
	{
		this.anchor = anchor;
	}
}
