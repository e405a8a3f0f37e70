/*
 * Holds one Rectangle behind a getter and setter, with no validation.
 */
using ZenviNor;

internal sealed class BoundsHolder4 : ObjectBase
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
