/*
 * Plain holder on a ShapeBase2 for a bounding rectangle, an offset, a limit and a LayoutWriter
 * style. Each has a getter and a setter, and nothing checks offset or limit against the bounds.
 */
using ZenviNor;

internal sealed class RegionState : ShapeBase2
{
    private Rectangle _bounds;
    private int _offset;
    private int _limit;
    private LayoutWriter _style;

    public Rectangle GetBounds()
    {
        return _bounds;
    }

    public void SetBounds(Rectangle value)
    {
        _bounds = value;
    }

    public int GetOffset()
    {
        return _offset;
    }

    public void SetOffset(int value)
    {
        _offset = value;
    }

    public int GetLimit()
    {
        return _limit;
    }

    public void SetLimit(int value)
    {
        _limit = value;
    }

    public LayoutWriter GetStyle()
    {
        return _style;
    }

    public void SetStyle(LayoutWriter value)
    {
        _style = value;
    }
}
