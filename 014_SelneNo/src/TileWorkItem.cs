/// <summary>
/// Holds a ComponentInfo with a width and height, all fixed once the constructor assigns them.
/// </summary>
internal sealed class TileWorkItem : IByteFilter
{
    private readonly int width;

    private readonly ComponentInfo image;

    private readonly int height;

    public TileWorkItem(ComponentInfo image, int width, int height)
    {
        this.image = image;
        this.width = width;
        this.height = height;
    }
}
