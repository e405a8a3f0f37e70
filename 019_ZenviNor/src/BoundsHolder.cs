/*
 * Element that only stores one rectangle and hands it back unchanged.
 */
using ZenviNor;

internal sealed class BoundsHolder : Element5
{
	private Rectangle bounds;

	public Rectangle GetBounds()
	{
		return bounds;
	}

	public void SetBounds(Rectangle A_0)
	{
		bounds = A_0;
	}
}
