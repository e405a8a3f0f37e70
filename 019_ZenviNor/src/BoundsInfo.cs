/*
 * Holds a rectangle and two points, an anchor and an offset, as plain fields; each get/set pair
 * returns or stores its value with no checks or side effects.
 */
using ZenviNor;

internal sealed class BoundsInfo : ShapeBase2
{
    private Rectangle bounds;
    private Point anchor;
    private Point offset;

    public Rectangle GetBounds()
    {
        return bounds;
    }

    public void SetBounds(Rectangle value)
    {
        bounds = value;
    }

    public Point GetAnchor()
    {
        return anchor;
    }

    public void SetAnchor(Point value)
    {
        anchor = value;
    }

    public Point GetOffset()
    {
        return offset;
    }

    public void SetOffset(Point value)
    {
        offset = value;
    }
}
