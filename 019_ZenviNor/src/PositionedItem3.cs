/// <summary>
/// Shape carrying a location, a z-index and a bao style as plain fields, each exposed through a
/// get/set pair that stores values unchecked.
/// </summary>
internal sealed class PositionedItem3 : ShapeBase2
{
    private ZenviNor.Point location;
    private int zIndex;
    private bao style;

    public ZenviNor.Point GetLocation()
    {
        return location;
    }

    public void SetLocation(ZenviNor.Point value)
    {
        location = value;
    }

    public int GetZIndex()
    {
        return zIndex;
    }

    public void SetZIndex(int value)
    {
        zIndex = value;
    }

    public bao GetStyle()
    {
        return style;
    }

    public void SetStyle(bao value)
    {
        style = value;
    }
}
