/// <summary>
/// Creates image tags.
/// </summary>
internal sealed class TagFactory : ItemFactoryBase
{
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="TagFactory"/> class.
    /// </summary>
    public TagFactory()
    {
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Returns a new tag for the given tag id.
    /// </summary>
    /// <param name="tag">The tag id.</param>
    /// <returns>A new image tag.</returns>
    public Chunk CreateTag(ushort tag)
    {
        // Every id yields an ImageTag. The id is not checked, so unknown ids still produce a tag.
        return new ImageTag(tag);
    }

    #endregion Methods
}
