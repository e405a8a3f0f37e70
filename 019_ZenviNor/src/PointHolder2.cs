/*
 * Holds a single Point location with plain get and set accessors.
 */
using ZenviNor;

internal class PointHolder2 : Element5
{
	private Point location;

	public Point GetLocation()
	{
		return location;
	}

	public void SetLocation(Point value)
	{
		location = value;
	}
}
