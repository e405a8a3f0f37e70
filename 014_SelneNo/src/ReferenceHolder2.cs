/// <summary>
/// Holds a root tag and a chunk reader.
/// </summary>
internal sealed class ReferenceHolder2
{
    private RootTag primary;
    private ChunkReader2 secondary;

    /// <summary>
    /// Initializes a new instance of the <see cref="ReferenceHolder2"/> class.
    /// </summary>
    public ReferenceHolder2()
    {
    }

    /// <summary>
    /// Gets the root tag.
    /// </summary>
    public RootTag GetPrimary()
    {
        return primary;
    }

    /// <summary>
    /// Sets the root tag.
    /// </summary>
    public void SetPrimary(RootTag value)
    {
        primary = value;
    }

    /// <summary>
    /// Gets the chunk reader.
    /// </summary>
    public ChunkReader2 GetSecondary()
    {
        return secondary;
    }

    /// <summary>
    /// Sets the chunk reader.
    /// </summary>
    public void SetSecondary(ChunkReader2 value)
    {
        secondary = value;
    }
}
