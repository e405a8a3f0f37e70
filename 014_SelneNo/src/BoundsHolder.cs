/*
 * Holds one Rectangle that callers read and replace through a getter and setter.
 */
using SelneNo;

internal sealed class BoundsHolder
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
