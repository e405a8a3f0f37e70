/// <summary>
/// Holds the component sizes and maximum segment length given at construction; neither field is
/// reassigned.
/// </summary>
internal sealed class IndexedSource
    : IByteFilter
{
    #region Properties and indexers

    private readonly ComponentInfo sizes;
    private readonly int maxSegLength;

    #endregion Properties and indexers

    #region Life cycle

    /// <summary>
    /// Initializes a new instance of the <see cref="IndexedSource"/> class.
    /// </summary>
    /// <param name="sizes">The sizes.</param>
    /// <param name="maxSegLength">Maximum length of the seg.</param>
    public IndexedSource(ComponentInfo sizes, int maxSegLength)
    {
        this.sizes = sizes;
        this.maxSegLength = maxSegLength;
    }

    #endregion Life cycle
}
