/// <summary>
/// Shape holding bounds, a separate width and height, a fill mode and an outline table as
/// independent fields. Setters store values as given, so this class does not keep width and height
/// in step with the bounds.
/// </summary>
internal sealed class RectangleItem : ShapeBase2
{
    private ZenviNor.Rectangle bounds;
    private int width;
    private int height;
    private FillMode2 fill;
    private ItemTable2 outline;

    public ZenviNor.Rectangle GetBounds()
    {
        return bounds;
    }

    public void SetBounds(ZenviNor.Rectangle value)
    {
        bounds = value;
    }

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height = value;
    }

    public FillMode2 GetFill()
    {
        return fill;
    }

    public void SetFill(FillMode2 value)
    {
        fill = value;
    }

    public ItemTable2 GetOutline()
    {
        return outline;
    }

    public void SetOutline(ItemTable2 value)
    {
        outline = value;
    }
}
