/// <summary>
/// Image header together with its index.
/// </summary>
internal sealed class IndexedSource
{
    private int index;
    private ImageHeaderInfo source;

    /// <summary>
    /// Pairs an image header with its position. Neither value can change after construction.
    /// </summary>
    internal IndexedSource(int index, ImageHeaderInfo source)
    {
        this.index = index;
        this.source = source;
    }

    /// <summary>
    /// Gets the index.
    /// </summary>
    public int Index
    {
        get
        {
            return index;
        }
    }

    /// <summary>
    /// Gets the image header.
    /// </summary>
    public ImageHeaderInfo Source
    {
        get
        {
            return source;
        }
    }
}
