/*
 * Holds a tile's rectangle, an integer level and a LayoutWriter stored as its source, as plain
 * get/set pairs on top of ShapeBase2 with no checks.
 */
using ZenviNor;

internal sealed class TileState : ShapeBase2
{
    private Rectangle area;
    private int level;
    private LayoutWriter source;

    public Rectangle GetArea()
    {
        return area;
    }

    public void SetArea(Rectangle value)
    {
        area = value;
    }

    public int GetLevel()
    {
        return level;
    }

    public void SetLevel(int value)
    {
        level = value;
    }

    public LayoutWriter GetSource()
    {
        return source;
    }

    public void SetSource(LayoutWriter value)
    {
        source = value;
    }
}
