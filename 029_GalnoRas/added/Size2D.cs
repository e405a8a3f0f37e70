/// <summary>
/// A height and a width, in the order the constructor takes them.
/// </summary>
internal struct Size2D
{
    private readonly float height;
    private readonly float width;

    public Size2D(float height, float width)
    {
        this.height = height;
        this.width = width;
    }

    public float Height()
    {
        return height;
    }

    public float Width()
    {
        return width;
    }
}
