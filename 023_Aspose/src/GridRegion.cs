/// <summary>
/// Rectangle given by left, top, width and height, kept exactly as passed with no checks, so zero
/// or negative sizes stay as given.
/// </summary>
internal sealed class GridRegion
{
    private readonly int left;
    private readonly int top;
    private readonly int width;
    private readonly int height;

    public GridRegion(int left, int top, int width, int height)
    {
        this.left = left;
        this.top = top;
        this.width = width;
        this.height = height;
    }

    public int Left()
    {
        return left;
    }

    public int Top()
    {
        return top;
    }

    public int Width()
    {
        return width;
    }

    public int Height()
    {
        return height;
    }
}
