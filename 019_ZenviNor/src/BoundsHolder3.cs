/*
 * Holds one Rectangle value behind a plain getter and setter.
 */
using ZenviNor;

internal sealed class BoundsHolder3 : ObjectBase
{
	private Rectangle bounds;

	public Rectangle GetBounds()
	{
		return bounds;
	}

	public void SetBounds(Rectangle A_1)
	{
		bounds = A_1;
	}
}
