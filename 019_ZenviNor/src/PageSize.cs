/// <summary>
/// Holds a width and a height as plain integers on top of ImageLayerState, and neither setter
/// checks its value.
/// </summary>
internal sealed class PageSize : ImageLayerState
{
    private int width;
    private int height;

    public int GetWidth()
    {
        return this.width;
    }

    public void SetWidth(int value)
    {
        this.width = value;
    }

    public int GetHeight()
    {
        return this.height;
    }

    public void SetHeight(int value)
    {
        this.height = value;
    }
}
