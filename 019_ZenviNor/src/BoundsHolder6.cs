/*
 * Holds one Rectangle bounds value; the getter and setter pass it through unchanged.
 */
using ZenviNor;

internal sealed class BoundsHolder6 : ShapeBase2
{
    private Rectangle bounds;
    public Rectangle GetBounds()
    {
        return bounds;
    }
    public void SetBounds(Rectangle value)
    {
        bounds = value;
    }
}
